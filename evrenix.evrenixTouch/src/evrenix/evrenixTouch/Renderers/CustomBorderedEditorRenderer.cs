/*
 * Draws a 3-pixel border around CustomBorderedEditor whose color follows the element's IsValid
 * value. The border is rebuilt when the element is attached and whenever IsValid changes.
 * DrawBorder loads the bordered_editor drawable, mutates it and sets a stroke using the valid
 * color when IsValid is true or the element is missing, and the invalid color otherwise.
 */
using System.ComponentModel;

using Android.Content;
using Android.Graphics;

using AndroidX.Core.Content;
using AndroidX.Core.Content.Resources;

using evrenix.mobility.Touch;
using evrenix.mobility.Touch.CustomControls;

using Xamarin.Forms.Platform.Android;
using Xamarin.Forms;

using AColor = Android.Graphics.Color;
using System;
using Xamarin.Essentials;
using evrenix.evrenixTouch.Renderers;

[assembly: ExportRenderer(typeof(CustomBorderedEditor), typeof(CustomBorderedEditorRenderer))]

namespace evrenix.evrenixTouch.Renderers
{
    internal class CustomBorderedEditorRenderer : EditorRenderer
    {
        public CustomBorderedEditorRenderer(Context context) : base(context)
        {

        }

        protected override void OnElementChanged(ElementChangedEventArgs<Editor> e)
        {
            base.OnElementChanged(e);
            DrawBorder();
        }

        protected override void OnElementPropertyChanged(
            object sender,
            PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            // Only IsValid changes trigger a redraw; other properties leave the current
            // background.
            if (e.PropertyName == CustomBorderedEditor.IsValidProperty.PropertyName)
            {
                DrawBorder();

            }
        }

        private void DrawBorder()
        {
            if (Control != null)
            {
                // Any drawable that is not a GradientDrawable is set as it is, with no color
                // change.
                var rectShape = ResourcesCompat.GetDrawable(Resources, Resource.Drawable.bordered_editor, null);
                if (rectShape is Android.Graphics.Drawables.GradientDrawable gradientDrawable)
                {
                    // Both resource keys must resolve to Xamarin.Forms.Color values, or the casts
                    // throw.
                    var invalidColor = ((Xamarin.Forms.Color)App.GetResourceValue("Candy2")).ToAndroid();
                    var validColor = ((Xamarin.Forms.Color)App.GetResourceValue("LightGrayEvrenix")).ToAndroid();

                    // A negative attribute means the state is absent; all four states map to the
                    // same color, so focus or press never changes the stroke and only IsValid
                    // does.
                    var states = new int[][]
                    {
                        new int[] { Android.Resource.Attribute.StateFocused },
                        new int[] { -Android.Resource.Attribute.StateEnabled },
                        new int[] { -Android.Resource.Attribute.StateHovered },
                        new int[] { Android.Resource.Attribute.StatePressed }
                    };

                    var colors = new int[]
                    {
                        ((CustomBorderedEditor)Element)?.IsValid ?? true ? (int)validColor : (int)invalidColor,
                        ((CustomBorderedEditor)Element)?.IsValid ?? true ? (int)validColor : (int)invalidColor,
                        ((CustomBorderedEditor)Element)?.IsValid ?? true ? (int)validColor : (int)invalidColor,
                        ((CustomBorderedEditor)Element)?.IsValid ?? true ? (int)validColor : (int)invalidColor
                    };

                    var strokeColorStateList = new Android.Content.Res.ColorStateList(states, colors);
                    // Mutate keeps this stroke change from altering other users of the same
                    // resource drawable.
                    var shape = (Android.Graphics.Drawables.GradientDrawable)rectShape.Mutate();
                    // The width of 3 is in pixels, not dip.
                    shape.SetStroke(3, strokeColorStateList);
                    Control.Background = shape;
                }
                else
                {
                    Control.Background = rectShape;
                }
            }
        }
    }
}
