/*
 * Android search bar renderer for CustomSearchBarWithIcon. It forces plain text input, tints the
 * magnifying glass icon gray, makes the search plate transparent and sets a 40 dp minimum height.
 * All of this runs once in OnElementChanged, after the base renderer has built the native
 * SearchView.
 */
using Android.Content;
using Android.Graphics;
using evrenix.evrenixTouch.Tools;
using evrenix.mobility.Touch.CustomControls;
using evrenix.evrenixTouch.Renderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using static Android.Views.ViewGroup;

[assembly: ExportRenderer(typeof(CustomSearchBarWithIcon), typeof(CustomSearchBarWithIconRenderer))]
namespace evrenix.evrenixTouch.Renderers
{
    internal class CustomSearchBarWithIconRenderer : SearchBarRenderer
    {
        public CustomSearchBarWithIconRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<SearchBar> e)
        {
            base.OnElementChanged(e);
            Control.SetInputType(Android.Text.InputTypes.ClassText);
            ChangeAppearance();
        }

        #region Private
        private void ChangeAppearance()
        {
            AddIcon();
            Control.SetMinimumHeight(EvrenixAndroidTools.DipToPixels(40, Context));
        }

        /// <summary>
        /// Finds the SearchView's inner child views by their Android resource names. GetIdentifier
        /// returns 0 for a name it cannot find, and the icon branch guards against that with its
        /// positive check. SrcIn replaces the icon's colors with gray while keeping its
        /// transparency.
        /// </summary>
        private void AddIcon()
        {
            // This gets a handle to the magnifying class icon so it can be changed
            int icon = Control.Resources.GetIdentifier("android:id/search_mag_icon", null, null);
            //Then you can use that Id to get the handle for the actual ImageView
            if (icon > 0)
            {
                (Control.FindViewById(icon) as Android.Widget.ImageView).SetColorFilter(Android.Graphics.Color.Gray, PorterDuff.Mode.SrcIn);
            }
            int plateId = Resources.GetIdentifier("android:id/search_plate", null, null);
            Control.FindViewById(plateId).SetBackgroundColor(Android.Graphics.Color.Transparent);
        }
    } 
}
#endregion
