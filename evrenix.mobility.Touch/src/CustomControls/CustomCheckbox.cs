/*
 * Check box whose ReadOnly property drives IsEnabled through the property-change hook; it also
 * stores an arbitrary CommandParameter object for whoever handles it.
 */
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace evrenix.mobility.Touch.CustomControls
{
    /// <summary>
    /// Check box that a ReadOnly binding locks, carrying the item it stands for in CommandParameter.
    /// </summary>
    public class CustomCheckbox : CheckBox
    {
        public static readonly BindableProperty ReadOnlyProperty = BindableProperty.Create("ReadOnly", typeof(bool), typeof(CustomCheckbox), false, BindingMode.OneWay);
        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create("CommandParameter", typeof(object), typeof(CustomCheckbox), null, BindingMode.OneWay);

        public bool ReadOnly
        {
            get { return (bool)GetValue(ReadOnlyProperty); }
            set { SetValue(ReadOnlyProperty, value); }
        }

        public object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            // Each ReadOnly change overwrites IsEnabled, so an IsEnabled value set directly lasts
            // only until ReadOnly changes again.
            if (propertyName == ReadOnlyProperty.PropertyName)
                IsEnabled = !ReadOnly;
        }
    }
}
