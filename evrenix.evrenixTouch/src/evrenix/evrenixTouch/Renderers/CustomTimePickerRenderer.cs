/*
 * Registers a renderer for CustomTimePicker that keeps the stock time picker setup but turns a
 * failure while building the time dialog into no dialog at all.
 */
using System;
using Android.App;
using Android.Content;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(evrenix.mobility.Touch.CustomControls.CustomTimePicker), typeof(evrenix.evrenixTouch.Renderers.CustomTimePickerRenderer))]
namespace evrenix.evrenixTouch.Renderers
{
    public class CustomTimePickerRenderer : TimePickerRenderer
    {
        public CustomTimePickerRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<TimePicker> e)
        {
            base.OnElementChanged(e);
        }

        /// <summary>
        /// If the dialog cannot be created, this returns null instead of throwing, so the caller
        /// gets no dialog.
        /// </summary>
        protected override TimePickerDialog CreateTimePickerDialog(int hours, int minutes)
        {
            try
            {
                return base.CreateTimePickerDialog(hours, minutes);
            }
            catch (Exception)
            {
                // Every exception type is caught and none is logged, so a missing dialog leaves no
                // trace of its cause.
                return null;
            }
        }
    }
}
