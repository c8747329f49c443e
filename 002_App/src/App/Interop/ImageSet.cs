using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;

namespace App.Interop
{
    /// <summary>
    /// A named set of icon pictures, at most one of each size and pixel format.
    /// </summary>
    public sealed class ImageSet : IEnumerable<ImageEntry>
    {
        private readonly List<ImageEntry> entries = new List<ImageEntry>();

        public ImageSet(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        /// <summary>
        /// Records the bitmap's pixel format beside the icon made from it.
        /// </summary>
        public ImageEntry Add(Bitmap bitmap)
        {
            foreach (ImageEntry entry in entries)
            {
                if (entry.Image.Size == bitmap.Size && entry.PixelFormat == bitmap.PixelFormat)
                    throw new ImageSetException();
            }

            var added = new ImageEntry(Icon.FromHandle(bitmap.GetHicon()), bitmap.PixelFormat);
            entries.Add(added);
            return added;
        }

        public IEnumerator<ImageEntry> GetEnumerator()
        {
            return entries.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public sealed class ImageEntry
    {
        internal ImageEntry(Icon image, PixelFormat pixelFormat)
        {
            Image = image;
            PixelFormat = pixelFormat;
        }

        public Icon Image { get; private set; }

        public PixelFormat PixelFormat { get; private set; }
    }

    /// <summary>
    /// Thrown when a set already holds a picture of the same size and format.
    /// </summary>
    public sealed class ImageSetException : Exception
    {
    }
}
