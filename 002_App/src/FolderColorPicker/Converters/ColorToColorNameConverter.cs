/*
 * Turns a System.Drawing.Color into a display name through a shared FolderColorPalette, giving an
 * empty string for null or non-Color input; ConvertBack is not implemented.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Data;
using App.Interop;
using FolderColorPicker.Brushes;

namespace FolderColorPicker.Converters
{
  public sealed class ColorToColorNameConverter : IValueConverter
  {
    /// <summary>
    /// Static and public, so every instance of the converter uses the same palette, and any code
    /// can replace it.
    /// </summary>
    public static FolderColorPalette ColorNamer = new FolderColorPalette();

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      var color = value as Color?;
      if (!color.HasValue) return String.Empty;
      return ColorNamer.GetColorName(color.Value);
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      throw new NotImplementedException();
    }
  }
}
