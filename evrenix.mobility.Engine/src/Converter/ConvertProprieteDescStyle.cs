using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Engine.Converter
{
    /// <summary>
    /// Gives the style of one part of a property line (ConverterParameter: Grid, Libelle, Valeur,
    /// Frame), taken from the application's resources: the label takes "formLegend", the value
    /// "formResponse"; a part with no such style keeps its own look (null). Used as a markup
    /// extension in the property templates.
    /// </summary>
    public class ConvertProprieteDescStyle : IValueConverter, IMarkupExtension<IValueConverter>
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string key;
            switch (parameter as string)
            {
                case "Libelle":
                    key = "formLegend";
                    break;
                case "Valeur":
                    key = "formResponse";
                    break;
                default:
                    return null;
            }
            object style = null;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out style))
                return style as Style;
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        public IValueConverter ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider)
        {
            return ProvideValue(serviceProvider);
        }
    }
}
