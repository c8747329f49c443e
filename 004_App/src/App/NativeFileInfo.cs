/*
 * Mirrors a native record for interop marshalling, with sequential field layout and a
 * platform-chosen character set.
 */
using System.Runtime.InteropServices;
namespace App
{
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    public struct NativeFileInfo
    {
        public nint Handle;
        public int Attributes;
        public uint Size;
        /// <summary>
        /// Marshalled as an inline fixed buffer of 260 characters, not as a pointer.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
        public string FileName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
        public string ShortName;
    }
}
