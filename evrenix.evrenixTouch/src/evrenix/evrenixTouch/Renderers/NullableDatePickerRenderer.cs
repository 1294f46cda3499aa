/*
 * Android renderer for CustomNullableDatePicker that shows the date in a read-only EditText. It
 * opens an Android DatePickerDialog on click, and on API 28 and above also on focus. Three flags
 * keep the dialog from being opened twice and stop focus changes from reopening it. The dialog's
 * validate button writes back through AssignDate, and its clear button calls AssignDate with null.
 * Property changes to the date or format rewrite the text using EvrenixUtils.CurrentCulture.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using evrenix.evrenixTouch.Renderers;
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.CustomControls;
using core;
using tools;
using System.ComponentModel;
using Xamarin.Forms.Platform.Android;

[assembly: Xamarin.Forms.ExportRenderer(typeof(CustomNullableDatePicker), typeof(NullableDatePickerRenderer))]
namespace evrenix.evrenixTouch.Renderers
{
    public class NullableDatePickerRenderer : ViewRenderer<CustomNullableDatePicker, EditText>
    {
        /// <summary>
        /// True while the dialog is open; clicks and focus changes do not open another dialog while
        /// it is set.
        /// </summary>
        bool _pickerIsShown;
        /// <summary>
        /// Set when a focus change opened the dialog, so that the next focus change resets the
        /// flags instead of opening another dialog.
        /// </summary>
        bool _pickerIsFocused;
        /// <summary>
        /// While true, focus changes never open the dialog. The click handler and the dialog
        /// callbacks set it back to false.
        /// </summary>
        bool _lockedOpener;
        Android.App.DatePickerDialog _dialog;

        public NullableDatePickerRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<CustomNullableDatePicker> e)
        {
            base.OnElementChanged(e);

            SetNativeControl(new EditText(Xamarin.Forms.Forms.Context));

            if (Control == null || e.NewElement == null)
                return;

            Control.Click += OnPickerClick;

            // This first text uses the thread's current culture, while SetDate later uses
            // EvrenixUtils.CurrentCulture.
            Control.Text = Element.Date.ToString(Element.Format);
            // With no key listener, the keyboard cannot edit the text, so only the dialog changes
            // the date.
            Control.KeyListener = null;

            if ((int)Android.OS.Build.VERSION.SdkInt > 27)
            {
                Control.FocusChange += OnPickerFocusChange;
            }

            Control.Enabled = Element.IsEnabled;
            Control.TextSize = (float)Element.FontSize;
            Control.SetHintTextColor(new Android.Graphics.Color(ContextCompat.GetColor(Context, Resource.Color.placeHolder)));
            Control.SetTextColor(Element.TextColor.ToAndroid());
        }

        protected override void OnVisibilityChanged(View changedView, [GeneratedEnum] ViewStates visibility)
        {
            base.OnVisibilityChanged(changedView, visibility);
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (e.PropertyName == Xamarin.Forms.DatePicker.DateProperty.PropertyName ||
                     e.PropertyName == "NullableDate" ||
                     e.PropertyName == Xamarin.Forms.DatePicker.FormatProperty.PropertyName)
            {
                SetDate(Element.Date);
            }

            if (e.PropertyName == "TextColor")
            {
                Control.SetTextColor(Element.TextColor.ToAndroid());
            }
        }

        void OnPickerFocusChange(object sender, Android.Views.View.FocusChangeEventArgs e)
        {
            // Focus change fires on both gain and loss. The first event opens the dialog and sets
            // _pickerIsFocused. The next event finds it set and clears both flags, so the third
            // event can open the dialog again.
            if (!_pickerIsShown && !Element.IsFocused && !_pickerIsFocused && !_lockedOpener)
            {
                ShowDatePicker();
                _pickerIsFocused = true;
            }
            else
            {
                if (_pickerIsFocused)
                {
                    _pickerIsShown = false;
                    _pickerIsFocused = false;
                }
            }
        }

        protected override void Dispose(bool disposing)
        {

            // Handlers are detached and the dialog is closed before base.Dispose, while Control
            // and the dialog can still be used.
            if (Control != null)
            {
                Control.Click -= OnPickerClick;
                if ((int)Android.OS.Build.VERSION.SdkInt > 27)
                {
                    Control.FocusChange -= OnPickerFocusChange;

                }
                if (_dialog != null)
                {
                    _dialog.Hide();
                    _pickerIsShown = false;
                    _dialog.Dispose();
                    _dialog = null;
                }
            }

            base.Dispose(disposing);
        }

        void OnPickerClick(object sender, EventArgs e)
        {
            if (!_pickerIsShown)
            {
                _lockedOpener = false;
                ShowDatePicker();
            }
        }

        private void SetDate(DateTime date)
        {
            this.Control.Text = date.ToString(this.Element.Format, EvrenixUtils.CurrentCulture);
            this.Element.Date = date;
            this._pickerIsShown = false;
        }

        private void ShowDatePicker()
        {
            // When the date is null, the dialog starts on today, and today is also written to the
            // element.
            if (Element.IsNull)
                Element.Date = DateTime.Today;

            // DateTime months run from 1 to 12 while the Android dialog counts from 0, so month 3
            // is passed as 2.
            CreateDatePickerDialog(Element.Date.Year, Element.Date.Month - 1, Element.Date.Day);
            _dialog.Show();
            _pickerIsShown = true;
        }

        private void CreateDatePickerDialog(int year, int month, int day)
        {
            // Captured so that the callback writes to the element the dialog was created for.
            var view = Element;

            _dialog = new Android.App.DatePickerDialog(Context, (o, e) =>
            {
                view.Date = e.Date;

                ((Xamarin.Forms.IElementController)view).SetValueFromRenderer(Xamarin.Forms.VisualElement.IsFocusedProperty, false);
                // After a date is set, focus is cleared on both the native and the Forms side, and
                // _dialog is dropped so the next open builds a new dialog.
                Control.ClearFocus();
                Element.Unfocus();
                this._pickerIsShown = false;
                _lockedOpener = false;
                _dialog = null;
                return;
            }, year, month, day);

            _dialog.CancelEvent += (o, a) => { _pickerIsShown = false; return; };
            // The positive button shows the chosen date through SetDate and also calls AssignDate
            // with it. Button 2 calls AssignDate with null to clear the date.
            _dialog.SetButton(Trad.valider.UpperFirstChar(), new EventHandler<DialogClickEventArgs>((sender, e) =>
            {
                SetDate(_dialog.DatePicker.DateTime);
                _pickerIsShown = false;
                _lockedOpener = false;
                Element.AssignDate(_dialog.DatePicker.DateTime);
            }));

            _dialog.SetButton2(Trad.effacer.UpperFirstChar(), new EventHandler<DialogClickEventArgs>((sender, e) =>
            {
                _pickerIsShown = false;
                Element.AssignDate(null);
                _lockedOpener = false;
            }));
        }
    }
}
