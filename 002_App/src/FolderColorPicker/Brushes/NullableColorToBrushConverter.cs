/*
 * Converts a nullable System.Drawing.Color into a WPF SolidColorBrush with the same ARGB channels,
 * or the shared white brush when there is no color; ConvertBack throws NotSupportedException.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace FolderColorPicker.Brushes
{
  public sealed class NullableColorToBrushConverter : IValueConverter
  {
    // ReSharper disable once UnusedParameter.Global
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      var colorValue = value as System.Drawing.Color?;
      if (colorValue.HasValue)
      {
        var colorResult = colorValue.Value;
        return new SolidColorBrush(System.Windows.Media.Color.FromArgb(colorResult.A, colorResult.R, colorResult.G, colorResult.B));
      }
      // A null value or any value that is not a Color ends up here instead of throwing.
      return System.Windows.Media.Brushes.White;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      throw new NotSupportedException();
    }
  }
}
