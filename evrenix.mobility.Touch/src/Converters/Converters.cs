using System;
using System.Collections;
using System.Globalization;
using core;
using tools;
using Xamarin.Forms;

namespace evrenix.mobility.Touch.Converters
{
    /// <summary>
    /// The text with its first letter in capital.
    /// </summary>
    public class UpperFirstCharConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value?.ToString().UpperFirstChar();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }

    /// <summary>
    /// The text in capitals.
    /// </summary>
    public class ToUpperConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value?.ToString().ToUpper(EvrenixUtils.CurrentCulture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }

    /// <summary>
    /// The opposite of a boolean, both ways.
    /// </summary>
    public class NegateBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(value is bool b && b);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(value is bool b && b);
        }
    }

    /// <summary>
    /// True when the value is null.
    /// </summary>
    public class NullToBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value == null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// True when the item is missing or has no identifier.
    /// </summary>
    public class ModelItemEmptyToBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(value is ModelItem item) || string.IsNullOrEmpty(item.Id);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// True when the text is the placeholder given as parameter (a text, or a binding whose source
    /// and converter give it): nothing has been chosen yet.
    /// </summary>
    public class StringEqualToPlaceholderBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            object placeholder = parameter;
            if (parameter is Binding binding)
            {
                placeholder = binding.Source;
                if (binding.Converter != null)
                    placeholder = binding.Converter.Convert(placeholder, typeof(string), binding.ConverterParameter, culture);
            }
            string text = value?.ToString();
            return string.IsNullOrEmpty(text) || string.Equals(text, placeholder?.ToString(), StringComparison.CurrentCultureIgnoreCase);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// True when the text holds something (used to hide empty lines).
    /// </summary>
    public class StringEmptyBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !string.IsNullOrWhiteSpace(value?.ToString());
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    public class StringIsNullOrEmptyConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return string.IsNullOrEmpty(value?.ToString());
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    public class StringIsNotNullOrEmptyConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !string.IsNullOrEmpty(value?.ToString());
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// True when the date is set (neither null nor DateTime.MinValue).
    /// </summary>
    public class DateMinValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is DateTime date && date != DateTime.MinValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// The application style whose key is the text (a FontAwesome icon name such as "fa-refresh").
    /// </summary>
    public class TextToStyleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string key = value as string;
            if (!string.IsNullOrEmpty(key) && Application.Current != null && Application.Current.Resources.TryGetValue(key, out object style))
                return style as Style;
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// The colour a text names ("#RRGGBB", "Red" …); the default colour when it names none.
    /// </summary>
    public class TextToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is Color color)
                return color;
            string text = value as string;
            if (string.IsNullOrWhiteSpace(text))
                return Color.Default;
            try
            {
                return (Color)new ColorTypeConverter().ConvertFromInvariantString(text.Trim());
            }
            catch (InvalidOperationException)
            {
                return Color.Default;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// True when the collection holds at least one item.
    /// </summary>
    public class CollectionEmptyConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is ICollection collection)
                return collection.Count > 0;
            if (value is IEnumerable enumerable)
                return enumerable.GetEnumerator().MoveNext();
            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// A date as text in the app's culture: parameter "DATE" gives the date, "TIME" the hour,
    /// otherwise date and hour. No date gives an empty text.
    /// </summary>
    public class DateTimeToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is DateTime date) || date == DateTime.MinValue)
                return string.Empty;
            switch (parameter as string)
            {
                case "DATE":
                    return date.ToString("d", EvrenixUtils.CurrentCulture);
                case "TIME":
                    return date.ToString("t", EvrenixUtils.CurrentCulture);
                default:
                    return date.ToString("g", EvrenixUtils.CurrentCulture);
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// A duration (TimeSpan, or a number of hours) as "hh:mm".
    /// </summary>
    public class DurationToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            TimeSpan duration;
            if (value is TimeSpan span)
                duration = span;
            else if (value is decimal || value is double || value is float || value is int)
                duration = TimeSpan.FromHours(System.Convert.ToDouble(value));
            else
                return string.Empty;
            string sign = duration < TimeSpan.Zero ? "-" : string.Empty;
            duration = duration.Duration();
            return $"{sign}{(int)duration.TotalHours:00}:{duration.Minutes:00}";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// A number shown as "N° x"; nothing when there is none.
    /// </summary>
    public class NumeroConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string text = value?.ToString();
            return string.IsNullOrEmpty(text) ? string.Empty : "N° " + text;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// True when the number is above zero.
    /// </summary>
    public class GreaterThanZeroToBoolean : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return false;
            try
            {
                return System.Convert.ToDecimal(value, CultureInfo.InvariantCulture) > 0;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// The colour a text gives ("#RRGGBB"); the colour given as parameter (transparent if none)
    /// when the text is empty or no colour.
    /// </summary>
    public class ColorEmptyConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Color fallback = parameter is Color c ? c : Color.Transparent;
            if (value is Color color)
                return color == Color.Default ? fallback : color;
            string text = value as string;
            if (string.IsNullOrWhiteSpace(text))
                return fallback;
            try
            {
                return (Color)new ColorTypeConverter().ConvertFromInvariantString(text.Trim());
            }
            catch (InvalidOperationException)
            {
                return fallback;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// A decimal as text in the app's culture, without trailing zeros; back, the text read as a
    /// decimal (0 when unreadable).
    /// </summary>
    public class DecimalToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return string.Empty;
            return System.Convert.ToDecimal(value, CultureInfo.InvariantCulture).ToString("0.############", EvrenixUtils.CurrentCulture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string text = value?.ToString()?.Replace(" ", string.Empty);
            if (decimal.TryParse(text, NumberStyles.Any, EvrenixUtils.CurrentCulture, out decimal result)
                || decimal.TryParse(text, NumberStyles.Any, CultureInfo.InvariantCulture, out result))
                return result;
            return 0m;
        }
    }
}
