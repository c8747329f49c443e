/*
 * Bit flags for edges; combined members are unions of single bits.
 */
using System;

namespace App
{
    [Flags]
    public enum Edges
    {
        None = 0,
        Top = 1,
        Bottom = 2,
        Left = 4,
        /// <summary>
        /// Equals Top | Bottom, 1 | 2.
        /// </summary>
        TopAndBottom = 3,
        BottomAndLeft = 6,
        All = 7,
    }
}
