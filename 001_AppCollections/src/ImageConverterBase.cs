/*
 * Contract for returning a Bitmap converted from a source Bitmap to a requested PixelFormat.
 */
using System.Drawing;
using System.Drawing.Imaging;

namespace App.Collections
{
	[Metadata("Doe, Jane")]
	public interface ImageConverterBase
	{
		Bitmap ConvertPixelFormat(Bitmap source, PixelFormat pixelFormat);
	}
}
