using Xamarin.Forms;

namespace evrenix.mobility.Touch.Cultures
{
    /// <summary>
    /// A FontAwesome icon as a label: Icon names the icon's style in the app resources (its glyph),
    /// or is shown as the glyph itself when no such style exists; Size is the font size.
    /// </summary>
    public class Icons : Label
    {
        public static readonly BindableProperty IconProperty = BindableProperty.Create(nameof(Icon), typeof(string), typeof(Icons), null, propertyChanged: (bindable, oldValue, newValue) => ((Icons)bindable).ApplyIcon());
        public static readonly BindableProperty SizeProperty = BindableProperty.Create(nameof(Size), typeof(double), typeof(Icons), 15d, propertyChanged: (bindable, oldValue, newValue) => ((Icons)bindable).FontSize = (double)newValue);

        public string Icon
        {
            get { return (string)GetValue(IconProperty); }
            set { SetValue(IconProperty, value); }
        }

        public double Size
        {
            get { return (double)GetValue(SizeProperty); }
            set { SetValue(SizeProperty, value); }
        }

        public Icons()
        {
            FontSize = Size;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue("FontAwesome", out object font) && font is string fontFamily)
                FontFamily = fontFamily;
        }

        private void ApplyIcon()
        {
            if (!string.IsNullOrEmpty(Icon) && Application.Current?.Resources != null
                && Application.Current.Resources.TryGetValue(Icon, out object style) && style is Style iconStyle)
            {
                Style = iconStyle;
                FontSize = Size;
            }
            else
            {
                Text = Icon;
            }
        }
    }
}
