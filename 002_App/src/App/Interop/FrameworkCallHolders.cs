using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Text;

namespace App.Interop
{
    // Each holder makes one framework call for BitmapTools, ColorRegistry or ColorData.

    static class SingletonHolder442
    {
        public static Bitmap CallVirtual(Icon icon) { return icon.ToBitmap(); }
    }

    static class SingletonHolder44
    {
        public static PixelFormat CallVirtual(Image image) { return image.PixelFormat; }
    }

    static class InstanceHolder155
    {
        public static object CallVirtual(Image image) { return image.Clone(); }
    }

    static class InstanceHolder050
    {
        public static BitmapData CallVirtual(Bitmap bitmap, Rectangle rect, ImageLockMode flags, PixelFormat format) { return bitmap.LockBits(rect, flags, format); }
    }

    static class SingletonHolder50
    {
        public static int CallVirtual(Image image) { return image.Width; }
    }

    static class InstanceHolder108
    {
        public static int CallVirtual(Image image) { return image.Height; }
    }

    static class InstanceHolder034
    {
        public static IntPtr CallVirtual(BitmapData data) { return data.Scan0; }
    }

    static class SingletonHolder012
    {
        public static PixelFormat CallVirtual(BitmapData data) { return data.PixelFormat; }
    }

    static class InstanceHolder004
    {
        public static int CallVirtual(BitmapData data) { return data.Stride; }
    }

    /// <summary>
    /// Copies out of the locked bits.
    /// </summary>
    static class SingletonHolder68
    {
        public static void Call(IntPtr source, byte[] destination, int startIndex, int length) { Marshal.Copy(source, destination, startIndex, length); }
    }

    /// <summary>
    /// Copies back into the locked bits.
    /// </summary>
    static class InstanceHolder040
    {
        public static void Call(byte[] source, int startIndex, IntPtr destination, int length) { Marshal.Copy(source, startIndex, destination, length); }
    }

    static class SingletonHolder70
    {
        public static void CallVirtual(Bitmap bitmap, BitmapData data) { bitmap.UnlockBits(data); }
    }

    static class ColorRedReader
    {
        public static byte Invoke(ref Color color) { return color.R; }
    }

    static class InstanceHolder092
    {
        public static byte Invoke(ref Color color) { return color.G; }
    }

    static class SingletonHolder682
    {
        public static byte Invoke(ref Color color) { return color.B; }
    }

    static class InstanceHolder029
    {
        public static int Call(string strA, string strB, bool ignoreCase) { return string.Compare(strA, strB, ignoreCase); }
    }

    static class SingletonHolder41
    {
        public static int Call(NameIdPair pair) { return pair.Id.GetHashCode(); }
    }

    static class InstanceHolder150
    {
        public static Encoding Invoke() { return Encoding.UTF8; }
    }

    static class SingletonHolder08
    {
        public static Exception Invoke(string message) { return new FormatException(message); }
    }

    static class InstanceHolder019
    {
        public static Color Invoke() { return Color.Empty; }
    }
}
