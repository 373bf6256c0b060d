namespace ALROLIO.UI.Converters
{
  using System;
  using System.Globalization;
  using System.Windows.Data;
  using System.Windows.Media;

  /// <summary>
  /// Value to Brush Converter
  /// </summary>
  public class SynchronizedToBrushConverter : IValueConverter
  {
    /// <summary>
    /// Converts a value.
    /// </summary>
    /// <param name="value">The value produced by the binding source.</param>
    /// <param name="targetType">The type of the binding target property.</param>
    /// <param name="parameter">The converter parameter to use.</param>
    /// <param name="culture">The culture to use in the converter.</param>
    /// <returns>
    /// A converted value. If the method returns null, the valid null value is used.
    /// </returns>
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      // Only false turns an item red; null and true both give black, so items with no known status
      // look synchronised.
      object result = null;

      if (value == null)
      {
        result = Brushes.Black;
      }
      else if ((bool)value == false)
      {
        result = Brushes.Red;
      }
      else
      {
        result = Brushes.Black;
      }

      return result;
    }

    /// <summary>
    /// Converts a value.
    /// </summary>
    /// <param name="value">The value that is produced by the binding target.</param>
    /// <param name="targetType">The type to convert to.</param>
    /// <param name="parameter">The converter parameter to use.</param>
    /// <param name="culture">The culture to use in the converter.</param>
    /// <returns>
    /// A converted value. If the method returns null, the valid null value is used.
    /// </returns>
    /// <exception cref="System.NotSupportedException">Always; converting back is not supported.</exception>
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      // The colour is display-only, so no conversion back is needed.
      throw new NotSupportedException();
    }
  }
}
