/*
 * Builds the visual template for one action item: a rounded frame wrapping a tappable vertical
 * stack that shows the action's title above a round icon button. Nothing is set directly; all item
 * data comes from bindings against the BindingContext the template receives, namely Title, Icone,
 * Command and CommandParameter. Colours, font size and font family are read by key from the
 * application resources, so those keys must exist when this runs.
 */
using evrenix.mobility.Touch.CustomControls;
using evrenix.mobility.Touch.Extensions;
using evrenix.mobility.Touch.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Parc
{
    /// <summary>
    /// Classe qui gère l'affichage d'une fiche parc.
    /// </summary>
    public partial class FicheParcView : CustomTabbedPage, IBasePage
    {
        /// <summary>
        /// Construit le modèle d'affichage d'une action : titre et bouton icône.
        /// </summary>
        private View LoadActionItemTemplate()
        {
            // Right-aligned text inside a fill-and-expand label keeps the title flush with the
            // button on the right.
            var titleLabel = new Label()
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                TextColor = Color.Black,
                FontSize = (double)Application.Current.Resources["MediumTextSize"],
                HorizontalTextAlignment = TextAlignment.End,
                FontFamily = Application.Current.Resources["SemiBoldFont"] as string
            };
            // The converter is fetched with "as", so a missing or wrong-typed resource leaves the
            // title unconverted rather than throwing.
            titleLabel.SetBinding(Label.TextProperty, new Binding("Title", converter: Application.Current.Resources["UpperFirstCharConverter"] as IValueConverter));

            // A 25 corner radius on a 50 by 50 button makes it a circle.
            var iconButton = new CustomImageButton()
            {
                HeightRequest = 50,
                WidthRequest = 50,
                BackgroundColor = (Color)Application.Current.Resources["BlueElectriqueEvrenix"],
                HorizontalOptions = LayoutOptions.End,
                CornerRadius = 25,
                Padding = new Thickness(15),
            };
            iconButton.SetBinding(ImageButton.SourceProperty, new Binding("Icone"));
            // The button and the layout below bind the same command and parameter, so tapping
            // either one runs the same action.
            iconButton.SetBinding(ImageButton.CommandProperty, new Binding("Command"));
            iconButton.SetBinding(ImageButton.CommandParameterProperty, new Binding("CommandParameter"));

            // Transparent at rest, this layout switches to the light grey TappedBackgroundColor to
            // show a tap.
            var tappedLayout = new CustomTappedStackLayout()
            {
                Orientation = StackOrientation.Vertical,
                BackgroundColor = Color.Transparent,
                TappedBackgroundColor = (Color)Application.Current.Resources["GrisClair4"],
                Padding = 5,
                Children =
                {
                    titleLabel,
                    iconButton
                }
            };
            tappedLayout.SetBinding(CustomTappedStackLayout.CommandProperty, new Binding("Command"));
            tappedLayout.SetBinding(CustomTappedStackLayout.CommandParameterProperty, new Binding("CommandParameter"));

            // Clipping to the 30 corner radius keeps the tap highlight inside the frame's rounded
            // outline.
            return new Frame()
            {
                HasShadow = false,
                CornerRadius = 30,
                IsClippedToBounds = true,
                BackgroundColor = Color.Transparent,
                Padding = 0,
                Content = tappedLayout
            };
        }
    }
}
