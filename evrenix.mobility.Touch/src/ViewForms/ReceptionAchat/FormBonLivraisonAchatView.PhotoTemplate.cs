/*
 * Builds the item template for the photo list: each photo becomes a tappable layout filled with an
 * image bound to the item's Source, and its tap and press pass that item to the open and remove
 * picture commands on the form's binding context. It also sizes the barcode collection view.
 */
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.CustomControls;
using evrenix.mobility.Touch.Extensions;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.ReceptionAchat
{
    public partial class FormBonLivraisonAchatView : ContentPage
    {
        private void SetPhotoTemplate()
        {
            var dt = new DataTemplate(() => {
                var customStacklayout = new CustomTappedStackLayout();
                // Page resources are checked first, so a page-level style wins; with neither key
                // present the layout keeps its default look.
                if (this.Resources.TryGetValue("style_imageSelector_template_sl", out var style)
                    || (Application.Current != null && Application.Current.Resources.TryGetValue("style_imageSelector_template_sl", out style)))
                    customStacklayout.Style = (Style)style;
                // Inside the template the binding context is the photo item, so commands are
                // reached through the form element's BindingContext, while "." passes the item
                // itself.
                customStacklayout.SetBinding(CustomTappedStackLayout.CommandProperty, new Binding("BindingContext.OpenPictureCommand", source: this.formBonLivraisonAchat));
                customStacklayout.SetBinding(CustomTappedStackLayout.CommandParameterProperty, new Binding("."));

                customStacklayout.SetBinding(CustomTappedStackLayout.PressCommandProperty, new Binding("BindingContext.ShowDialogRemovePictureCommand", source: this.formBonLivraisonAchat));
                customStacklayout.SetBinding(CustomTappedStackLayout.PressCommandParameterProperty, new Binding("."));
                customStacklayout.BackgroundColor = Color.Transparent;

                var img = new Image();
                img.SetBinding(Image.SourceProperty, new Binding("Source"));
                img.HorizontalOptions = LayoutOptions.FillAndExpand;
                img.VerticalOptions = LayoutOptions.FillAndExpand;
                img.Aspect = Aspect.AspectFill;
                customStacklayout.Children.Add(img);
                return customStacklayout;
            });
            this.stack_layout_images.ItemTemplate = dt;
            // Clamps the helper's result into 50..100, so 130 gives 100 and 40 gives 50.
            this.collectionview_codesbarres.HeightRequest = Math.Max(50, Math.Min(100, UserInterfaceHelper.GetRelativeHeight(0.12)));
        }
    }
}
