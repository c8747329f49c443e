/*
 * Native-layout record of a window handle, its parent handle and position.
 */
using System.Runtime.InteropServices;

namespace App
{
    /// <summary>
    /// Sequential layout fixes the field order for interop.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct WindowEntry
    {
        public nint Handle;
        public nint ParentHandle;
        public int Left;
        public int Top;
        public FloatQuad Info;
    }
}
