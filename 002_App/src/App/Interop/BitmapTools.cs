/*
 * Tints bitmaps and image sets toward a color by luminance, maps GDI+ pixel formats to WPF media
 * formats, defines a name-and-id value with its own equality, and binds delegate fields to methods
 * found by metadata token. TintImages runs each kept entry's image through TintBitmap. TintBitmap
 * locks the bitmap, copies its bytes into an array, rewrites each pixel with ApplyTint, and copies
 * the bytes back before unlocking. DelegateBinder resolves tokens against the module handle that
 * its static constructor captures, so every bind looks tokens up in the first module of the
 * executing assembly.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Reflection;
using System.Reflection.Emit;

namespace App.Interop
{
    public static class BitmapTools
    {
        /// <summary>
        /// Builds a new set with the source's name. An entry is dropped when its image's pixel
        /// format, as read by SingletonHolder44, differs from the entry's recorded PixelFormat. An
        /// entry whose Add throws ImageSetException is also left out, and the loop goes on, so the
        /// result can hold fewer entries than the source.
        /// </summary>
        public static ImageSet TintImages(ImageSet source, Color color)
        {
            var result = new ImageSet(source.Name);
            foreach (ImageEntry entry in source)
            {
                var image = SingletonHolder442.CallVirtual(entry.Image);
                if (SingletonHolder44.CallVirtual(image) != entry.PixelFormat)
                    continue;

                try
                {
                    var added = result.Add(TintBitmap(image, color));
                }
                catch (ImageSetException)
                {
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the bitmap that InstanceHolder155 produces from source, after tinting it in
        /// place. Only 3- and 4-byte formats are changed. Formats of 2, 6 or 8 bytes, and unknown
        /// ones (-1), come back unaltered, though they are still locked and unlocked.
        /// </summary>
        public static Bitmap TintBitmap(Bitmap source, Color color)
        {
            var bmp = InstanceHolder155.CallVirtual(source) as Bitmap;
            // The whole bitmap is locked read-write in its own pixel format, so the bytes handled
            // below follow that format's layout.
            var bitmapData = InstanceHolder050.CallVirtual(bmp, new Rectangle(0, 0, SingletonHolder50.CallVirtual(bmp), InstanceHolder108.CallVirtual(bmp)), System.Drawing.Imaging.ImageLockMode.ReadWrite, SingletonHolder44.CallVirtual(bmp));

            var scan0 = InstanceHolder034.CallVirtual(bitmapData);

            int bytesPerPixel = GetBytesPerPixel(SingletonHolder012.CallVirtual(bitmapData));

            if (bytesPerPixel >= 3)
            {
                var stride = InstanceHolder004.CallVirtual(bitmapData);
                // The buffer spans every row at full stride, padding included, so the copy back at
                // the end writes the same span that was read.
                var length = stride * InstanceHolder108.CallVirtual(bmp);
                var pixels = new byte[length];
                SingletonHolder68.Call(scan0, pixels, 0, length);
                // rowLength counts only pixel bytes. With width 10 and 3 bytes per pixel it is 30,
                // so if stride is 32 the inner loop skips the last 2 bytes of each row.
                var rowLength = SingletonHolder50.CallVirtual(bmp) * bytesPerPixel;

                // row advances by stride, so each pass of the inner loop starts at the first byte
                // of a row.
                for (int row = 0; row < length; row += stride)
                {
                    for (int i = row; i < row + rowLength; i += bytesPerPixel)
                    {
                        switch (bytesPerPixel)
                        {
                            case 3:
                            case 4:
                                // Pixel bytes are stored blue, green, red, so offsets 2, 1 and 0
                                // are passed as red, green and blue. In 4-byte formats the byte at
                                // offset 3 is never touched.
                                ApplyTint(ref pixels[i + 2], ref pixels[i + 1], ref pixels[i], color);
                                break;
                        }
                    }
                }

                // The modified buffer is copied back to scan0 while the bits are still locked, and
                // only then does the unlock below run.
                InstanceHolder040.Call(pixels, 0, scan0, length);
            }

            SingletonHolder70.CallVirtual(bmp, bitmapData);

            return bmp;
        }

        /// <summary>
        /// Replaces a pixel with the tint color scaled by the pixel's luminance. The weights sum to
        /// 0.99, so a white pixel (255, 255, 255) gives a luminance of 0.99, and a tint channel of
        /// 200 becomes 198. Black always becomes 0, and the casts truncate any fraction.
        /// </summary>
        private static void ApplyTint(ref byte red, ref byte green, ref byte blue, Color color)
        {
            var luminance = (0.21 * red + 0.71 * green + 0.07 * blue) / 255.0;
            red = (byte)(luminance * ColorRedReader.Invoke(ref color));
            green = (byte)(luminance * InstanceHolder092.Invoke(ref color));
            blue = (byte)(luminance * SingletonHolder682.Invoke(ref color));
        }

        /// <summary>
        /// Returns -1 for any format not listed, including every indexed format, and TintBitmap
        /// then leaves such a bitmap untouched.
        /// </summary>
        static int GetBytesPerPixel(PixelFormat pixelFormat)
        {
            switch (pixelFormat)
            {
                case PixelFormat.Format16bppRgb555:
                case PixelFormat.Format16bppRgb565:
                case PixelFormat.Format16bppGrayScale:
                case PixelFormat.Format16bppArgb1555:
                    return 2;
                case PixelFormat.Format24bppRgb:
                    return 3;
                case PixelFormat.Format32bppRgb:
                case PixelFormat.Format32bppPArgb:
                case PixelFormat.Format32bppArgb:
                    return 4;
                case PixelFormat.Format48bppRgb:
                    return 6;
                case PixelFormat.Format64bppPArgb:
                case PixelFormat.Format64bppArgb:
                    return 8;
                default:
                    return -1;
            }
        }

        /// <summary>
        /// Maps each listed GDI+ format to a WPF PixelFormats value. Any format not listed, such as
        /// Format16bppArgb1555, yields PixelFormats.Default rather than an error.
        /// </summary>
        public static System.Windows.Media.PixelFormat ToMediaPixelFormat(PixelFormat pixelFormat)
        {
            System.Windows.Media.PixelFormat format;

            switch (pixelFormat)
            {
                case PixelFormat.Format1bppIndexed:
                    format = System.Windows.Media.PixelFormats.Indexed1;
                    break;
                case PixelFormat.Format4bppIndexed:
                    format = System.Windows.Media.PixelFormats.Indexed4;
                    break;
                case PixelFormat.Format8bppIndexed:
                    format = System.Windows.Media.PixelFormats.Indexed8;
                    break;
                case PixelFormat.Format16bppGrayScale:
                    format = System.Windows.Media.PixelFormats.Gray16;
                    break;
                case PixelFormat.Format16bppRgb555:
                    format = System.Windows.Media.PixelFormats.Bgr555;
                    break;
                case PixelFormat.Format16bppRgb565:
                    format = System.Windows.Media.PixelFormats.Bgr565;
                    break;
                case PixelFormat.Format24bppRgb:
                    format = System.Windows.Media.PixelFormats.Bgr24;
                    break;
                case PixelFormat.Format32bppArgb:
                    format = System.Windows.Media.PixelFormats.Bgra32;
                    break;
                case PixelFormat.Format32bppPArgb:
                    format = System.Windows.Media.PixelFormats.Pbgra32;
                    break;
                case PixelFormat.Format32bppRgb:
                    format = System.Windows.Media.PixelFormats.Bgr32;
                    break;
                case PixelFormat.Format48bppRgb:
                    format = System.Windows.Media.PixelFormats.Rgb48;
                    break;
                case PixelFormat.Format64bppArgb:
                    format = System.Windows.Media.PixelFormats.Rgba64;
                    break;
                case PixelFormat.Format64bppPArgb:
                    format = System.Windows.Media.PixelFormats.Prgba64;
                    break;
                default:
                    format = System.Windows.Media.PixelFormats.Default;
                    break;
            }

            return format;
        }
    }

    /// <summary>
    /// A name and an id that count as equal only when InstanceHolder029 returns 0 for the two names
    /// and the ids match.
    /// </summary>
    public struct NameIdPair
    {
        public string Name;
        public int Id;

        public static bool operator ==(NameIdPair left, NameIdPair right)
        {
            if (InstanceHolder029.Call(left.Name, right.Name, true) == 0)
            {
                return (left.Id == right.Id);
            }

            return false;
        }

        public static bool operator !=(NameIdPair left, NameIdPair right)
        {
            return !(left == right);
        }

        /// <summary>
        /// Boxed values of other types, and null, are never equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is NameIdPair)
            {
                return (NameIdPair)obj == this;
            }

            return false;
        }

        public override int GetHashCode()
        {
            return SingletonHolder41.Call(this);
        }
    }

    /// <summary>
    /// Fills the static delegate fields of a type with delegates that call one method, with both
    /// the type and the method identified by metadata tokens.
    /// </summary>
    sealed class DelegateBinder
    {
        static DelegateBinder()
        {
            if (typeof(System.MulticastDelegate) != null)
            {
                // The handle of the executing assembly's first module is kept for all later token
                // lookups.
                moduleHandle = Assembly.GetExecutingAssembly().GetModules()[0].ModuleHandle;
            }
        }

        /// <summary>
        /// Resolves typeToken to the type whose fields are filled, and methodToken to the method.
        /// When declaringTypeToken is 16777215 the method is resolved alone; otherwise it is
        /// resolved in the context of that declaring type. Resolution failures reach the caller,
        /// but failures for single fields are swallowed below.
        /// </summary>
        public static void BindFieldDelegates(int typeToken, int methodToken, int declaringTypeToken)
        {
            Type targetType;
            MethodInfo method;

            try
            {
                targetType = Type.GetTypeFromHandle(moduleHandle.ResolveTypeHandle(typeToken));
                if (declaringTypeToken == 16777215)
                {
                    method = (MethodInfo)MethodBase.GetMethodFromHandle(
                        moduleHandle.ResolveMethodHandle(methodToken));
                }
                else
                {
                    method = (MethodInfo)MethodBase.GetMethodFromHandle(
                        moduleHandle.ResolveMethodHandle(methodToken),
                        moduleHandle.ResolveTypeHandle(declaringTypeToken));
                }
            }
            catch (Exception)
            {
                throw;
            }

            // Every static non-public field of the target type gets a delegate to the same method.
            foreach (System.Reflection.FieldInfo field in targetType.GetFields(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.GetField))
            {
                try
                {
                    System.Delegate boundDelegate;
                    if (method.IsStatic)
                    {
                        boundDelegate = System.Delegate.CreateDelegate(field.FieldType, method);
                    }
                    else
                    {
                        // An instance method is wrapped in a dynamic method whose first parameter
                        // is the receiver, followed by the method's own parameter types. The
                        // receiver is passed by reference to the declaring type for value types,
                        // and as object otherwise. A method with two parameters gives
                        // argumentTypes three entries.
                        var parameters = method.GetParameters();
                        int argumentCount = parameters.Length + 1;
                        var argumentTypes = new Type[argumentCount];

                        if (method.DeclaringType.IsValueType)
                            argumentTypes[0] = method.DeclaringType.MakeByRefType();
                        else
                            argumentTypes[0] = typeof(object);

                        for (int i = 1; i < argumentCount; i++)
                            argumentTypes[i] = parameters[i - 1].ParameterType;

                        // The dynamic method is owned by targetType and skips visibility checks,
                        // so it can call non-public members.
                        var dynamicMethod = new DynamicMethod(string.Empty, method.ReturnType, argumentTypes, targetType, true);
                        var ilgen = dynamicMethod.GetILGenerator();

                        // Arguments are pushed in order. Ldarg_0 to Ldarg_3 cover the first four,
                        // and Ldarg_S, which takes a byte index, covers index 4 and beyond.
                        ilgen.Emit(OpCodes.Ldarg_0);

                        if (argumentCount > 1)
                            ilgen.Emit(OpCodes.Ldarg_1);

                        if (argumentCount > 2)
                            ilgen.Emit(OpCodes.Ldarg_2);

                        if (argumentCount > 3)
                            ilgen.Emit(OpCodes.Ldarg_3);

                        if (argumentCount > 4)
                            for (int i = 4; i < argumentCount; i++)
                                ilgen.Emit(OpCodes.Ldarg_S, (byte)i);

                        // The field's IsFamilyOrAssembly flag, not the method, decides between
                        // callvirt and call.
                        ilgen.Emit(field.IsFamilyOrAssembly ? OpCodes.Callvirt : OpCodes.Call, method);
                        ilgen.Emit(OpCodes.Ret);

                        boundDelegate = dynamicMethod.CreateDelegate(field.FieldType);
                    }

                    // A field whose delegate type does not fit the method throws and is silently
                    // left unset.
                    field.SetValue(null, boundDelegate);
                }
                catch (Exception) { }
            }
        }

        static readonly System.ModuleHandle moduleHandle;

        public DelegateBinder()
        {
        }
    }
}
