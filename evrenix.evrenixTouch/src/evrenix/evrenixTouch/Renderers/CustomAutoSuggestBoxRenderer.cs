/*
 * Android renderer for CustomAutoSuggestBox. When the element is attached it sets multi-line
 * autocomplete input when text already exists or the box is in creation mode, then applies font
 * size, an asset font and a bordered background. It also subscribes to text changes, so that a
 * max-length filter is added on the first edit after MaxLength is set.
 */
using Android.Content;
using Android.Graphics;
using Android.Text;
using Android.Util;
using Android.Widget;
using AndroidX.Core.Content;
using AndroidX.Core.Content.Resources;
using evrenix.mobility.Touch.CustomControls;
using dotMorten.Xamarin.Forms;
using dotMorten.Xamarin.Forms.Platform.Android;
using System.ComponentModel;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using System;
using Android.Text.Method;
using Android.Views;
using evrenix.evrenixTouch.Tools;

[assembly: ExportRenderer(typeof(CustomAutoSuggestBox), typeof(evrenix.evrenixTouch.Renderers.CustomAutoSuggestBoxRenderer))]
namespace evrenix.evrenixTouch.Renderers
{
    public class CustomAutoSuggestBoxRenderer : AutoSuggestBoxRenderer
    {
        /// <summary>
        /// Becomes true only once a length filter has been applied, which stops later text changes
        /// from reapplying it.
        /// </summary>
        private bool _filtersSetted;
        public CustomAutoSuggestBoxRenderer(Context context) : base(context)
        {

        }
        
        /// <summary>
        /// Filters are added here rather than at setup, so a MaxLength that is still zero at setup
        /// can be picked up on a later keystroke.
        /// </summary>
        private void OnTextChanged(object sender, AutoSuggestBoxTextChangedEventArgs e)
        {
            //Add keyboard filters
            if (!_filtersSetted)
                AddInputFilter();
            
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
        }

        

        protected override void OnElementChanged(ElementChangedEventArgs<AutoSuggestBox> e)
        {
            base.OnElementChanged(e);
            if (Control != null)
            {
                // The cast assumes Element is a CustomAutoSuggestBox.
                if (!string.IsNullOrEmpty(Control.Text) || (Element as CustomAutoSuggestBox).IsInCreationMode)
                {
                    Control.InputType = Android.Text.InputTypes.ClassText | Android.Text.InputTypes.TextFlagAutoComplete | Android.Text.InputTypes.TextFlagMultiLine;
                }
            }
            
            if (Control == null)
                return;

            //Make textchanged event only once
            if (!_filtersSetted)
                Control.TextChanged += OnTextChanged;


            // Dip units are not scaled by the user's font-size preference, unlike Sp.
            this.Control.SetTextSize(ComplexUnitType.Dip, (float)(Element as CustomAutoSuggestBox).FontSize);

            try
            {
                var fontFromElement = (Element as CustomAutoSuggestBox).FontFamily;
                // Keeps only the file part of a "file#family" value, so "Font.ttf#Family" becomes
                // "Font.ttf". A null FontFamily throws here and is caught below.
                var fontName = fontFromElement.Contains("#") ? fontFromElement.Substring(0, fontFromElement.IndexOf('#')) : fontFromElement;
                this.Control.Typeface = Typeface.CreateFromAsset(this.Context.Assets, fontName);
            }
            catch (Exception eee)
            {
                // A missing font is logged and the control keeps its default typeface.
                tools.Diagnostic.Log(tools.Diagnostic.ELevelLog.Error, "OnElementChanged", $"Android AutoSuggestBox Error : Font not found", eee, true);
                //don't throw
            }

           
            Control.Background = ResourcesCompat.GetDrawable(Resources, Resource.Drawable.bordered_editor, null);
        }

        private void AddInputFilter()
        {
            if ((Element as CustomAutoSuggestBox).MaxLength > 0)
            {
                var filter = new InputFilterLengthFilter((Element as CustomAutoSuggestBox).MaxLength);
                // SetFilters replaces the control's whole filter array with this single filter.
                Control.SetFilters(new IInputFilter[] { filter });
                _filtersSetted = true;
            }
        }


    }
}
