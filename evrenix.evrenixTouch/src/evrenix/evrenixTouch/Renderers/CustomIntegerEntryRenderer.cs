/*
 * Android entry renderer for CustomIntegerEntry that limits input to numbers. It combines a digits
 * key listener, a numeric input type and NumberOnlyInputFilter, all set once when the element
 * attaches.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Text;
using Android.Text.Method;
using Android.Views;
using Android.Widget;
using evrenix.evrenixTouch.Renderers;
using evrenix.evrenixTouch.InputFilters;
using evrenix.mobility.Touch.CustomControls;
using core;
using tools;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(CustomIntegerEntry), typeof(CustomIntegerEntryRenderer))]
namespace evrenix.evrenixTouch.Renderers
{
    public class CustomIntegerEntryRenderer : EntryRenderer
    {
        public CustomIntegerEntryRenderer(Context context) : base(context)
        {

        }

        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            base.OnElementChanged(e);
            if (Control != null)
            {
                // The key listener allows a sign and a decimal separator. SetFilters then replaces
                // any existing filters, so NumberOnlyInputFilter is the only filter on typed text.
                Control.KeyListener = DigitsKeyListener.GetInstance(true, true);
                Control.InputType = InputTypes.ClassNumber;
                NumberOnlyInputFilter inFilter = new NumberOnlyInputFilter();
                Control.SetFilters(new IInputFilter[] { inFilter });
            }
        }
    }
}
