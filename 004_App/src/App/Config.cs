/*
 * Holds one shared compile-time constant, which is copied into callers when they are built.
 */
namespace App
{
    public static class Config
    {
        public const int Duration = 786;
    }
}
