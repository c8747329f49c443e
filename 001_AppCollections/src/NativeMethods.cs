/*
 * Gathers Win32 imports for reading and writing module resources and for GDI drawing, plus helpers
 * for 16-bit integer resource ids. Reading runs FindResource, then LoadResource, LockResource and
 * SizeofResource against a module from LoadLibrary or LoadLibraryEx, which FreeLibrary later
 * releases. Writing brackets UpdateResource calls between BeginUpdateResource and
 * EndUpdateResource. Drawing pairs GetDC with ReleaseDC, CreateCompatibleDC with DeleteDC, and
 * created bitmaps with DeleteObject.
 */
using System;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace App.Collections
{
	[Metadata("Doe, Jane")]
	public sealed class NativeMethods
	{
		/// <summary>
		/// Invoked once per name, synchronously inside EnumResourceNames; returning false ends the
		/// enumeration early.
		/// </summary>
		public delegate bool EnumResourceNameCallback(nint hModule, nint pType, nint pName, nint param);
		/// <summary>
		/// Invoked once per type inside EnumResourceTypes; returning zero stops the enumeration.
		/// </summary>
		public delegate int EnumResourceTypeCallback(nint hModule, nint lpszType, nint lParam);
		/// <summary>
		/// RtlMoveMemory copies length bytes and tolerates overlapping ranges; this import and
		/// RtlMoveMemory below differ only in their pointer types.
		/// </summary>
		[DllImport("KERNEL32.DLL", EntryPoint = "RtlMoveMemory")]
		public unsafe static extern void CopyMemory(void* destination, void* source, int length);

		[DllImport("kernel32.dll", SetLastError = true)]
		public static extern nint BeginUpdateResource(string fileName, bool deleteExistingResources);

		[DllImport("kernel32.dll", SetLastError = true)]
		public static extern bool EndUpdateResource(nint updateHandle, bool discard);

		/// <summary>
		/// The UpdateResource overloads declare no CharSet except the one below, which says Ansi
		/// explicitly, so all of them marshal as Ansi. They differ only in how the resource name is
		/// passed.
		/// </summary>
		[DllImport("kernel32.dll", SetLastError = true)]
		public static extern bool UpdateResource(nint updateHandle, uint type, ref string name, ushort language, byte[] data, uint size);

		[DllImport("kernel32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
		public static extern bool UpdateResource(nint updateHandle, uint type, nint name, ushort language, byte[] data, uint size);

		[DllImport("kernel32.dll", SetLastError = true)]
		public static extern bool UpdateResource(nint updateHandle, uint type, byte[] name, ushort language, byte[] data, uint size);

		/// <summary>
		/// An integer name is passed as is, which the API reads as a numeric id when it fits in 16
		/// bits.
		/// </summary>
		[DllImport("kernel32.dll", SetLastError = true)]
		public static extern bool UpdateResource(nint updateHandle, uint type, uint name, ushort language, byte[] data, uint size);

		[DllImport("kernel32.dll", EntryPoint = "RtlMoveMemory")]
		public unsafe static extern void RtlMoveMemory(MemoryBlock* destination, byte* source, int length);

		[DllImport("kernel32.dll", CharSet = CharSet.Auto)]
		public static extern int SizeofResource(nint module, nint resourceInfo);

		[DllImport("kernel32.dll", CharSet = CharSet.Auto)]
		public static extern int FreeLibrary(nint module);

		/// <summary>
		/// Takes a handle from LoadResource and returns a pointer to the resource bytes, whose
		/// count SizeofResource gives. That memory belongs to the loaded module and is not freed on
		/// its own.
		/// </summary>
		[DllImport("kernel32.dll", CharSet = CharSet.Auto)]
		public static extern nint LockResource(nint resourceData);

		[DllImport("kernel32.dll", CharSet = CharSet.Auto)]
		public static extern nint LoadResource(nint module, nint resourceInfo);

		[DllImport("Kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
		public static extern bool EnumResourceNames(nint module, nint type, EnumResourceNameCallback callback, nint param);

		[DllImport("kernel32.dll", SetLastError = true)]
		public static extern bool EnumResourceTypes(nint module, EnumResourceTypeCallback callback, nint param);

		/// <summary>
		/// These overloads accept the name or type as a string, an integer id or a raw pointer;
		/// CharSet.Auto picks the Unicode entry point on Windows.
		/// </summary>
		[DllImport("kernel32.dll", CharSet = CharSet.Auto)]
		public static extern nint FindResource(nint module, string name, nint type);

		[DllImport("kernel32.dll", CharSet = CharSet.Auto)]
		public static extern nint FindResource(nint module, int name, nint type);

		[DllImport("kernel32.dll", CharSet = CharSet.Auto)]
		public static extern nint FindResource(nint module, nint name, nint type);

		[DllImport("kernel32.dll", CharSet = CharSet.Auto)]
		public static extern nint FindResource(nint module, nint name, string type);

		/// <summary>
		/// Without a CharSet the file name marshals as Ansi, unlike LoadLibraryEx below.
		/// </summary>
		[DllImport("kernel32.dll")]
		public static extern nint LoadLibrary(string fileName);

		[DllImport("kernel32.dll", CharSet = CharSet.Auto)]
		public static extern nint LoadLibraryEx(string fileName, nint file, ResourceType flags);

		[DllImport("gdi32.dll")]
		public static extern bool MaskBlt(nint hdcDest, int xDest, int yDest, int width, int height, nint hdcSrc, int xSrc, int ySrc, nint maskBitmap, int xMask, int yMask, uint rop);

		[DllImport("gdi32.dll")]
		public static extern int SetBkColor(nint hdc, uint color);

		[DllImport("gdi32.dll", CharSet = CharSet.Auto)]
		public static extern bool BitBlt(nint hdcDest, int xDest, int yDest, int width, int height, nint hdcSrc, int xSrc, int ySrc, ColorCode rop);

		[DllImport("gdi32.dll", CharSet = CharSet.Auto)]
		public static extern nint CreateCompatibleDC(nint hdc);

		/// <summary>
		/// On success bits points at pixel memory owned by the returned bitmap, valid until
		/// DeleteObject frees it.
		/// </summary>
		[DllImport("gdi32.dll", CharSet = CharSet.Auto)]
		public static extern nint CreateDIBSection(nint hdc, [In] ref PackedRecord bitmapInfo, uint usage, out nint bits, nint section, uint offset);

		[DllImport("gdi32.dll", CharSet = CharSet.Auto)]
		public static extern nint DeleteDC(nint hdc);

		[DllImport("gdi32.dll", CharSet = CharSet.Auto)]
		public static extern bool DeleteObject(nint handle);

		[DllImport("gdi32.dll", CharSet = CharSet.Auto)]
		public static extern nint SelectObject(nint hdc, nint handle);

		[DllImport("gdi32.dll")]
		public static extern nint CreateCompatibleBitmap(nint hdc, int width, int height);

		/// <summary>
		/// GetIconInfo creates mask and color bitmaps that the caller must release with
		/// DeleteObject.
		/// </summary>
		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern bool GetIconInfo(nint icon, out FileHeader iconInfo);

		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern nint GetDC(nint hwnd);

		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern int ReleaseDC(nint hwnd, nint hdc);

		/// <summary>
		/// True when IntResourceChecker's result, converted to uint, is at most 65535. For example
		/// 14 gives true and 70000 gives false; a negative result converts to a value above 65535
		/// and gives false.
		/// </summary>
		public static bool IsIntResource(nint value)
		{
			if ((uint)IntResourceChecker.Invoke(value) > 65535u)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// The count starts at zero and is discarded; only Dispatcher's boolean result is returned.
		/// </summary>
		public static bool IsIntResource(string value)
		{
			int number = default;

			return Dispatcher.Invoke(value, ref number);
		}

		/// <summary>
		/// Keeps the low 16 bits: 0x12345678 gives 0x5678, and -1 gives 65535, because the mask
		/// also clears the sign bit.
		/// </summary>
		public static int LowWord(int value)
		{
			return 65535 & value;
		}
	}
}
