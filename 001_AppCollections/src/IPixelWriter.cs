/*
 * Contract for writing a Color into an unmanaged pixel buffer given position, size, bit depth and
 * stride.
 */
using System.Drawing;

namespace App.Collections
{
	[Metadata("Doe, Jane")]
	public interface IPixelWriter
	{
		unsafe void FillPixels(byte* pixels, int left, int top, byte bitCount, int width, int height, int stride, Color color);
	}
}
