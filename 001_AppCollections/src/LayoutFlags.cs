/*
 * Flag bits for 16-, 32- and 64-byte alignment; AllAlignments (0x0070) is all three ORed together.
 */
namespace App.Collections
{
	[Metadata("Doe, Jane")]
	[System.Flags]
	internal enum LayoutFlags : ushort
	{
		None = 0,
		Align16 = 0x0010,
		Align32 = 0x0020,
		Align64 = 0x0040,
		AllAlignments = 0x0070
	}
}
