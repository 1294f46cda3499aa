/*
 * Builds the agenda detail page's user menu entries in code. Each entry is a rounded frame holding
 * a tappable row with a title label and a round user icon button. Styling values come from
 * FindResource, and both the row and the button pass the entry's own binding context to the page
 * view model's MenuUserCommand.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using evrenix.mobility.Engine;
using evrenix.mobility.UIKit;
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.CustomControls;
using evrenix.mobility.Touch.Extensions;

namespace evrenix.mobility.Touch.ViewForms.Agenda
{
    public partial class AgendaViewDetail : ContentPage, IBasePage
    {
        public AgendaViewDetail()
        {
            InitializeComponent();


		}

        /// <summary>
        /// Page resources take precedence over same-named application resources. A key missing from
        /// both is looked up through the application dictionary's indexer rather than returning
        /// null.
        /// </summary>
        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }

        private object CreateUserMenuItem()
        {
            // With clipping and a 30 radius, the tapped and checked background colours stay inside
            // the rounded corners.
            var frame = new Frame
            {
                HasShadow = false,
                CornerRadius = 30f,
                IsClippedToBounds = true,
                BackgroundColor = Color.Transparent,
                Padding = new Thickness(0)
            };

            var itemLayout = new CustomTappedStackLayout
            {
                Orientation = StackOrientation.Horizontal,
                BackgroundColor = Color.Transparent,
                TappedBackgroundColor = (Color)FindResource("GrisClair4"),
                Padding = new Thickness(5)
            };
            // The command comes from the page's BindingContext, while the "." parameter is the
            // entry's inherited binding context, so one page command serves every entry.
            itemLayout.SetBinding(CustomTappedStackLayout.CommandProperty, new Binding("BindingContext.MenuUserCommand", source: this));
            itemLayout.SetBinding(CustomTappedStackLayout.CommandParameterProperty, new Binding("."));

            // Gives the row the same colour as the tap feedback while the entry's Check value
            // matches "True".
            var checkedTrigger = new DataTrigger(typeof(StackLayout))
            {
                Binding = new Binding("Check"),
                Value = "True"
            };
            checkedTrigger.Setters.Add(new Setter
            {
                Property = VisualElement.BackgroundColorProperty,
                Value = FindResource("GrisClair4")
            });
            itemLayout.Triggers.Add(checkedTrigger);

            var titleLabel = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                TextColor = Color.Black,
                FontSize = (double)FindResource("MediumTextSize"),
                HorizontalTextAlignment = TextAlignment.End,
                FontFamily = (string)FindResource("SemiBoldFont")
            };
            titleLabel.SetBinding(Label.TextProperty, new Binding("Title", converter: (IValueConverter)FindResource("UpperFirstCharConverter")));
            itemLayout.Children.Add(titleLabel);

            // A 50 by 50 size with a 25 corner radius gives a circle, and 15 padding on each side
            // leaves 20 by 20 for the icon.
            var userButton = new CustomImageButton
            {
                Source = ((IMarkupExtension<FileImageSource>)new FileImageExtension { Path = "user.png" }).ProvideValue(null),
                HeightRequest = 50,
                WidthRequest = 50,
                BackgroundColor = (Color)FindResource("BlueElectriqueEvrenix"),
                HorizontalOptions = LayoutOptions.End,
                CornerRadius = 25,
                Padding = new Thickness(15)
            };
            // Uses the same command and parameter as the row, so tapping the icon or the row has
            // the same effect.
            userButton.SetBinding(ImageButton.CommandProperty, new Binding("BindingContext.MenuUserCommand", source: this));
            userButton.SetBinding(ImageButton.CommandParameterProperty, new Binding("."));
            itemLayout.Children.Add(userButton);

            frame.Content = itemLayout;
            return frame;
        }
    }
}
