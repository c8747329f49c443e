/*
 * Converts a bitmap into a 1, 4 or 8 bit indexed bitmap. A palette is built first: fixed black and
 * white for 1 bpp, or asked of the palette provider for 4 and 8 bpp. Then each source pixel is
 * read, matched to its nearest palette entry and packed into the destination rows, with an
 * optional pixel writer called after each pixel. Error messages come from ResourceStrings, which
 * loads length-prefixed UTF-8 text from an embedded resource once per process.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.Reflection;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.IO;

namespace App.Collections
{
    /// <summary>
    /// Can be applied more than once to classes, structs, enums and interfaces; the constructor
    /// discards its string, so nothing can be read back at run time.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Interface, AllowMultiple = true)]
    [Metadata("Doe, Jane")]
    sealed class MetadataAttribute : Attribute
    {
        // This is a positional argument
        public MetadataAttribute(string str) { }
    }

    [Metadata("Doe, Jane")]
    public sealed class PaletteConverter : ImageConverterBase
    {
        private IPaletteProvider quantizer;
        private IPixelWriter ditherer;

        #region properties.

        public PaletteConverter()
            : this(new DefaultPaletteBuilder(), new DefaultPixelWriter())
        {
        }

        /// <summary>
        /// The palette provider is required and a null one throws; the pixel writer may be null, in
        /// which case the per-pixel call in the conversion loop is skipped.
        /// </summary>
        public PaletteConverter(IPaletteProvider quantizer, IPixelWriter ditherer)
        {
            if (quantizer == null)
                throw new Exception(ResourceStrings.ReadString(155));
            this.quantizer = quantizer;
            this.ditherer = ditherer;
        }

        #endregion

        #region Quantizing icons

        /// <summary>
        /// Maps a raw source pixel value to its palette index so each distinct color is searched
        /// only once; it is replaced at the start of every conversion, so instances share no cached
        /// matches.
        /// </summary>
        private Dictionary<uint, byte> quantColorsMatching;

        /// <summary>
        /// The result is returned even on success only after both bitmaps are unlocked; a pixel
        /// format without the Indexed flag, or an indexed one other than 1, 4 or 8 bpp, throws
        /// before any locking.
        /// </summary>
        public unsafe Bitmap ConvertPixelFormat(Bitmap orgImg, PixelFormat pixelFormat)
        {
            DateTime startQuant = DateTime.Now;

            if ((pixelFormat & PixelFormat.Indexed) != PixelFormat.Indexed)
            {
                throw new Exception(ResourceStrings.ReadString(1));
            }

            int width = orgImg.Width;
            int height = orgImg.Height;

            Bitmap quantizedImage = new Bitmap(width, height, pixelFormat);

            quantColorsMatching = new Dictionary<uint, byte>();

            ColorPalette quantPalette;
            Bitmap sourceBitmap;
            switch (pixelFormat)
            {
                case PixelFormat.Format1bppIndexed:
                    // ColorPalette has no public constructor, so a throwaway 1x1 bitmap supplies a
                    // two-entry palette that is then overwritten.
                    sourceBitmap = new Bitmap(1, 1, PixelFormat.Format1bppIndexed);

                    quantPalette = sourceBitmap.Palette;
                    sourceBitmap.Dispose();

                    // Note that colors are set in black/white order (index 0 = black, index 1 = white)
                    quantPalette.Entries[0] = Color.FromArgb(255, 0, 0, 0);
                    quantPalette.Entries[1] = Color.FromArgb(255, 255, 255, 255);
                    break;
                case PixelFormat.Format4bppIndexed:
                    quantPalette = quantizer.CreatePalette(orgImg, 16, 4); //// 4bpp - 16 colors max
                    break;
                case PixelFormat.Format8bppIndexed:
                    quantPalette = quantizer.CreatePalette(orgImg, 256, 8); //// 8bpp - 256 colors max
                    break;
                default: //// This should never happen
                    throw new Exception(ResourceStrings.ReadString(98));
            }

            DateTime startApplyPal = DateTime.Now;

            BitmapData orgData = orgImg.LockBits(new Rectangle(0, 0, orgImg.Width, orgImg.Height),
                    ImageLockMode.ReadWrite, orgImg.PixelFormat);

            BitmapData dstData = quantizedImage.LockBits(new Rectangle(0, 0, quantizedImage.Width, quantizedImage.Height),
                    ImageLockMode.WriteOnly, quantizedImage.PixelFormat);

            try
            {
                uint* pSrc = (uint*)orgData.Scan0;
                byte* pDst = (byte*)dstData.Scan0;
                int orgOffset = orgData.Stride;
                int dstOffset = dstData.Stride;
                byte srcBPP = (byte)Image.GetPixelFormatSize(orgImg.PixelFormat);

                byte red = 0;
                byte green = 0;
                byte blue = 0;
                uint color = 0;

                quantizedImage.Palette = quantPalette;

                DateTime startApplyPix = DateTime.Now;


                for (int y = 0; y < height; y++)
                {
                    // Rows are addressed through Stride in bytes, since rows can be padded beyond
                    // width times pixel size.
                    byte* pSrcCurrent = (byte*)pSrc + orgOffset * y;
                    byte* pDstCurrent = (byte*)((byte*)pDst + dstOffset * y);

                    for (int x = 0; x < width; x++)
                    {
                        // For a depth other than 16, 24 or 32, the channels and key keep the
                        // previous pixel's values.
                        GetPixel(pSrcCurrent, srcBPP, x, ref red, ref green, ref blue, ref color);

                        byte colorIndex = 0;

                        if (quantColorsMatching.TryGetValue(color, out colorIndex) == false)
                        {
                            colorIndex = (byte)FindClosestColor(red, green, blue, quantPalette.Entries);
                            quantColorsMatching.Add(color, colorIndex);
                        }

                        switch (pixelFormat)
                        {
                            case PixelFormat.Format1bppIndexed:
                                // Bit 7 holds the leftmost pixel: x = 0 gives mask 0x80, x = 3
                                // gives 0x10; the byte pointer advances after x = 7, 15 and so on.
                                byte pBits = (byte)(128 >> (x & 7));
                                if (colorIndex == 1)
                                {
                                    *pDstCurrent |= pBits;
                                }
                                else
                                {
                                    *pDstCurrent &= (byte)(pBits ^ 255u);
                                }

                                pDstCurrent += (x & 7) == 7 ? 1 : 0;
                                break;
                            // Even x lands in the high nibble and odd x in the low one: (x - 1 &
                            // 1) is 1 for x = 0, shifting by 4. Index 5 then 3 gives 0x50, then
                            // 0x53, and the pointer moves on after the odd pixel.
                            case PixelFormat.Format4bppIndexed:
                                *pDstCurrent |= (byte)(colorIndex << ((x - 1 & 1) << 2));
                                pDstCurrent += x & 1;
                                break;
                            case PixelFormat.Format8bppIndexed:
                                *pDstCurrent = colorIndex;
                                pDstCurrent++;
                                break;
                        }

                        // The writer gets the current source row, the image geometry and the
                        // palette color actually chosen for this pixel.
                        if (ditherer != null)
                            ditherer.FillPixels(pSrcCurrent, x, y, srcBPP, width, height, orgOffset, quantPalette.Entries[colorIndex]);
                    }
                }

                DateTime finishApplyPix = DateTime.Now;

                TimeSpan loadTimePix = finishApplyPix - startApplyPix;
                TimeSpan loadTimePal = startApplyPix - startApplyPal;
                TimeSpan loadTimeQuant = startApplyPal - startQuant;
            }
            finally
            {
                // Both bitmaps are unlocked here so an exception in the loop still releases their
                // bits.
                if (orgImg != null)
                    orgImg.UnlockBits(orgData);

                if (quantizedImage != null)
                    quantizedImage.UnlockBits(dstData);
            }

            return quantizedImage;
        }

        /// <summary>
        /// Finds the closest existing color and returns its rank
        /// </summary>
        /// <param name="pr">Red content of the color to test</param>
        /// <param name="pg">Green content of the color to test</param>
        /// <param name="pb">Blue content of the color to test</param>
        /// <param name="bmPal">Palette of selected colors</param>
        /// <returns>The closest existing color found.</returns>
        private int FindClosestColor(byte pr, byte pg, byte pb, Color[] bmPal)
        {
            // The starting error is larger than any sum of three squared byte differences, so the
            // first entry is always accepted; an empty palette returns 0.
            int nDif;
            int nErr = 195076;
            int nEMi = 0;

            int nDr, nDg, nDb;

            for (int i = 0; i < bmPal.Length; i++)
            {
                nDr = pr - bmPal[i].R;
                nDg = pg - bmPal[i].G;
                nDb = pb - bmPal[i].B;

                nDif = nDr * nDr + nDg * nDg + nDb * nDb;

                // Strict less-than keeps the lowest index when two entries are equally close, e.g.
                // black sits at both index 0 and 5.
                if (nDif < nErr)
                {
                    nErr = nDif;
                    nEMi = i;
                }
            }

            return nEMi;
        }

        /// <summary>
        /// Reads pixel x of a row and returns 8-bit channels plus a key for the color cache: the
        /// raw 16-bit or 32-bit value, or packed RGB for 24 bpp.
        /// </summary>
        private unsafe void GetPixel(byte* c, byte depth, int x, ref byte r, ref byte g, ref byte b, ref uint color)
        {
            switch (depth)
            {
                case 16:
                    ushort* pSource = (ushort*)c;
                    pSource += x;
                    // Treated as 5-5-5; each 5-bit field is moved to the top of the byte, so
                    // 0x7C00 yields red 248.
                    r = (byte)((*pSource & 0x7C00) >> 7);
                    g = (byte)((*pSource & 0x03E0) >> 2);
                    b = (byte)((*pSource & 0x001F) << 3);
                    color = *pSource;
                    break;
                case 24:
                    byte* c8 = (byte*)c;
                    c8 += x * 3;
                    r = (byte)*(c8 + 2);
                    g = (byte)*(c8 + 1);
                    b = (byte)*c8;
                    color = (uint)(r << 16 | g << 8 | b);
                    break;
                case 32:
                    int* pInt = (int*)c;
                    pInt += x;
                    // Bytes are in blue, green, red order; the key is the whole 32-bit value, so
                    // pixels differing only in the fourth byte are cached separately.
                    r = *((byte*)pInt + 2);
                    g = *((byte*)pInt + 1);
                    b = *(byte*)pInt;
                    color = (uint)*pInt;
                    break;
            }
        }

        #endregion
    }

    internal sealed class ResourceStrings
    {
        internal static readonly byte[] resourceData;

        #region Const init

        static ResourceStrings()
        {
            if (resourceData == null)
            {
                Assembly assembly = Assembly.GetExecutingAssembly();
                // The resource name is the assembly name written twice; the whole stream is read
                // with one Read call into a buffer sized to its length.
                Stream stream = assembly.GetManifestResourceStream(string.Concat(assembly.GetName().Name, assembly.GetName().Name));
                resourceData = new byte[stream.Length];
                stream.Read(resourceData, 0, resourceData.Length);
            }
        }

        #endregion

        /// <summary>
        /// Offset is a byte position in the resource, not an index of strings. It starts with a
        /// length prefix: high bit clear means a 1-byte length up to 127; 10 in the top bits means
        /// 14 bits over 2 bytes; 11 means 30 bits over 4 bytes.
        /// </summary>
        public static string ReadString(int offset)
        {
            int len = 0;

            if ((resourceData[offset] & 0x80) == 0)
            {
                len = (int)resourceData[offset];
                offset++;
            }
            else if ((resourceData[offset] & 0x40) == 0)
            {
                // For bytes 0x81 0x02 the length is (0x01 << 8) | 0x02 = 258 and the text starts
                // two bytes later.
                len = ((int)(resourceData[offset] & ~0x80) << 8);
                len |= (int)resourceData[offset + 1];
                offset += 2;
            }
            else
            {
                len = ((int)(resourceData[offset] & ~0xc0) << 24);
                len |= ((int)resourceData[offset + 1] << 16);
                len |= ((int)resourceData[offset + 2] << 8);
                len |= (int)resourceData[offset + 3];
                offset += 4;
            }

            // A zero length returns an empty string without decoding.
            if (len < 1)
            {
                return String.Empty;
            }

            // Interning makes repeated reads of the same text return one shared string instance.
            string str = string.Intern(Encoding.UTF8.GetString(resourceData, offset, len));

            return str;
        }
    }
}
