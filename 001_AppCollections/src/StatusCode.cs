/*
 * Named unsigned codes whose numbering has gaps: 13, 15 and 18 have no member, so casting those
 * values to StatusCode gives unnamed values.
 */
namespace App.Collections
{
	[Metadata("Doe, Jane")]
	public enum StatusCode : uint
	{
		Cursor = 1u,
		Bitmap = 2u,
		Icon = 3u,
		Menu = 4u,
		Dialog = 5u,
		String = 6u,
		FontDir = 7u,
		Font = 8u,
		Accelerator = 9u,
		RcData = 10u,
		MessageTable = 11u,
		GroupCursor = 12u,
		GroupIcon = 14u,
		Version = 16u,
		DlgInclude = 17u,
		PlugPlay = 19u,
		Vxd = 20u,
		AniCursor = 21u,
		AniIcon = 22u,
		Html = 23u
	}
}
