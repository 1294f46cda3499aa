/*
 * Builds the row template for a menu list: each item becomes a tappable horizontal stack with an
 * icon label and a title label, and tapping runs the item's bound Command with its
 * CommandParameter. Fonts, sizes and converters come from FindTemplateResource, which prefers the
 * page's own resources and falls back to the application's.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using evrenix.mobility.Touch.CustomControls;
using evrenix.mobility.Touch.Cultures;

using Xamarin.Forms.PancakeView;
using dotMorten.Xamarin.Forms;
using Syncfusion.SfPdfViewer.XForms;
 

namespace evrenix.mobility.Touch.ViewForms.Intervention
{
    public partial class ListeInterventionAstreinteView : ContentPage, IBasePage
    {
        private DataTemplate CreateMenuItemTemplate()
        {
            // The factory runs once for each item that uses the template, so every row gets its
            // own layout and labels, bound to that item.
            return new DataTemplate(() =>
            {
                var layout = new CustomTappedStackLayout
                {
                    Padding = new Thickness(10),
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = Color.White
                };
                layout.SetValue(CustomTappedStackLayout.TappedBackgroundColorProperty, Color.LightGray);
                layout.SetBinding(CustomTappedStackLayout.CommandProperty, new Binding("Command"));
                layout.SetBinding(CustomTappedStackLayout.CommandParameterProperty, new Binding("CommandParameter"));

                var iconLabel = new Label();
                // The item's Icone value is turned into a Style by the converter; the font, color
                // and size set below are local values, which take precedence over the same
                // properties in that style.
                iconLabel.SetBinding(VisualElement.StyleProperty,
                    new Binding("Icone", converter: (IValueConverter)FindTemplateResource("TextToStyleConverter")));
                iconLabel.FontFamily = (string)FindTemplateResource("FontAwesome");
                iconLabel.TextColor = Color.Black;
                iconLabel.HorizontalOptions = LayoutOptions.Start;
                iconLabel.VerticalOptions = LayoutOptions.Center;
                iconLabel.FontSize = (double)FindTemplateResource("MediumTextSize");
                layout.Children.Add(iconLabel);

                var titleLabel = new Label();
                titleLabel.SetBinding(Label.TextProperty,
                    new Binding("Title", converter: (IValueConverter)FindTemplateResource("UpperFirstCharConverter")));
                titleLabel.TextColor = Color.Black;
                titleLabel.FontFamily = (string)FindTemplateResource("SemiBoldFont");
                titleLabel.FontSize = (double)FindTemplateResource("MediumTextSize");
                titleLabel.VerticalOptions = LayoutOptions.Center;
                // FillAndExpand lets the title take the remaining width, keeping the icon at the
                // start.
                titleLabel.HorizontalOptions = LayoutOptions.FillAndExpand;
                layout.Children.Add(titleLabel);

                return layout;
            });
        }

        private object FindTemplateResource(string key)
        {
            // The null check skips a missing page dictionary, and TryGetValue avoids an exception
            // when the key is only defined at application level.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            // The ResourceDictionary indexer throws if neither dictionary holds the key.
            return Application.Current.Resources[key];
        }
    }
}
