using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Engine.Converter
{
    /// <summary>
    /// Style of a line of an n-th value list (MultiBinding): values are the line's Key, its value,
    /// its own Style, the key of the heading line (CleNIEME), then the heading style and the value
    /// style. The line's own style wins; else the heading line (Key equal to CleNIEME) takes the
    /// heading style and the other lines the value style.
    /// </summary>
    public class ConvertProprieteNIDesc : IMultiValueConverter, IMarkupExtension<IMultiValueConverter>
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values == null)
                return null;
            if (values.Length > 2 && values[2] is Style own)
                return own;
            object key = values.Length > 0 ? values[0] : null;
            object cleNieme = values.Length > 3 ? values[3] : null;
            bool estCle = key != null && cleNieme != null && Equals(key?.ToString(), cleNieme?.ToString());
            int index = estCle ? 4 : 5;
            return values.Length > index ? values[index] as Style : null;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        public IMultiValueConverter ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider)
        {
            return ProvideValue(serviceProvider);
        }
    }
}
