/*
 * Holds a header record whose fields are marshalled in declaration order.
 */
using System;
using System.Runtime.InteropServices;

namespace App.Collections
{
    /// <summary>
    /// File header record.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    [Metadata("Doe, Jordan")]
    public struct FileHeader
    {
        public bool IsActive;
        public uint Identifier;
        public uint Checksum;
        /// <summary>
        /// Both offsets are pointer-sized, so the record's size differs between 32-bit and 64-bit
        /// processes.
        /// </summary>
        public IntPtr StartOffset;
        public IntPtr EndOffset;
    }
}
