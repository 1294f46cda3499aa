/*
 * Android AppCompat picker renderer for CustomPicker. While nothing is selected, it shows
 * DefaultValue as the field text. When UseSearchBarStyle is true, it also gives the field padding,
 * a minimum height and a transparent background tint. OnElementChanged subscribes to the native
 * text changes and applies the appearance once. From then on, the text handler rewrites the
 * default text whenever the base renderer changes it while there is no selection.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Graphics.Drawable;
using evrenix.mobility.Touch.CustomControls;
using core;
using evrenix.evrenixTouch.Tools;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms.Platform.Android.AppCompat;

[assembly: ExportRenderer(typeof(CustomPicker), typeof(evrenix.evrenixTouch.Renderers.CustomPickerRenderer))]
namespace evrenix.evrenixTouch.Renderers
{
    public class CustomPickerRenderer : Xamarin.Forms.Platform.Android.AppCompat.PickerRenderer
    {
        public CustomPickerRenderer(Context context) : base(context)
        {
        }
        #region Overrides
        protected override void OnElementChanged(ElementChangedEventArgs<Picker> e)
        {
            base.OnElementChanged(e);

            Control.TextChanged += Control_TextChanged;
            ChangeAppearance();
        }

        private void Control_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            var view = Element as CustomPicker;
            // Runs only while SelectedIndex is -1 and DefaultValue is not empty. Once an item is
            // chosen, the base renderer's text is left alone.
            if (this.Element.SelectedIndex == -1 && !string.IsNullOrEmpty(view.DefaultValue))
            {
                // Setting Text raises TextChanged again. This comparison makes that second call do
                // nothing and so stops the loop.
                if (this.Control.Text != view.DefaultValue.UpperFirstChar())
                {
                    this.Control.Text = view.DefaultValue.UpperFirstChar();
                }
            }
        }

        #endregion
        #region

        private void ChangeAppearance()
        {
            try
            {
                if (Control != null && ((CustomPicker)Element).UseSearchBarStyle == true)
                {
                    // Uses 20 dp left and right and 5 dp top and bottom, each converted to pixels
                    // for the current screen density.
                    Control.SetPadding(EvrenixAndroidTools.DipToPixels(20, Context), EvrenixAndroidTools.DipToPixels(5, Context),
                        EvrenixAndroidTools.DipToPixels(20, Context), EvrenixAndroidTools.DipToPixels(5, Context));
                    Control.SetMinimumHeight(EvrenixAndroidTools.DipToPixels(40, Context));

                    // Every listed state maps to Transparent. Whichever color the list resolves
                    // to, the background tint is transparent.
                    int[][] states = {
                        new int[] { Android.Resource.Attribute.StateSelected },
                        new int[] { -Android.Resource.Attribute.StateEnabled },
                        new int[] { -Android.Resource.Attribute.StateChecked },
                        new int[] { Android.Resource.Attribute.StatePressed }
                    };

                    int[] colors = {
                        (int)Android.Graphics.Color.Transparent,
                        (int)Android.Graphics.Color.Transparent,
                        (int)Android.Graphics.Color.Transparent,
                        (int)Android.Graphics.Color.Transparent
                    };

                    var colorStateList = new Android.Content.Res.ColorStateList(states, colors);


                    //To Prevent Exception on Android versions lower than 5.0
                    if ((int)Android.OS.Build.VERSION.SdkInt > 19)
                        Control.BackgroundTintList = colorStateList;
                }
            }
            catch
            {
            }
        }
        #endregion
    }
}
