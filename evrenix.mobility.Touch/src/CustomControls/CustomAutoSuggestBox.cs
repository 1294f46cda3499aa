/*
 * Autocomplete box with extra bindable settings: creation mode, length limit, text prediction,
 * font size and font family. The class only stores these values and reads none of them itself.
 */
using dotMorten.Xamarin.Forms;
using Xamarin.Forms;

namespace evrenix.mobility.Touch.CustomControls
{
    /// <summary>
    /// AutoSuggestBox with a font, a length limit and a creation mode (multi-line free text), which
    /// its renderer applies to the native field.
    /// </summary>
    public class CustomAutoSuggestBox : AutoSuggestBox
    {
        /// <summary>
        /// Defaults are creation mode off, MaxLength 0, prediction on, font size 14 and an empty
        /// font family name.
        /// </summary>
        public static readonly BindableProperty IsInCreationModeProperty = BindableProperty.Create(nameof(IsInCreationMode), typeof(bool), typeof(CustomAutoSuggestBox), false);
        public static readonly BindableProperty MaxLengthProperty = BindableProperty.Create(nameof(MaxLength), typeof(int), typeof(CustomAutoSuggestBox), 0);
        public static readonly BindableProperty IsTextPredictionEnabledProperty = BindableProperty.Create(nameof(IsTextPredictionEnabled), typeof(bool), typeof(CustomAutoSuggestBox), true);
        public static readonly BindableProperty FontSizeProperty = BindableProperty.Create(nameof(FontSize), typeof(double), typeof(CustomAutoSuggestBox), 14d);
        public static readonly BindableProperty FontFamilyProperty = BindableProperty.Create(nameof(FontFamily), typeof(string), typeof(CustomAutoSuggestBox), string.Empty);

        public bool IsInCreationMode
        {
            get { return (bool)GetValue(IsInCreationModeProperty); }
            set { SetValue(IsInCreationModeProperty, value); }
        }

        /// <summary>
        /// MaxLength is a plain int with no check here, so negative values are stored as given.
        /// </summary>
        public int MaxLength
        {
            get { return (int)GetValue(MaxLengthProperty); }
            set { SetValue(MaxLengthProperty, value); }
        }

        public bool IsTextPredictionEnabled
        {
            get { return (bool)GetValue(IsTextPredictionEnabledProperty); }
            set { SetValue(IsTextPredictionEnabledProperty, value); }
        }

        /// <summary>
        /// FontSizeConverter lets XAML give the size as a number or as a named size such as Small
        /// or Large.
        /// </summary>
        [TypeConverter(typeof(FontSizeConverter))]
        public double FontSize
        {
            get { return (double)GetValue(FontSizeProperty); }
            set { SetValue(FontSizeProperty, value); }
        }

        public string FontFamily
        {
            get { return (string)GetValue(FontFamilyProperty); }
            set { SetValue(FontFamilyProperty, value); }
        }
    }
}
