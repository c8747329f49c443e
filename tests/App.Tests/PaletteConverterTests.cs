using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using App.Collections;
using Xunit;

namespace App.Tests
{
    public class PaletteConverterTests
    {
        private static readonly Color[] Colors =
        {
            Color.FromArgb(255, 200, 30, 40),
            Color.FromArgb(255, 10, 120, 250),
            Color.FromArgb(255, 90, 90, 90),
            Color.FromArgb(255, 255, 255, 255),
            Color.FromArgb(255, 0, 0, 0),
        };

        // Each character is a pixel: a digit picks an entry of Colors.
        private static Bitmap Picture(PixelFormat format, params string[] rows)
        {
            var bitmap = new Bitmap(rows[0].Length, rows.Length, format);
            for (int y = 0; y < rows.Length; y++)
                for (int x = 0; x < rows[y].Length; x++)
                    bitmap.SetPixel(x, y, Colors[rows[y][x] - '0']);
            return bitmap;
        }

        private static byte[][] RawRows(Bitmap bitmap)
        {
            BitmapData data = bitmap.LockBits(new Rectangle(0, 0, bitmap.Width, bitmap.Height),
                ImageLockMode.ReadOnly, bitmap.PixelFormat);
            try
            {
                var rows = new byte[bitmap.Height][];
                for (int y = 0; y < rows.Length; y++)
                {
                    rows[y] = new byte[Math.Abs(data.Stride)];
                    Marshal.Copy(data.Scan0 + y * data.Stride, rows[y], 0, rows[y].Length);
                }
                return rows;
            }
            finally
            {
                bitmap.UnlockBits(data);
            }
        }

        // FindClosestColor keeps the lowest index on a tie, so the first matching entry is the one used.
        private static int IndexOf(ColorPalette palette, Color color)
        {
            return Array.FindIndex(palette.Entries, entry => entry.ToArgb() == color.ToArgb());
        }

        [Theory]
        [InlineData(PixelFormat.Format32bppArgb)]
        [InlineData(PixelFormat.Format24bppRgb)]
        public void To8bpp_FewColours_KeepsEveryPixel(PixelFormat sourceFormat)
        {
            string[] rows = { "01234", "43210", "00112" };
            using (Bitmap source = Picture(sourceFormat, rows))
            using (Bitmap result = new PaletteConverter().ConvertPixelFormat(source, PixelFormat.Format8bppIndexed))
            {
                Assert.Equal(PixelFormat.Format8bppIndexed, result.PixelFormat);
                Color[] palette = result.Palette.Entries;
                byte[][] raw = RawRows(result);
                for (int y = 0; y < rows.Length; y++)
                    for (int x = 0; x < rows[y].Length; x++)
                        Assert.Equal(Colors[rows[y][x] - '0'].ToArgb(), palette[raw[y][x]].ToArgb());
            }
        }

        [Fact]
        public void To4bpp_PutsEvenPixelInHighNibble()
        {
            string[] rows = { "0123401", "4321000" };
            using (Bitmap source = Picture(PixelFormat.Format24bppRgb, rows))
            using (Bitmap result = new PaletteConverter().ConvertPixelFormat(source, PixelFormat.Format4bppIndexed))
            {
                Assert.Equal(PixelFormat.Format4bppIndexed, result.PixelFormat);
                ColorPalette palette = result.Palette;
                byte[][] raw = RawRows(result);
                for (int y = 0; y < rows.Length; y++)
                {
                    for (int x = 0; x < rows[y].Length; x++)
                    {
                        int nibble = (raw[y][x / 2] >> (x % 2 == 0 ? 4 : 0)) & 0x0F;
                        Assert.Equal(IndexOf(palette, Colors[rows[y][x] - '0']), nibble);
                    }
                }
            }
        }

        [Fact]
        public void To1bpp_PutsPixelZeroInTopBitAndAdvancesEveryEightPixels()
        {
            // 3 is white (index 1), 4 is black (index 0); 17 wide spans three bytes.
            string[] rows = { "34443443344443434", "43334334433334343" };
            using (Bitmap source = Picture(PixelFormat.Format24bppRgb, rows))
            using (Bitmap result = new PaletteConverter().ConvertPixelFormat(source, PixelFormat.Format1bppIndexed))
            {
                Assert.Equal(PixelFormat.Format1bppIndexed, result.PixelFormat);
                Assert.Equal(Color.White.ToArgb(), result.Palette.Entries[1].ToArgb());
                Assert.Equal(Color.Black.ToArgb(), result.Palette.Entries[0].ToArgb());
                byte[][] raw = RawRows(result);
                for (int y = 0; y < rows.Length; y++)
                {
                    for (int x = 0; x < rows[y].Length; x++)
                    {
                        int bit = (raw[y][x / 8] >> (7 - x % 8)) & 1;
                        Assert.Equal(rows[y][x] == '3' ? 1 : 0, bit);
                    }
                }
            }
        }

        [Fact]
        public void To1bpp_MidGrey_IsDitheredToHalfWhite()
        {
            const int size = 32;
            using (Bitmap source = new Bitmap(size, size, PixelFormat.Format24bppRgb))
            {
                using (Graphics graphics = Graphics.FromImage(source))
                    graphics.Clear(Color.FromArgb(128, 128, 128));

                using (Bitmap result = new PaletteConverter().ConvertPixelFormat(source, PixelFormat.Format1bppIndexed))
                {
                    int white = 0;
                    foreach (byte[] row in RawRows(result))
                        for (int x = 0; x < size; x++)
                            white += (row[x / 8] >> (7 - x % 8)) & 1;

                    // Without error diffusion grey 128 is closer to white and every pixel would be white.
                    double share = white / (double)(size * size);
                    Assert.InRange(share, 0.45, 0.55);
                }
            }
        }

        [Fact]
        public void NonIndexedTarget_Throws()
        {
            using (Bitmap source = Picture(PixelFormat.Format24bppRgb, "01"))
            {
                Assert.ThrowsAny<Exception>(() => new PaletteConverter().ConvertPixelFormat(source, PixelFormat.Format32bppArgb));
            }
        }
    }

    public class NativeRecordAndFlagTests
    {
        [Fact]
        public void CombinedFlags_HoldExactlyTheirNamedMembers()
        {
            Assert.Equal(AccessFlags.Read | AccessFlags.Write | AccessFlags.Append, AccessFlags.ReadWriteAppend);
            Assert.Equal(AccessFlags.Read | AccessFlags.Share | AccessFlags.Lock, AccessFlags.ReadShareLock);
            Type layout = typeof(AccessFlags).Assembly.GetType("App.Collections.LayoutFlags");
            Assert.Equal(Enum.Parse(layout, "Align16, Align32, Align64"), Enum.Parse(layout, "AllAlignments"));
        }

        [Fact]
        public void FileHeader_PutsHandlesAtNativeIconInfoOffsets()
        {
            // BOOL and two DWORDs, then the two handles, each aligned to its own size.
            Assert.Equal(IntPtr.Size == 8 ? 16 : 12, (int)Marshal.OffsetOf(typeof(FileHeader), "StartOffset"));
            Assert.Equal(IntPtr.Size == 8 ? 32 : 20, Marshal.SizeOf(typeof(FileHeader)));
        }
    }
}
