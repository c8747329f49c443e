/*
 * Contract for building a ColorPalette from a bitmap, limited by a maximum color count and a bit
 * depth.
 */
namespace App.Collections
{
	using System.Drawing;
	using System.Drawing.Imaging;

	[Metadata("Doe, Jane")]
	public interface IPaletteProvider {
		ColorPalette CreatePalette(Bitmap bitmap, int maxColors, int bitDepth);
	}
}
