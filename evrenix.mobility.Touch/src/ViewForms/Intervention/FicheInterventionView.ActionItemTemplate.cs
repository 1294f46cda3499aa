/*
 * Builds the data template for one action entry: a rounded, clipped frame holding a tappable
 * horizontal row with a right-aligned title and a round icon button. Each element binds to the
 * item's Title, Icone, Command and CommandParameter. Both the row and the button bind to the same
 * command, so a tap on either runs it. Colors, fonts, sizes and the converter come from
 * GetTemplateResource, which checks the page's own resources before the application's.
 */
using evrenix.mobility.Engine;
using evrenix.mobility.Touch.CustomControls;
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.Extensions;
using evrenix.mobility.Touch.ViewForms.Components;
using evrenix.mobility.Touch.ViewForms.Intervention.FormIntervention;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Intervention
{
    public partial class FicheInterventionView : CustomTabbedPage, IBasePage
    {
        private DataTemplate CreateActionItemTemplate()
        {
            // The factory lambda runs once for each view the template creates, so every item gets
            // its own set of controls.
            return new DataTemplate(() =>
            {
                // CornerRadius with IsClippedToBounds trims the row's tapped background color to
                // the rounded shape.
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
                    TappedBackgroundColor = (Color)GetTemplateResource("GrisClair4"),
                    Padding = new Thickness(5)
                };
                // Binding the same Command and CommandParameter here as on the button lets a tap
                // anywhere on the row run the item's command.
                row.SetBinding(CustomTappedStackLayout.CommandProperty, new Binding("Command"));
                row.SetBinding(CustomTappedStackLayout.CommandParameterProperty, new Binding("CommandParameter"));

                var title = new Label();
                title.SetBinding(Label.TextProperty, new Binding("Title", converter: (IValueConverter)GetTemplateResource("UpperFirstCharConverter")));
                title.VerticalOptions = LayoutOptions.Center;
                title.HorizontalOptions = LayoutOptions.FillAndExpand;
                title.TextColor = Color.Black;
                // An unboxing cast succeeds only if the resource holds a double.
                title.FontSize = (double)GetTemplateResource("MediumTextSize");
                title.HorizontalTextAlignment = TextAlignment.End;
                title.FontFamily = (string)GetTemplateResource("SemiBoldFont");
                row.Children.Add(title);

                var button = new CustomImageButton
                {
                    HeightRequest = 50d,
                    WidthRequest = 50d
                };
                button.SetBinding(ImageButton.SourceProperty, new Binding("Icone"));
                button.BackgroundColor = (Color)GetTemplateResource("BlueElectriqueEvrenix");
                button.SetBinding(ImageButton.CommandProperty, new Binding("Command"));
                button.SetBinding(ImageButton.CommandParameterProperty, new Binding("CommandParameter"));
                button.HorizontalOptions = LayoutOptions.End;
                // A radius of 25 is half the 50 by 50 size, which makes the button a circle.
                button.CornerRadius = 25;
                button.Padding = new Thickness(15);
                row.Children.Add(button);

                frame.Content = row;
                return frame;
            });
        }

        /// <summary>
        /// Page-level entries win over application-level ones with the same key. A null Resources
        /// skips straight to the application dictionary.
        /// </summary>
        private object GetTemplateResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }
    }
}
