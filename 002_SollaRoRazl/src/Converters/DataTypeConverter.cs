/*
 * One-way binding converter that returns the bound value's runtime Type. For null it returns
 * Binding.DoNothing, so the target keeps its current value; converting back always throws.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace SollaRo.Razl.Converters
{
    /// <summary>
    /// Converts an object to its Type
    /// </summary>
    public class DataTypeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value?.GetType() ?? Binding.DoNothing;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
