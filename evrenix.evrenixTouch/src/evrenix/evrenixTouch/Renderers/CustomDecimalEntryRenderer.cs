/*
 * Registers a renderer that turns the Android text field behind CustomDecimalEntry into a
 * signed-decimal input, set up once when a native control exists.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Text.Method;
using Android.Views;
using Android.Widget;
using evrenix.evrenixTouch.Renderers;
using evrenix.evrenixTouch.InputFilters;
using evrenix.mobility.Touch.CustomControls;
using evrenix.mobility.Touch.Services;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(CustomDecimalEntry), typeof(CustomDecimalEntryRenderer))]
namespace evrenix.evrenixTouch.Renderers
{
    public class CustomDecimalEntryRenderer : EntryRenderer
    {
        public CustomDecimalEntryRenderer(Context context) : base(context)
        {

        }

        /// <summary>
        /// Accepts signed decimals. The raw input type requests a decimal keypad, and SetFilters
        /// replaces all default filters with the special-character filter.
        /// </summary>
        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            base.OnElementChanged(e);
            if (Control != null)
            {
                // GetInstance(true, true) allows a minus sign and a decimal point; setting a key
                // listener also resets the field's input type, so the raw input type is applied
                // after it.
                Control.KeyListener = DigitsKeyListener.GetInstance(true, true);
                NumberSpecialCharacterInputFilter inFilter = new NumberSpecialCharacterInputFilter();
                Control.SetRawInputType(InputTypes.ClassNumber | InputTypes.NumberFlagDecimal);
                // SetFilters replaces rather than appends, so any filter already on the field,
                // such as a length limit, is lost.
                Control.SetFilters(new IInputFilter[] { inFilter });
            }
        }
    }
}
