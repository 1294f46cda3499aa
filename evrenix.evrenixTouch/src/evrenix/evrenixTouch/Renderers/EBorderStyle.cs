/*
 * Declares an internal enumeration whose two values, Valid and Invalid, name border states.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Widget;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace evrenix.evrenixTouch.Renderers
{
    internal enum EBorderStyle
    {
        Valid,
        Invalid
    }
}
