/*
 * Copies the four channels of a System.Drawing.Color into a WPF SolidColorBrush, returning null if
 * the cast or creation throws; ConvertBack is not implemented.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace FolderColorPicker.Brushes
{
  public sealed class ColorToBrushConverter : IValueConverter
  {
    // ReSharper disable once UnusedParameter.Global
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      try
      {
        var color = (System.Drawing.Color)value;
        var brush = new SolidColorBrush(new System.Windows.Media.Color {A = color.A, R = color.R, G = color.G, B = color.B});
        // Freezing makes the brush read-only, so it can be shared across threads and WPF skips
        // change tracking for it.
        if (brush.CanFreeze) brush.Freeze();
        return brush;
      }
      catch
      {
        return null;
      }
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      throw new NotImplementedException();
    }
  }
}
