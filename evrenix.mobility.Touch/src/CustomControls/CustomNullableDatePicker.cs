/*
 * Date picker with a nullable date over DatePicker.Date: OnPropertyChanged keeps NullableDate and
 * Date in step, and an empty date is shown by setting Format to a single space instead of changing
 * Date. The real date pattern is taken once, at construction, from the short date pattern of
 * EvrenixUtils.CurrentCulture. ReadOnly disables the picker and greys its text.
 */
using System;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace evrenix.mobility.Touch.CustomControls
{
    /// <summary>
    /// DatePicker that can hold no date: NullableDate null shows an empty field. A date chosen or
    /// cleared by the user (AssignDate, from the renderer's dialog) sets IsModificated.
    /// </summary>
    public class CustomNullableDatePicker : DatePicker
    {
        public static readonly BindableProperty NullableDateProperty = BindableProperty.Create("NullableDate", typeof(DateTime?), typeof(CustomNullableDatePicker), default(DateTime?), BindingMode.TwoWay);
        public static readonly BindableProperty ReadOnlyProperty = BindableProperty.Create("ReadOnly", typeof(bool), typeof(CustomNullableDatePicker), false, BindingMode.OneWay);
        public static readonly BindableProperty IsModificatedProperty = BindableProperty.Create("IsModificated", typeof(bool), typeof(CustomNullableDatePicker), false, BindingMode.TwoWay);

        private string _format;
        /// <summary>
        /// Set while OnPropertyChanged writes Date, NullableDate or Format, whose own change
        /// notifications would otherwise run the sync back the other way.
        /// </summary>
        private bool _updating;

        public DateTime? NullableDate
        {
            get { return (DateTime?)GetValue(NullableDateProperty); }
            set { SetValue(NullableDateProperty, value); }
        }

        public bool ReadOnly
        {
            get { return (bool)GetValue(ReadOnlyProperty); }
            set { SetValue(ReadOnlyProperty, value); }
        }

        public bool IsModificated
        {
            get { return (bool)GetValue(IsModificatedProperty); }
            set { SetValue(IsModificatedProperty, value); }
        }

        public bool IsNull => NullableDate == null;

        public CustomNullableDatePicker()
        {
            _format = tools.EvrenixUtils.CurrentCulture.DateTimeFormat.ShortDatePattern;
            // The field starts blank because NullableDate starts null.
            Format = " ";
        }

        /// <summary>
        /// Sets the date the user chose (null clears it) and marks the field as modified.
        /// </summary>
        public void AssignDate(DateTime? date)
        {
            NullableDate = date;
            IsModificated = true;
        }

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            if (_updating)
                return;

            _updating = true;
            try
            {
                if (propertyName == NullableDateProperty.PropertyName)
                {
                    if (NullableDate.HasValue)
                    {
                        Date = NullableDate.Value;
                        Format = _format;
                    }
                    else
                    {
                        // Date keeps its last value; only the blank format hides it, and IsNull
                        // reports the empty state.
                        Format = " ";
                    }
                }
                else if (propertyName == DateProperty.PropertyName)
                {
                    // A Date change from the picker fills NullableDate and restores the date
                    // pattern, so picking a date on an empty field shows it.
                    NullableDate = Date;
                    Format = _format;
                }
                else if (propertyName == ReadOnlyProperty.PropertyName)
                {
                    IsEnabled = !ReadOnly;
                    // Light grey marks the locked state; unlocking sets black, not the earlier
                    // text colour.
                    TextColor = ReadOnly ? Color.LightGray : Color.Black;
                }
            }
            finally
            {
                _updating = false;
            }
        }
    }
}
