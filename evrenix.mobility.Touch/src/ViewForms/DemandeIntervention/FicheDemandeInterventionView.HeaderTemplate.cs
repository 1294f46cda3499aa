/*
 * Builds the data template for the tabbed page's header items: a rounded, transparent frame around
 * a horizontal row holding a right-aligned title and a round icon button. Each view binds to its
 * item's Title, Icone, Command and CommandParameter. Sizes, fonts, colors and the converter come
 * from application resources, and a missing key or a value of the wrong type fails at the cast.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.DemandeIntervention
{
    public partial class FicheDemandeInterventionView : CustomControls.CustomTabbedPage, IBasePage
    {
        private static DataTemplate CreateHeaderTemplate()
        {
            // The lambda runs for every view the template creates, so each header gets its own
            // controls and reads the resources again.
            return new DataTemplate(() =>
            {
                var titleLabel = new Label()
                {
                    FontSize = (double)Xamarin.Forms.Application.Current.Resources["MediumTextSize"],
                    FontFamily = (string)Xamarin.Forms.Application.Current.Resources["SemiBoldFont"],
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.End,
                    TextColor = Color.Black,
                };
                // The bound Title goes through the resource converter before it is shown.
                titleLabel.SetBinding(Label.TextProperty, new Binding("Title", converter: (IValueConverter)Xamarin.Forms.Application.Current.Resources["UpperFirstCharConverter"]));

                // The corner radius of 25 is half the 50×50 size, which makes the button a circle.
                // The padding of 15 leaves 20×20 for the image.
                var iconButton = new CustomControls.CustomImageButton()
                {
                    HeightRequest = 50,
                    WidthRequest = 50,
                    BackgroundColor = (Color)Xamarin.Forms.Application.Current.Resources["BlueElectriqueEvrenix"],
                    HorizontalOptions = LayoutOptions.End,
                    CornerRadius = 25,
                    Padding = new Thickness(15),
                };
                iconButton.SetBinding(ImageButton.SourceProperty, new Binding("Icone"));
                iconButton.SetBinding(ImageButton.CommandProperty, new Binding("Command"));
                iconButton.SetBinding(ImageButton.CommandParameterProperty, new Binding("CommandParameter"));

                var content = new CustomControls.CustomTappedStackLayout()
                {
                    Orientation = StackOrientation.Horizontal,
                    BackgroundColor = Color.Transparent,
                    TappedBackgroundColor = (Color)Xamarin.Forms.Application.Current.Resources["GrisClair4"],
                    Padding = new Thickness(5),
                    Children =
                    {
                        titleLabel,
                        iconButton
                    }
                };
                // The row binds the same Command and parameter as the button, so the whole row
                // carries the action, not just the icon.
                content.SetBinding(CustomControls.CustomTappedStackLayout.CommandProperty, new Binding("Command"));
                content.SetBinding(CustomControls.CustomTappedStackLayout.CommandParameterProperty, new Binding("CommandParameter"));

                // IsClippedToBounds clips the row's tapped background to the frame's 30 radius
                // corners.
                return new Frame()
                {
                    HasShadow = false,
                    CornerRadius = 30,
                    IsClippedToBounds = true,
                    BackgroundColor = Color.Transparent,
                    Padding = new Thickness(0),
                    Content = content
                };
            });
        }
    }
}
