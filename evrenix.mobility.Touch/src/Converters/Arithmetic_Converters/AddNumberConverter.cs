/*
 * Binding converter that adds the parameter to the bound number: both are read as decimals in the
 * invariant culture, with null counting as zero, and the sum is returned as int, double, a
 * current-culture string, or a decimal for any other target.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace evrenix.mobility.Touch.Converters.Arithmetic_Converters
{
    /// <summary>
    /// The number plus the number given as parameter.
    /// </summary>
    public class AddNumberConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            decimal number = value == null ? 0 : System.Convert.ToDecimal(value, CultureInfo.InvariantCulture);
            decimal added = parameter == null ? 0 : System.Convert.ToDecimal(parameter, CultureInfo.InvariantCulture);
            decimal sum = number + added;
            // The int cast drops the fraction: value 2.2 with parameter "0.5" gives 2.7, returned
            // as 2.
            if (targetType == typeof(int))
                return (int)sum;
            if (targetType == typeof(double))
                return (double)sum;
            if (targetType == typeof(string))
                return sum.ToString(CultureInfo.CurrentCulture);
            return sum;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
