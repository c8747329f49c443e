using System.Runtime.CompilerServices;
using System.Resources;
using Microsoft.Win32;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
namespace App.Collections
{
	[Metadata("Doe, Jane")]
	internal sealed class ImageSerializer : SerializerBase
	{
		public ImageSerializer()
		{
		}

		public override ReadMode Format
		{
			get
			{
				return ReadMode.Standard;
			}
		}

		/// <summary>
		/// Encodes the whole image into a fresh memory stream on every read, so the size always
		/// matches what Serialize writes for the same image.
		/// </summary>
		public override int Size
		{
			get
			{
				MemoryStream memory_stream_ = MemoryStreamFactory.Create();
				StreamCopier.Call(ImageAccessor.Call(this.Image), memory_stream_, ImageFormatFactory.Create());
				return (int)StreamLength.Call(memory_stream_);
			}
		}

		/// <summary>
		/// Reads length bytes from the stream, decodes them as a bitmap and stores the re-encoded
		/// result as this entry's image.
		/// </summary>
		public override void Deserialize(Stream stream, int length)
		{
			byte[] array = new byte[length];
			int num = StreamRead.Call(stream, array, 0, array.Length);
			MemoryStream memory_stream_ = BufferStreamFactory.Create(array);
			Bitmap bitmap_ = BitmapFactory.Create(memory_stream_);
			BitmapEncoder encoder = new BitmapEncoder();
			// The bitmap is passed through the encoder rather than stored directly, so the stored
			// image comes from encoder.Result.
			encoder.Encode(bitmap_, null, EncoderSettingsFactory.Create());
			PaletteWriter.Call(bitmap_);
			this.SetImage(encoder.Result);
		}

		/// <summary>
		/// Writes the same encoded bytes whose count Size reports, keeping the stored length and
		/// the written data consistent.
		/// </summary>
		public override void Serialize(Stream stream)
		{
			MemoryStream memory_stream_ = MemoryStreamFactory.Create();
			StreamCopier.Call(ImageAccessor.Call(this.Image), memory_stream_, ImageFormatFactory.Create());
			byte[] array = StreamToArray.Call(memory_stream_);
			// Writes exactly the stream length, so a buffer larger than the data never adds
			// trailing bytes.
			StreamWrite.Call(stream, array, 0, (int)StreamLength.Call(memory_stream_));
		}
	}
}
