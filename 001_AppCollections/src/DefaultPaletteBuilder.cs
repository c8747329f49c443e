using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;

namespace App.Collections
{
	/// <summary>
	/// Takes the palette from the picture's own colours, the most frequent first, so a picture
	/// with no more colours than maxColors keeps each of them exactly.
	/// </summary>
	[Metadata("Doe, Jane")]
	public sealed class DefaultPaletteBuilder : IPaletteProvider
	{
		public ColorPalette CreatePalette(Bitmap bitmap, int maxColors, int bitDepth)
		{
			ColorPalette palette;
			using (Bitmap paletteSource = new Bitmap(1, 1, bitDepth == 4 ? PixelFormat.Format4bppIndexed : PixelFormat.Format8bppIndexed))
				palette = paletteSource.Palette;

			// Alpha is left out of the count, because FindClosestColor compares RGB only.
			Dictionary<int, int> counts = new Dictionary<int, int>();
			for (int y = 0; y < bitmap.Height; y++)
			{
				for (int x = 0; x < bitmap.Width; x++)
				{
					int rgb = bitmap.GetPixel(x, y).ToArgb() & 0xFFFFFF;
					int count;
					counts.TryGetValue(rgb, out count);
					counts[rgb] = count + 1;
				}
			}

			List<int> colors = counts.OrderByDescending(pair => pair.Value).Select(pair => pair.Key).Take(maxColors).ToList();

			// Entries past the picture's colours repeat the first one, which FindClosestColor
			// always prefers, so none is left at the bitmap's defaults.
			for (int i = 0; i < palette.Entries.Length; i++)
				palette.Entries[i] = Color.FromArgb(unchecked((int)0xFF000000) | colors[i < colors.Count ? i : 0]);

			return palette;
		}
	}
}
