/*
 * Combinable bit flags where each named value occupies its own bit and None means no flags are
 * set.
 */
using System;
namespace App
{
    [Flags]
    public enum Options : int
    {
        None = 0,
        Flag1 = 1,
        Flag2 = 2,
        Flag4 = 4,
        Flag8 = 8,
    }
}
