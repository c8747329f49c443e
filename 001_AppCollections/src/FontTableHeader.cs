/*
 * Defines a sequential layout packed to 2 bytes: a version, two single-byte fields, runs of 32-bit
 * and 16-bit fields, and sixteen trailing Extent slots.
 */
using System;
using System.Runtime.InteropServices;

namespace App.Collections
{
	/// <summary>
	/// Fields sit in declaration order. Version and the two bytes fill offsets 0 to 3, so Metric1
	/// starts at 4, Weight1 at 40, Extra1 at 52, Code1 at 68, Offset1 at 72 and Slot1 at 96.
	/// Reordering or resizing any field shifts every later offset.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 2)]
	[Metadata("Doe, Jane")]
	internal struct FontTableHeader
	{
		public ushort Version;
		public byte Flags;
		public byte Padding;
		public uint Metric1;
		public uint Metric2;
		public uint Metric3;
		public uint Metric4;
		public uint Metric5;
		public uint Metric6;
		public uint Metric7;
		public uint Metric8;
		public uint Metric9;
		public ushort Weight1;
		public ushort Weight2;
		public ushort Weight3;
		public ushort Weight4;
		public ushort Weight5;
		public ushort Weight6;
		public uint Extra1;
		public uint Extra2;
		public uint Extra3;
		public uint Extra4;
		public ushort Code1;
		public ushort Code2;
		public uint Offset1;
		public uint Offset2;
		public uint Offset3;
		public uint Offset4;
		public uint Offset5;
		public uint Offset6;
		public Extent Slot1;
		public Extent Slot2;
		public Extent Slot3;
		public Extent Slot4;
		public Extent Slot5;
		public Extent Slot6;
		public Extent Slot7;
		public Extent Slot8;
		public Extent Slot9;
		public Extent Slot10;
		public Extent Slot11;
		public Extent Slot12;
		public Extent Slot13;
		public Extent Slot14;
		public Extent Slot15;
		public Extent Slot16;
	}
}
