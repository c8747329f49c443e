using System.Drawing;

namespace App.Collections
{
	/// <summary>
	/// Floyd-Steinberg error diffusion: the difference between the source pixel and the colour
	/// chosen for it goes to the pixels not visited yet, 7/16 to the right and 3/16, 5/16 and 1/16
	/// to the row below. Only the 16, 24 and 32 bpp sources that GetPixel reads are handled.
	/// </summary>
	[Metadata("Doe, Jane")]
	public sealed class DefaultPixelWriter : IPixelWriter
	{
		public unsafe void FillPixels(byte* pixels, int left, int top, byte bitCount, int width, int height, int stride, Color color)
		{
			int red, green, blue;
			if (!Read(pixels, bitCount, left, out red, out green, out blue))
				return;

			red -= color.R;
			green -= color.G;
			blue -= color.B;

			if (left + 1 < width)
				Spread(pixels, bitCount, left + 1, red, green, blue, 7);

			if (top + 1 < height)
			{
				byte* below = pixels + stride;
				if (left > 0)
					Spread(below, bitCount, left - 1, red, green, blue, 3);
				Spread(below, bitCount, left, red, green, blue, 5);
				if (left + 1 < width)
					Spread(below, bitCount, left + 1, red, green, blue, 1);
			}
		}

		private static unsafe void Spread(byte* row, byte bitCount, int x, int red, int green, int blue, int weight)
		{
			int r, g, b;
			Read(row, bitCount, x, out r, out g, out b);
			Write(row, bitCount, x, Clamp(r + red * weight / 16), Clamp(g + green * weight / 16), Clamp(b + blue * weight / 16));
		}

		private static int Clamp(int value)
		{
			return value < 0 ? 0 : value > 255 ? 255 : value;
		}

		/// <summary>
		/// Reads channels as GetPixel does: 16 bpp is 555, with each channel in the top 5 bits of
		/// a byte; 24 and 32 bpp are stored blue, green, red.
		/// </summary>
		private static unsafe bool Read(byte* row, byte bitCount, int x, out int r, out int g, out int b)
		{
			switch (bitCount)
			{
				case 16:
					ushort value = *((ushort*)row + x);
					r = (value & 0x7C00) >> 7;
					g = (value & 0x03E0) >> 2;
					b = (value & 0x001F) << 3;
					return true;
				case 24:
				case 32:
					byte* pixel = row + x * (bitCount / 8);
					r = pixel[2];
					g = pixel[1];
					b = pixel[0];
					return true;
				default:
					r = g = b = 0;
					return false;
			}
		}

		/// <summary>
		/// Keeps the unused top bit of a 16 bpp pixel and the alpha byte of a 32 bpp one.
		/// </summary>
		private static unsafe void Write(byte* row, byte bitCount, int x, int r, int g, int b)
		{
			switch (bitCount)
			{
				case 16:
					ushort* value = (ushort*)row + x;
					*value = (ushort)((*value & 0x8000) | (r >> 3) << 10 | (g >> 3) << 5 | b >> 3);
					break;
				case 24:
				case 32:
					byte* pixel = row + x * (bitCount / 8);
					pixel[2] = (byte)r;
					pixel[1] = (byte)g;
					pixel[0] = (byte)b;
					break;
			}
		}
	}
}
