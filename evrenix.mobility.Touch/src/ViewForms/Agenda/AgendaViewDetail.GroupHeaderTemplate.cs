/*
 * Builds the data template for the agenda's group header rows. Each row is a horizontal stack
 * holding a title bound to Header and, at its end, a rounded badge bound to Horaire. Fonts, sizes,
 * colors, converters and the stack style are read from application resources by key each time a
 * cell is created, so each key must exist and hold the cast type or cell creation throws.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Internals;

namespace evrenix.mobility.Touch.ViewForms.Agenda
{ 
    public partial class AgendaViewDetail : ContentPage, IBasePage
    {
        /// <summary>
        /// Expression-bodied, so every read of this property returns a new DataTemplate; its
        /// factory lambda then runs once per header cell.
        /// </summary>
        DataTemplate _loadDataTemplate => new DataTemplate(() =>
        {
            var headerLabel = new Label
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                FontFamily = (string)Application.Current.Resources["SemiBoldFont"],
                FontSize = (double)Application.Current.Resources["MediumTextSize"],
                TextColor = (Color)Application.Current.Resources["BlueElectriqueEvrenix"],
                VerticalTextAlignment = Xamarin.Forms.TextAlignment.Center
            };
            // Header text passes through a resource converter before it is displayed.
            headerLabel.SetBinding(Label.TextProperty, new Binding("Header", converter: (IValueConverter)Application.Current.Resources["UpperFirstCharConverter"]));

            var horaireLabel = new Label
            {
                FontFamily = (string)Application.Current.Resources["SemiBoldFont"],
                FontSize = (double)Application.Current.Resources["DefaultTextSize"],
                TextColor = Color.White,
                VerticalTextAlignment = Xamarin.Forms.TextAlignment.Center,
                HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Center
            };
            horaireLabel.SetBinding(Label.TextProperty, "Horaire");

            // The frame aligns to the end of the stack while the header label fills and expands,
            // so the title takes the remaining width.
            var horaireFrame = new Frame
            {
                BackgroundColor = (Color)Application.Current.Resources["BlueElectriqueEvrenix"],
                HasShadow = false,
                HorizontalOptions = LayoutOptions.End,
                Padding = 5,
                CornerRadius = 10,
                Content = horaireLabel
            };
            // Visibility of the whole badge is bound to Horaire through a converter, separately
            // from the inner label's text.
            horaireFrame.SetBinding(VisualElement.IsVisibleProperty, new Binding("Horaire", converter: (IValueConverter)Application.Current.Resources["StringEmptyBooleanConverter"]));

            // On iOS the header row height is fixed at 50; elsewhere -1 leaves Height at its unset
            // default.
            return new ViewCell
            {
                Height = Device.RuntimePlatform == Device.iOS ? 50 : -1,
                View = new StackLayout
                {
                    Style = (Style)Application.Current.Resources["style_list_groupHeader_stackLayout"],
                    Orientation = StackOrientation.Horizontal,
                    Children = {
                        headerLabel,
                        horaireFrame
                    }
                }
            };
        });
    }
}
