using Xamarin.Forms;

namespace evrenix.mobility.Touch.CustomControls
{
    /// <summary>
    /// Picker that can take the look of a search bar (UseSearchBarStyle) and shows DefaultValue
    /// while nothing is selected.
    /// </summary>
    public class CustomPicker : Picker
    {
        public static readonly BindableProperty UseSearchBarStyleProperty = BindableProperty.Create(nameof(UseSearchBarStyle), typeof(bool), typeof(CustomPicker), false);
        public static readonly BindableProperty DefaultValueProperty = BindableProperty.Create(nameof(DefaultValue), typeof(string), typeof(CustomPicker), null);

        public bool UseSearchBarStyle
        {
            get { return (bool)GetValue(UseSearchBarStyleProperty); }
            set { SetValue(UseSearchBarStyleProperty, value); }
        }

        public string DefaultValue
        {
            get { return (string)GetValue(DefaultValueProperty); }
            set { SetValue(DefaultValueProperty, value); }
        }
    }
}
