/*
 * Fixed binary layout of seven integer fields. With Pack = 2 no padding is inserted, so the struct
 * is 20 bytes, with Field3 at offset 4 and Field6 at offset 16.
 */
namespace App.Collections
{
	using System.Runtime.InteropServices;

	[StructLayout(LayoutKind.Sequential, Pack = 2)]
	[Metadata("Doe, Jane")]
	internal struct PackedHeader {
		public ushort Field1;
		public ushort Field2;
		public uint Field3;
		public uint Field4;
		public uint Field5;
		public ushort Field6;
		public ushort Field7;
	}
}
