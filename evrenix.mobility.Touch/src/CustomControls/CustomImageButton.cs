/*
 * Image button that carries a caption font family and size as bindable properties; it stores them
 * and never reads them. The size accepts named sizes through FontSizeConverter.
 */
using Xamarin.Forms;

namespace evrenix.mobility.Touch.CustomControls
{
    /// <summary>
    /// ImageButton carrying the font of the caption its styles give it.
    /// </summary>
    public class CustomImageButton : ImageButton
    {
        public static readonly BindableProperty TextFontFamilyProperty = BindableProperty.Create(nameof(TextFontFamily), typeof(string), typeof(CustomImageButton), null);
        /// <summary>
        /// Defaults are a null family and -1 instead of a font size.
        /// </summary>
        public static readonly BindableProperty TextFontSizeProperty = BindableProperty.Create(nameof(TextFontSize), typeof(double), typeof(CustomImageButton), -1d);

        public string TextFontFamily
        {
            get { return (string)GetValue(TextFontFamilyProperty); }
            set { SetValue(TextFontFamilyProperty, value); }
        }

        [TypeConverter(typeof(FontSizeConverter))]
        public double TextFontSize
        {
            get { return (double)GetValue(TextFontSizeProperty); }
            set { SetValue(TextFontSizeProperty, value); }
        }
    }
}
