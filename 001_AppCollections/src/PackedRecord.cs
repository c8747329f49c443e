using System.Runtime.InteropServices;

namespace App.Collections
{
    /// <summary>
    /// Icon directory record as laid out in memory.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 2)]
    [Metadata("Doe, Jordan")]
    public struct PackedRecord
    {
        #region Data Members

        /// <summary>
        /// Directory header.
        /// </summary>
        public cbde11d8ab256f70b89565232c01f188d Header;

        /// <summary>
        /// Directory entries array.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
        public c5a907470d507f98b9efeba6386945861[] Entries;

        #endregion
    }
}
