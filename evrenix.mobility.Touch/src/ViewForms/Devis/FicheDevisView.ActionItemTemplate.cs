/*
 * Builds the data template for the action items on this tabbed page: each item is a rounded,
 * transparent frame holding a horizontal row with a right-aligned title and a round icon button.
 * Tapping the row or the button runs the item's bound Command with its CommandParameter. Colors,
 * fonts, sizes and the converter come from the page's resources, falling back to the application's
 * resources.
 */
using evrenix.mobility.Touch.CustomControls;
using evrenix.mobility.Touch.Extensions;
using evrenix.mobility.Touch.ViewForms.Devis.FormDevis;
using evrenix.mobility.UIKit.Animations;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Devis
{
    public partial class FicheDevisView : CustomTabbedPage
    {
        private DataTemplate CreateActionItemTemplate()
        {
            // The factory runs once for each item the template is applied to, so every item gets
            // its own controls. The bindings resolve against that item's binding context, which
            // supplies Title, Icone, Command and CommandParameter.
            return new DataTemplate(() =>
            {
                var itemLayout = new CustomTappedStackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    BackgroundColor = Color.Transparent,
                    TappedBackgroundColor = (Color)GetTemplateResource("GrisClair4"),
                    Padding = new Thickness(5)
                };

                var tapGesture = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
                // Binding the same Command and parameter here and on the button makes a tap
                // anywhere on the row act like a tap on the icon.
                tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("Command"));
                tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("CommandParameter"));
                itemLayout.GestureRecognizers.Add(tapGesture);

                var titleLabel = new Label
                {
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    TextColor = Color.Black,
                    FontSize = (double)GetTemplateResource("MediumTextSize"),
                    HorizontalTextAlignment = TextAlignment.End,
                    FontFamily = (string)GetTemplateResource("SemiBoldFont")
                };
                titleLabel.SetBinding(Label.TextProperty, new Binding("Title", converter: (IValueConverter)GetTemplateResource("UpperFirstCharConverter")));
                itemLayout.Children.Add(titleLabel);

                // A CornerRadius of 25, half of the 50 width and height, makes the button a
                // circle.
                var iconButton = new CustomImageButton
                {
                    HeightRequest = 50,
                    WidthRequest = 50,
                    BackgroundColor = (Color)GetTemplateResource("BlueElectriqueEvrenix"),
                    HorizontalOptions = LayoutOptions.End,
                    CornerRadius = 25,
                    Padding = new Thickness(15)
                };
                iconButton.SetBinding(ImageButton.SourceProperty, new Binding("Icone"));
                iconButton.SetBinding(ImageButton.CommandProperty, new Binding("Command"));
                iconButton.SetBinding(ImageButton.CommandParameterProperty, new Binding("CommandParameter"));
                itemLayout.Children.Add(iconButton);

                // With zero padding and clipping, the row's tapped background color is cut to the
                // frame's rounded corners.
                return new Frame
                {
                    HasShadow = false,
                    CornerRadius = 30,
                    IsClippedToBounds = true,
                    BackgroundColor = Color.Transparent,
                    Padding = new Thickness(0),
                    Content = itemLayout
                };
            });
        }

        /// <summary>
        /// Page resources take precedence. If the key is missing from both dictionaries, the
        /// application dictionary's indexer throws KeyNotFoundException.
        /// </summary>
        private object GetTemplateResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }
    }
}
