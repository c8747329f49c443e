/*
 * Three 16-bit fields followed by one embedded IconEntryData record, packed to 2 bytes, so Header
 * starts at offset 6.
 */
using System;
using System.Runtime.InteropServices;

namespace App.Collections
{
	[StructLayout(LayoutKind.Sequential, Pack = 2)]
	[Metadata("Doe, Jane")]
	internal struct GroupIconHeader
	{
		public ushort Reserved;
		public ushort Type;
		public ushort Count;
		public IconEntryData Header;
	}
}
