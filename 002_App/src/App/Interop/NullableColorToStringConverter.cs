/*
 * Turns a System.Drawing.Color into the name that a shared FolderColorPalette returns for it. A
 * null or non-Color value becomes an empty string, and ConvertBack always throws.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Data;

namespace App.Interop
{
	public sealed class NullableColorToStringConverter : IValueConverter
	{
		/// <summary>
		/// This field is public, static and not readonly, so one palette serves every instance of
		/// the converter, and replacing it changes the names that all of them return.
		/// </summary>
		public static FolderColorPalette Formatter = new FolderColorPalette();

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			Color? color = value as Color?;
			if (color.HasValue)
			{
				return Formatter.GetColorName(color.Value);
			}
			return string.Empty;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
