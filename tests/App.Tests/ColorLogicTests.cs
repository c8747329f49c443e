using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using App.Interop;
using FolderColorPicker;
using Xunit;

namespace App.Tests
{
    public class ColorRegistryTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "ColorRegistryTests-" + Guid.NewGuid().ToString("N"));

        public ColorRegistryTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        private string WriteFile(params string[] lines)
        {
            string fileName = Path.Combine(folder, "colors.txt");
            File.WriteAllLines(fileName, lines);
            return fileName;
        }

        private static ColorData Entry(string name, int r, int g, int b)
        {
            return new ColorData { Name = name, AssignedColor = Color.FromArgb(r, g, b) };
        }

        [Fact]
        public void LoadColors_ReadsLinesAndSkipsThoseWithoutExactlyTwoParts()
        {
            var registry = new ColorRegistry();

            bool loaded = registry.LoadColors(WriteFile("Red|255:0:0", "No separator", "A|b|1:2:3", "Sky|10:120:250"));

            Assert.True(loaded);
            Assert.Equal(new[] { "Red", "Sky" }, registry.Select(c => c.Name));
            Assert.Equal(Color.FromArgb(255, 0, 0).ToArgb(), registry[0].AssignedColor.ToArgb());
            Assert.Equal(Color.FromArgb(10, 120, 250).ToArgb(), registry[1].AssignedColor.ToArgb());
        }

        [Fact]
        public void LoadColors_MalformedColour_StopsAndKeepsEarlierLines()
        {
            var registry = new ColorRegistry();

            bool loaded = registry.LoadColors(WriteFile("Red|255:0:0", "Bad|1:2", "Sky|10:120:250"));

            Assert.False(loaded);
            Assert.Equal(new[] { "Red" }, registry.Select(c => c.Name));
        }

        [Fact]
        public void NameLookups_AreCaseSensitiveAndTakeFirstMatch()
        {
            var registry = new ColorRegistry();
            ColorData first = Entry("Work", 1, 2, 3);
            ColorData other = Entry("Home", 4, 5, 6);
            ColorData second = Entry("Work", 7, 8, 9);
            registry.Add(first);
            registry.Add(other);
            registry.Add(second);

            Assert.Same(first, registry["Work"]);
            Assert.Null(registry["work"]);
            Assert.True(registry.ContainsName("Home"));
            Assert.False(registry.ContainsName("home"));

            Assert.True(registry.RemoveByName("Work"));
            Assert.Equal(new[] { other, second }, registry);
            Assert.Same(second, registry["Work"]);
            Assert.False(registry.RemoveByName("Missing"));
        }

        [Fact]
        public void AddAndRemove_RaiseCollectionChangedWithItemAndIndex()
        {
            var registry = new ColorRegistry();
            ColorData spare = Entry("Spare", 7, 8, 9);
            registry.Add(Entry("Home", 4, 5, 6));
            registry.Add(spare);
            var events = new List<NotifyCollectionChangedEventArgs>();
            registry.CollectionChanged += (sender, e) => events.Add(e);
            ColorData work = Entry("Work", 1, 2, 3);

            registry.Add(work);
            registry.RemoveByName("Spare");

            Assert.Equal(2, events.Count);
            Assert.Equal(NotifyCollectionChangedAction.Add, events[0].Action);
            Assert.Same(work, events[0].NewItems[0]);
            Assert.Equal(2, events[0].NewStartingIndex);
            Assert.Equal(NotifyCollectionChangedAction.Remove, events[1].Action);
            Assert.Same(spare, events[1].OldItems[0]);
            Assert.Equal(1, events[1].OldStartingIndex);
        }
    }

    public class BitmapToolsTests
    {
        private static readonly Color Tint = Color.FromArgb(200, 100, 50);

        // Pixel bytes of each row without the row padding, in memory order (blue, green, red[, alpha]).
        private static byte[] Pixels(Bitmap bitmap, byte[] write = null)
        {
            BitmapData data = bitmap.LockBits(new Rectangle(0, 0, bitmap.Width, bitmap.Height),
                ImageLockMode.ReadWrite, bitmap.PixelFormat);
            try
            {
                int rowLength = bitmap.Width * Image.GetPixelFormatSize(bitmap.PixelFormat) / 8;
                var bytes = write ?? new byte[rowLength * bitmap.Height];
                for (int y = 0; y < bitmap.Height; y++)
                {
                    if (write != null)
                        Marshal.Copy(bytes, y * rowLength, data.Scan0 + y * data.Stride, rowLength);
                    else
                        Marshal.Copy(data.Scan0 + y * data.Stride, bytes, y * rowLength, rowLength);
                }
                return bytes;
            }
            finally
            {
                bitmap.UnlockBits(data);
            }
        }

        private static Bitmap Source(PixelFormat format, out byte[] pixels)
        {
            var bitmap = new Bitmap(3, 2, format);
            var bytes = Pixels(bitmap);
            new Random(7).NextBytes(bytes);
            Pixels(bitmap, bytes);
            pixels = Pixels(bitmap);
            return bitmap;
        }

        private static byte[] Tinted(byte blue, byte green, byte red, Color color)
        {
            double luminance = (0.21 * red + 0.71 * green + 0.07 * blue) / 255.0;
            return new[] { (byte)(luminance * color.B), (byte)(luminance * color.G), (byte)(luminance * color.R) };
        }

        [Theory]
        [InlineData(PixelFormat.Format24bppRgb, 3)]
        [InlineData(PixelFormat.Format32bppArgb, 4)]
        public void TintBitmap_ScalesLuminanceByColourOnACopy(PixelFormat format, int bytesPerPixel)
        {
            byte[] before;
            using (Bitmap source = Source(format, out before))
            using (Bitmap result = BitmapTools.TintBitmap(source, Tint))
            {
                byte[] after = Pixels(result);
                for (int i = 0; i < before.Length; i += bytesPerPixel)
                {
                    Assert.Equal(Tinted(before[i], before[i + 1], before[i + 2], Tint), after.Skip(i).Take(3));
                    if (bytesPerPixel == 4)
                        Assert.Equal(before[i + 3], after[i + 3]);
                }
                Assert.NotSame(source, result);
                Assert.Equal(before, Pixels(source));
            }
        }

        [Fact]
        public void TintBitmap_IndexedPicture_KeepsItsPixels()
        {
            byte[] before;
            using (Bitmap source = Source(PixelFormat.Format8bppIndexed, out before))
            using (Bitmap result = BitmapTools.TintBitmap(source, Tint))
            {
                Assert.Equal(PixelFormat.Format8bppIndexed, result.PixelFormat);
                Assert.Equal(before, Pixels(result));
            }
        }

        [Fact]
        public void TintImages_KeepsNameAndTintsOnlyEntriesWhosePictureMatchesTheirFormat()
        {
            var set = new ImageSet("folder");
            using (var rgb = new Bitmap(16, 16, PixelFormat.Format24bppRgb))
            using (var argb = new Bitmap(32, 32, PixelFormat.Format32bppArgb))
            {
                argb.SetPixel(5, 5, Color.FromArgb(255, 40, 160, 220));
                set.Add(rgb);
                set.Add(argb);
            }

            ImageSet result = BitmapTools.TintImages(set, Tint);

            Assert.Equal("folder", result.Name);
            ImageEntry entry = Assert.Single(result);
            Assert.Equal(PixelFormat.Format32bppArgb, entry.PixelFormat);
            using (Bitmap picture = entry.Image.ToBitmap())
            {
                Assert.Equal(new Size(32, 32), picture.Size);
                Color pixel = picture.GetPixel(5, 5);
                Assert.Equal(Tinted(220, 160, 40, Tint), new[] { pixel.B, pixel.G, pixel.R });
            }
        }

        [Fact]
        public void ImageSetAdd_SameSizeAndFormatTwice_Throws()
        {
            var set = new ImageSet("folder");
            using (var first = new Bitmap(16, 16, PixelFormat.Format32bppArgb))
            using (var second = new Bitmap(16, 16, PixelFormat.Format32bppArgb))
            {
                set.Add(first);
                Assert.Throws<ImageSetException>(() => set.Add(second));
            }
        }

        [Fact]
        public void NameIdPair_EqualityIgnoresNameCaseButNotId()
        {
            var pair = new NameIdPair { Name = "Folder", Id = 3 };

            Assert.True(pair == new NameIdPair { Name = "FOLDER", Id = 3 });
            Assert.True(pair.Equals(new NameIdPair { Name = "folder", Id = 3 }));
            Assert.True(pair != new NameIdPair { Name = "Folder", Id = 4 });
            Assert.True(pair != new NameIdPair { Name = "Folders", Id = 3 });
        }
    }

    public class ColorValueTests
    {
        [Theory]
        [InlineData(255, 0, 0)]
        [InlineData(255, 255, 0)]
        [InlineData(0, 255, 0)]
        [InlineData(0, 51, 51)]
        [InlineData(0, 0, 255)]
        [InlineData(255, 0, 255)]
        [InlineData(51, 51, 51)]
        public void HsvColor_RoundTripsRgb(int r, int g, int b)
        {
            Color color = HsvColor.ToColor(HsvColor.FromRgb((byte)r, (byte)g, (byte)b));

            Assert.Equal(Color.FromArgb(r, g, b).ToArgb(), color.ToArgb());
        }

        [Fact]
        public void ColorData_EqualsComparesNamesOnly()
        {
            var red = new ColorData { Name = "Work", AssignedColor = Color.Red };

            Assert.True(red.Equals(new ColorData { Name = "Work", AssignedColor = Color.Blue }));
            Assert.False(red.Equals(new ColorData { Name = "work", AssignedColor = Color.Red }));
            Assert.False(red.Equals(null));
        }

        [Fact]
        public void ColorData_ColorsEqualsComparesRedGreenBlue()
        {
            var color = new ColorData { Name = "A", AssignedColor = Color.FromArgb(255, 10, 20, 30) };

            Assert.True(ColorData.ColorsEquals(color, new ColorData { Name = "B", AssignedColor = Color.FromArgb(100, 10, 20, 30) }));
            Assert.False(ColorData.ColorsEquals(color, new ColorData { AssignedColor = Color.FromArgb(11, 20, 30) }));
            Assert.False(ColorData.ColorsEquals(color, new ColorData { AssignedColor = Color.FromArgb(10, 21, 30) }));
            Assert.False(ColorData.ColorsEquals(color, new ColorData { AssignedColor = Color.FromArgb(10, 20, 31) }));
            Assert.True(ColorData.ColorsEquals(null, null));
            Assert.False(ColorData.ColorsEquals(color, null));
            Assert.False(ColorData.ColorsEquals(null, color));
        }
    }
}
