/*
 * Two one-way multi-binding converters over flags: AllTrueMultiConverter needs every value to be
 * true and AtLeastOneTrueMultiConverter needs one; any value that is not a bool counts as false,
 * and a null array gives false.
 */
using System;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;

namespace evrenix.mobility.Touch.Converters.MultiValues_Converters
{
    /// <summary>
    /// True when every value is true.
    /// </summary>
    public class AllTrueMultiConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // An empty array gives true here, since All holds when there is nothing to test.
            return values != null && values.All(v => v is bool b && b);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// True when one value at least is true.
    /// </summary>
    public class AtLeastOneTrueMultiConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // An empty array gives false, as Any finds nothing.
            return values != null && values.Any(v => v is bool b && b);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
