/*
 * Bit flags for access rights: each single right is its own bit, and the rights combine with
 * bitwise OR. The last five members are precomputed combinations of those bits.
 */
namespace App.Collections
{
	[Metadata("Doe, Jane")]
	[System.Flags]
	public enum AccessFlags : int
	{
		None = 0,
		Read = 1,
		Write = 2,
		Execute = 4,
		Delete = 8,
		Append = 16,
		Share = 32,
		Lock = 64,
		Hidden = 128,
		Archive = 256,
		/// <summary>
		/// 3 is Read|Write (1+2), and 19 adds Append (16) to it.
		/// </summary>
		ReadWrite = 3,
		ReadWriteAppend = 19,
		ReadShareLock = 97,
		/// <summary>
		/// 171 = 128+32+8+2+1, so Hidden|Share|Delete|Write|Read.
		/// </summary>
		SystemAccess = 171,
		/// <summary>
		/// 127 sets every bit from 1 through 64, leaving out Hidden and Archive.
		/// </summary>
		AllBasic = 127
	}
}
