/*
 * Maps a System.Drawing.Color to a new, unfrozen SolidColorBrush with the same ARGB bytes. A null
 * or non-Color value gives a SolidColorBrush left at its default color rather than null, and
 * ConvertBack always throws.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;
using Color = System.Drawing.Color;

namespace App.Interop
{
	public sealed class NullableColorToBrushConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// The as-cast yields null for null or other types instead of throwing.
			Color? color = value as Color?;
			if (color.HasValue)
			{
				Color color2 = color.Value;
				return new SolidColorBrush(System.Windows.Media.Color.FromArgb(color2.A, color2.R, color2.G, color2.B));
			}
			return new SolidColorBrush();
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
