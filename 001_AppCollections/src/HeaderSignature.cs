/*
 * Three distinct named values; each fits in 16 bits even though the backing type is int.
 */
namespace App.Collections
{
	[Metadata("Doe, Jane")]
	internal enum HeaderSignature : int
	{
		Signature = 0x5A4D,
		Alternate = 0x454E,
		Extended = 0x4550
	}
}
