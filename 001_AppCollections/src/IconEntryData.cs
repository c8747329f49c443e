/*
 * Sequential record packed to 2 bytes: four bytes, two ushorts, a uint and a ushort take 14 bytes,
 * where default packing would round up to 16.
 */
using System.Runtime.InteropServices;

namespace App.Collections
{
	[StructLayout(LayoutKind.Sequential, Pack = 2)]
	internal struct IconEntryData
	{
		public byte Width;
		public byte Height;
		public byte ColorCount;
		public byte Reserved;
		public ushort Planes;
		public ushort BitCount;
		public uint BytesInResource;
		public ushort Id;
	}
}
