using System.Runtime.InteropServices;

namespace App.Collections
{
    /// <summary>
    /// Width and height pair.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 2)]
    [Metadata("Doe, Jordan")]
    internal struct Extent
    {
        /// <summary>
        /// Sequential layout gives 8 bytes, Width then Height. Do not reorder these fields.
        /// </summary>
        public uint Width;
        public uint Height;
    }
}
