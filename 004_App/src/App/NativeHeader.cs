/*
 * Plain value type grouping flags, a size, an offset and two native-sized address fields.
 */
namespace App
{
    public struct NativeHeader
    {
        public short Flags;
        public uint Size;
        public uint Offset;
        public nint BaseAddress;
        public nint EndAddress;
    }
}
