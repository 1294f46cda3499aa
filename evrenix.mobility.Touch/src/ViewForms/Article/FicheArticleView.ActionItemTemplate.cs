/*
 * Builds the data template for a list of actions, where each item is a rounded, transparent frame
 * holding a horizontal row with a right-aligned title and a round icon button. The row and the
 * button both bind Command and CommandParameter from the item, so tapping either one runs that
 * item's command. Colours, sizes, fonts and the converter come from FindTemplateResource.
 */
using System.Windows.Input;
using evrenix.mobility.Touch.CustomControls;
using evrenix.mobility.Touch.Extensions;
using evrenix.mobility.Touch.Services;
using evrenix.mobility.UIKit.Animations;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Article
{
    public partial class FicheArticleView : ContentPage, IBasePage
    {
        private DataTemplate CreateActionItemTemplate()
        {
            // The factory runs once for each item the list creates, so every item gets its own
            // controls; bindings resolve against the item's Title, Icone, Command and
            // CommandParameter.
            return new DataTemplate(() =>
            {
                // IsClippedToBounds with CornerRadius 30 clips the row, including its tapped
                // background, to the rounded outline.
                var frame = new Frame
                {
                    HasShadow = false,
                    CornerRadius = 30f,
                    IsClippedToBounds = true,
                    BackgroundColor = Color.Transparent,
                    Padding = new Thickness(0)
                };

                var row = new CustomTappedStackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    BackgroundColor = Color.Transparent,
                    TappedBackgroundColor = (Color)FindTemplateResource("GrisClair4"),
                    Padding = new Thickness(5)
                };
                row.SetBinding(CustomTappedStackLayout.CommandProperty, new Binding("Command"));
                row.SetBinding(CustomTappedStackLayout.CommandParameterProperty, new Binding("CommandParameter"));

                var title = new Label
                {
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    TextColor = Color.Black,
                    FontSize = (double)FindTemplateResource("MediumTextSize"),
                    HorizontalTextAlignment = TextAlignment.End,
                    FontFamily = (string)FindTemplateResource("SemiBoldFont")
                };
                // The Title string passes through the UpperFirstCharConverter resource before
                // display.
                title.SetBinding(Label.TextProperty, new Binding("Title", converter: (IValueConverter)FindTemplateResource("UpperFirstCharConverter")));
                row.Children.Add(title);

                // A 50×50 size with CornerRadius 25 makes the button a circle, and Padding 15
                // leaves a 20×20 area for the image.
                var icon = new CustomImageButton
                {
                    HeightRequest = 50,
                    WidthRequest = 50,
                    BackgroundColor = (Color)FindTemplateResource("BlueElectriqueEvrenix"),
                    HorizontalOptions = LayoutOptions.End,
                    CornerRadius = 25,
                    Padding = new Thickness(15)
                };
                icon.SetBinding(ImageButton.SourceProperty, new Binding("Icone"));
                // The same bindings as the row, so a tap on the button runs the same command as a
                // tap on the row.
                icon.SetBinding(ImageButton.CommandProperty, new Binding("Command"));
                icon.SetBinding(ImageButton.CommandParameterProperty, new Binding("CommandParameter"));
                row.Children.Add(icon);

                frame.Content = row;
                return frame;
            });
        }
    }
}
