/*
 * Negates a boolean for WPF bindings in both directions and rejects any target type other than
 * bool or nullable bool.
 */
using System;
using System.Windows.Data;

namespace SollaRo.Razl.Support.Converters
{
  [ValueConversion(typeof(bool), typeof(bool))]
  public class InverseBooleanConverter : IValueConverter
  {
    #region IValueConverter Members

    public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      if (targetType != typeof(bool) && targetType != typeof(bool?))
        throw new InvalidOperationException("The target must be a boolean");

      // The unboxing cast throws when value is null or not a bool; true gives false.
      return !(bool)value;
    }

    public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      if (targetType != typeof(bool) && targetType != typeof(bool?))
        throw new InvalidOperationException("The target must be a boolean");

      // Same negation as Convert, so a round trip returns the original value.
      return !(bool)value;
    }

    #endregion
  }
}
