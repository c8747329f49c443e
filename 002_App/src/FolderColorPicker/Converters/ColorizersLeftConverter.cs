/*
 * Formats a boxed int count as text, e.g. 1 gives "1 Folder Left" while 0 or 3 give "0 Folders
 * Left" or "3 Folders Left", and null gives an empty string.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace FolderColorPicker.Converters
{
  public sealed class ColorizersLeftConverter : IValueConverter
  {
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      if (value == null) return String.Empty;
      // A non-null value that is not an int throws InvalidCastException here.
      var count = (int) value;
      return count == 1 ? $"{count} Folder Left" : $"{count} Folders Left";
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      return System.Windows.DependencyProperty.UnsetValue;
    }
  }
}
