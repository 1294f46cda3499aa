/*
 * Builds in code the view for one action item: a rounded, transparent frame holding a tappable
 * horizontal row with a right-aligned title and a round icon button. The row and the button bind
 * the same Command and CommandParameter, so tapping either runs one command. Colours, sizes, fonts
 * and the converter come from GetResource.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using evrenix.mobility.Touch.CustomControls;
using evrenix.mobility.Touch.ViewModels.Devis;
#pragma warning disable IDE1006

namespace evrenix.mobility.Touch.ViewForms.Devis
{
    public partial class ListeDevisView : ContentPage, IBasePage
    {
        private View LoadItemTemplate()
        {
            // A corner radius of 30 plus IsClippedToBounds keeps the row's tapped background
            // colour inside the rounded corners.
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
            stack.TappedBackgroundColor = (Color)GetResource("GrisClair4");
            stack.Padding = new Thickness(5);
            // These paths resolve against the returned view's binding context, like Title and
            // Icone below.
            stack.SetBinding(CustomTappedStackLayout.CommandProperty, "Command");
            stack.SetBinding(CustomTappedStackLayout.CommandParameterProperty, "CommandParameter");

            var title = new Label();
            title.SetBinding(Label.TextProperty, new Binding("Title", converter: (IValueConverter)GetResource("UpperFirstCharConverter")));
            title.VerticalOptions = LayoutOptions.Center;
            title.HorizontalOptions = LayoutOptions.FillAndExpand;
            title.TextColor = Color.Black;
            title.FontSize = (double)GetResource("MediumTextSize");
            title.HorizontalTextAlignment = TextAlignment.End;
            title.FontFamily = (string)GetResource("SemiBoldFont");
            stack.Children.Add(title);

            // A 50 by 50 size with corner radius 25, half of 50, makes the button a circle;
            // padding 15 leaves a 20 by 20 icon area.
            var button = new CustomImageButton
            {
                HeightRequest = 50d,
                WidthRequest = 50d
            };
            button.SetBinding(ImageButton.SourceProperty, "Icone");
            button.BackgroundColor = (Color)GetResource("BlueElectriqueEvrenix");
            button.SetBinding(ImageButton.CommandProperty, "Command");
            button.SetBinding(ImageButton.CommandParameterProperty, "CommandParameter");
            button.HorizontalOptions = LayoutOptions.End;
            button.CornerRadius = 25;
            button.Padding = new Thickness(15);
            stack.Children.Add(button);

            frame.Content = stack;
            return frame;
        }

        /// <summary>
        /// Checks the page's resources before the application's. The application dictionary's
        /// indexer throws KeyNotFoundException when the key is in neither. Callers' casts throw
        /// when the value has another type.
        /// </summary>
        private object GetResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }
    }
}
