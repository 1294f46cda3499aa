/*
 * Builds the view for one action entry: a rounded, clipped frame holding a horizontal tappable row
 * with a right-aligned title label and a round icon button. All content comes from bindings to
 * Command, CommandParameter, Title and Icone, so the view shows whatever item the host template
 * sets as its binding context. Colours, font and text size are read from application resources
 * when the view is built.
 */
namespace evrenix.mobility.Touch.ViewForms.CompteurMesure
{
    using System.Windows.Input;
    using Xamarin.CommunityToolkit.Extensions;
    using Xamarin.Essentials;
    using Xamarin.Forms;
    using Xamarin.Forms.PancakeView;
    using evrenix.mobility.Touch.CustomControls;
    using evrenix.mobility.Touch.Cultures;
    using evrenix.mobility.UIKit.Animations;

    public partial class FicheCompteurMesureView : ContentPage, IBasePage
    {
        /// <summary>
        ///     retourne un frame arrondi contenant un libellé et un bouton
        /// </summary>
        /// <returns></returns>
        private View LoadDataTemplate()
        {
            // Clipping with the 30 corner radius keeps the row's tapped highlight inside the
            // rounded shape.
            Frame frame = new Frame()
            {
                HasShadow = false,
                CornerRadius = 30,
                IsClippedToBounds = true,
                BackgroundColor = Color.Transparent,
                Padding = new Thickness(0),
            };

            CustomTappedStackLayout layout = new CustomTappedStackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                BackgroundColor = Color.Transparent,
                TappedBackgroundColor = (Color)Application.Current.Resources["GrisClair4"],
                Padding = new Thickness(5),
            };

            // The row and the button bind the same Command and CommandParameter, so tapping the
            // label area or the icon runs the same action.
            layout.SetBinding(CustomTappedStackLayout.CommandProperty, new Binding("Command"));
            layout.SetBinding(CustomTappedStackLayout.CommandParameterProperty, new Binding("CommandParameter"));

            Label label = new Label();
            // This resource lookup, like the ones below, throws if the key is missing or holds a
            // different type than the cast expects.
            label.SetBinding(Label.TextProperty, new Binding("Title", converter: (IValueConverter)Application.Current.Resources["UpperFirstCharConverter"]));
            label.VerticalOptions = LayoutOptions.Center;
            label.HorizontalOptions = LayoutOptions.FillAndExpand;
            label.TextColor = Color.Black;
            label.FontSize = (double)Application.Current.Resources["MediumTextSize"];
            // End alignment, with the label filling the spare width, pushes the text up against
            // the button.
            label.HorizontalTextAlignment = TextAlignment.End;
            label.FontFamily = (string)Application.Current.Resources["SemiBoldFont"];
            layout.Children.Add(label);

            CustomImageButton btn = new CustomImageButton();
            btn.HeightRequest = 50;
            btn.WidthRequest = 50;
            btn.SetBinding(ImageButton.SourceProperty, new Binding("Icone"));
            btn.BackgroundColor = (Color)Application.Current.Resources["BlueElectriqueEvrenix"];
            btn.SetBinding(ImageButton.CommandProperty, new Binding("Command"));
            btn.SetBinding(ImageButton.CommandParameterProperty, new Binding("CommandParameter"));
            btn.HorizontalOptions = LayoutOptions.End;
            // Half of the 50 width and height, so the button renders as a circle; 15 padding on
            // each side leaves a 20-unit icon area.
            btn.CornerRadius = 25;
            btn.Padding = new Thickness(15);
            layout.Children.Add(btn);

            frame.Content = layout;

            return frame;
        }
    }
}
