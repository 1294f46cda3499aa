/*
 * Builds the data template for list group headers: a row holding an icon and a heading label,
 * styled from resources and shown only while the bound IsGroupingEnabled is true. Every style,
 * color, font and converter comes through LookupStaticResource. That method checks the page's own
 * resources before the application's, so a page-level key overrides an application-level one.
 */
using System.IO;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.UIKit.Animations;
using Microsoft.AppCenter.Analytics;
using evrenix.mobility.Touch.Extensions;
using evrenix.mobility.Touch.CustomControls;

namespace evrenix.mobility.Touch.ViewForms.Devis
{
    public partial class ListeDevisView : ContentPage, IBasePage
    {
        private DataTemplate CreateGroupHeaderTemplate()
        {
            // The factory runs once per header cell, so each group gets its own trigger, layout,
            // image and label.
            return new DataTemplate(() =>
            {
                // When grouping is off, this trigger zeroes the height, padding and margin as well
                // as the IsVisible binding hiding it, so the styled header leaves no gap.
                var groupingDisabledTrigger = new DataTrigger(typeof(StackLayout))
                {
                    Binding = new Binding("IsGroupingEnabled"),
                    Value = "False"
                };
                groupingDisabledTrigger.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 0d });
                groupingDisabledTrigger.Setters.Add(new Setter { Property = Xamarin.Forms.Layout.PaddingProperty, Value = new Thickness(0d) });
                groupingDisabledTrigger.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });

                var header = new StackLayout
                {
                    Style = (Style)LookupStaticResource("style_list_groupHeader_stackLayout"),
                    Orientation = StackOrientation.Horizontal
                };
                header.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsGroupingEnabled"));
                header.Triggers.Add(groupingDisabledTrigger);

                var icon = new Image
                {
                    Source = ((IMarkupExtension<FileImageSource>)new FileImageExtension { Path = "fa_user.png" }).ProvideValue(null),
                    WidthRequest = 25d,
                    HeightRequest = 25d,
                    VerticalOptions = LayoutOptions.Center
                };
                header.Children.Add(icon);

                var heading = new Label
                {
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Start,
                    TextColor = (Color)LookupStaticResource("BlueElectriqueEvrenix"),
                    FontSize = (double)LookupStaticResource("MediumTextSize"),
                    FontFamily = (string)LookupStaticResource("SemiBoldFont")
                };
                // The binding context is the group item; its Heading is shown after passing
                // through the shared UpperFirstCharConverter.
                heading.SetBinding(Label.TextProperty, new Binding("Heading", converter: (IValueConverter)LookupStaticResource("UpperFirstCharConverter")));
                header.Children.Add(heading);

                return new ViewCell
                {
                    Height = Device.RuntimePlatform == Device.iOS ? 0.1 : -1d,
                    View = header
                };
            });
        }

        private object LookupStaticResource(string key)
        {
            // A key missing from both dictionaries makes the application indexer throw
            // KeyNotFoundException, and a value of the wrong type fails at the caller's cast.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }
    }
}
