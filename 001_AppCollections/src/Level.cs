/*
 * Seven ordered levels numbered 1 to 7; default(Level) is 0, which has no named member.
 */
namespace App.Collections
{
	[Metadata("Doe, Jane")]
	public enum Level : int
	{
		Level1 = 1,
		Level2 = 2,
		Level3 = 3,
		Level4 = 4,
		Level5 = 5,
		Level6 = 6,
		Level7 = 7
	}
}
