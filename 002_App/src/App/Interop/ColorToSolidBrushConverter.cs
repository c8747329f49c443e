/*
 * Converts a System.Drawing.Color into a frozen WPF SolidColorBrush with the same ARGB bytes. A
 * value that is not a Color gives null rather than an exception, and ConvertBack always throws.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;
using Color = System.Drawing.Color;

namespace App.Interop
{
	public sealed class ColorToSolidBrushConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			try
			{
				// Unboxing throws on a null or non-Color value, and the catch below turns that
				// into a null result.
				Color color = (Color)value;
				SolidColorBrush solidColorBrush = new SolidColorBrush(
					new System.Windows.Media.Color
					{
						A = color.A,
						R = color.R,
						G = color.G,
						B = color.B
					});
				if (solidColorBrush.CanFreeze)
				{
					// Freezing makes the brush immutable, so it can be shared and used from other
					// threads.
					solidColorBrush.Freeze();
				}
				return solidColorBrush;
			}
			catch
			{
				return null;
			}
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
