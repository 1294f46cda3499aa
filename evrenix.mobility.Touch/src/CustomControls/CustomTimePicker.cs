/*
 * Extends TimePicker with ReadOnly, CanEdit and LinkedDate properties and applies them in
 * OnPropertyChanged. ReadOnly disables the picker and greys its text. CanEdit false or an empty
 * LinkedDate hides the picker through Opacity and disables it. The display format is set once in
 * the constructor from the current culture.
 */
using System;
using System.Runtime.CompilerServices;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace evrenix.mobility.Touch.CustomControls
{
    public class CustomTimePicker : TimePicker
    {
        public static readonly BindableProperty LinkedDateProperty = BindableProperty.Create("LinkedDate", typeof(DateTime?), typeof(CustomTimePicker), default(DateTime?), BindingMode.OneWay);
        public static readonly BindableProperty CanEditProperty = BindableProperty.Create("CanEdit", typeof(bool), typeof(CustomTimePicker), true, BindingMode.OneWay);
        public static readonly BindableProperty ReadOnlyProperty =  BindableProperty.Create("ReadOnly",  typeof(bool), typeof(CustomNullableDatePicker), false, BindingMode.OneWay);

        public DateTime? LinkedDate
        {
            get { return (DateTime?)GetValue(LinkedDateProperty); }
            set { SetValue(LinkedDateProperty, value); }
        }

        public bool CanEdit
        {
            get { return (bool)GetValue(CanEditProperty); }
            set { SetValue(CanEditProperty, value); }
        }

        public bool ReadOnly
        {
            get { return (bool)GetValue(ReadOnlyProperty); }
            set { SetValue(ReadOnlyProperty, value); }
        }

        public CustomTimePicker()
        {
            // Display follows the short time pattern of EvrenixUtils.CurrentCulture.
            Format = tools.EvrenixUtils.CurrentCulture.DateTimeFormat.ShortTimePattern;
        }

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            // A ReadOnly change sets IsEnabled from ReadOnly alone; CanEdit and LinkedDate are
            // combined in only when one of them changes.
            if (propertyName == ReadOnlyProperty.PropertyName)
            {
                IsEnabled = !ReadOnly;
                TextColor = ReadOnly ? Color.LightGray : Color.Black;
            }

            if (propertyName.Equals(LinkedDateProperty.PropertyName) || propertyName.Equals(CanEditProperty.PropertyName))
            {
                // Opacity 0 hides the picker but leaves its layout space.
                Opacity = CanEdit && !IsDateNull(LinkedDate) ? 1 : 0;
                IsEnabled = !ReadOnly && CanEdit && !IsDateNull(LinkedDate);
            }
        }

        /// <summary>
        /// Null and any value at or before the first moment of 1900 count as empty; one minute
        /// later does not.
        /// </summary>
        private bool IsDateNull(DateTime? date = null)
        {
            return (date == null || date <= new DateTime(1900, 1, 1));
        }
    }
}
