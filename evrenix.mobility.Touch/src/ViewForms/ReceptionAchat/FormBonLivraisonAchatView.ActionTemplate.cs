/*
 * Builds a reusable DataTemplate for action rows. Each row is a rounded, transparent frame holding
 * a tappable horizontal stack with a right-aligned title label and a round icon button. The stack
 * and the button both bind to the item's Command and CommandParameter, so tapping either one runs
 * the same command. Colours, font size and font family come from resource lookups that check the
 * page's resources before the application's.
 */
using evrenix.mobility.Touch.CustomControls;
using evrenix.mobility.Touch.ViewModels.ReceptionAchat;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.ReceptionAchat
{
    public partial class FormBonLivraisonAchatView : ContentPage
    {

        private DataTemplate CreateActionTemplate()
        {
            // The factory lambda runs each time the template creates a row, so every row gets its
            // own controls. The bindings resolve against that row's BindingContext.
            return new DataTemplate(() =>
            {
                var frame = new Frame
                {
                    HasShadow = false,
                    CornerRadius = 30f,
                    IsClippedToBounds = true,
                    BackgroundColor = Color.Transparent,
                    Padding = new Thickness(0)
                };

                var stack = new CustomTappedStackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    BackgroundColor = Color.Transparent
                };
                // Unboxing to Color needs the key to exist, because a null lookup result makes
                // this cast throw. The same holds for the double cast of the font size below.
                stack.TappedBackgroundColor = (Color)FindStaticResource("GrisClair4");
                stack.Padding = new Thickness(6);
                stack.SetBinding(CustomTappedStackLayout.CommandProperty, new Binding("Command"));
                stack.SetBinding(CustomTappedStackLayout.CommandParameterProperty, new Binding("CommandParameter"));

                var label = new Label();
                label.SetBinding(Label.TextProperty, new Binding("Title", converter: (IValueConverter)FindStaticResource("UpperFirstCharConverter")));
                label.VerticalOptions = LayoutOptions.Center;
                label.HorizontalOptions = LayoutOptions.FillAndExpand;
                label.TextColor = Color.Black;
                label.FontSize = (double)FindStaticResource("MediumTextSize");
                label.HorizontalTextAlignment = TextAlignment.End;
                label.FontFamily = (string)FindStaticResource("SemiBoldFont");
                stack.Children.Add(label);

                var button = new CustomImageButton
                {
                    HeightRequest = 50,
                    WidthRequest = 50
                };
                button.SetBinding(ImageButton.SourceProperty, new Binding("Icone"));
                button.BackgroundColor = (Color)FindStaticResource("BlueElectriqueEvrenix");
                button.SetBinding(ImageButton.CommandProperty, new Binding("Command"));
                button.SetBinding(ImageButton.CommandParameterProperty, new Binding("CommandParameter"));
                button.HorizontalOptions = LayoutOptions.End;
                // A radius of 25 is half the 50-unit width and height, which makes the button a
                // circle.
                button.CornerRadius = 25;
                button.Padding = new Thickness(15);
                stack.Children.Add(button);

                frame.Content = stack;
                return frame;
            });
        }

        private object FindStaticResource(string key)
        {
            // Page-level entries win over application-level ones with the same key. Null is
            // returned when neither has the key.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }
    }
}
