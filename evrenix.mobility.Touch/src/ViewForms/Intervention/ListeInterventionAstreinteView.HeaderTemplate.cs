/*
 * Builds the group header cell for the on-call intervention list: a rounded white card showing a
 * location icon and the on-call zone name, layered over a full-size blurred backdrop.
 * CreateHeaderTemplate assembles the cell's view tree and pulls its fonts, sizes, colours and
 * converter through FindHeaderResource. That lookup checks the page's own resources first and
 * falls back to the application-wide dictionary.
 */
using evrenix.mobility.Touch.Extensions;
using evrenix.mobility.Touch.ViewModels.Intervention;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Intervention
{
    public partial class ListeInterventionAstreinteView : ContentPage, IBasePage
    {
        private DataTemplate CreateHeaderTemplate()
        {
            // The factory lambda runs once for each header the list creates, so every header gets
            // its own view instances rather than sharing one tree.
            return new DataTemplate(() =>
            {
                // iOS headers get a fixed 70-unit height; other platforms are given 0.
                var headerTemplate = new ViewCell
                {
                    StyleId = "headerTemplate",
                    Height = Device.RuntimePlatform == Device.iOS ? 70d : 0d
                };
                // A transparent iOS cell background lets the blurred backdrop behind the card show
                // through instead of the default cell colour.
                headerTemplate.SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Cell.DefaultBackgroundColorProperty, Color.Transparent);

                var container = new AbsoluteLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };

                var blurBackground = new BoxView
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                // Proportional bounds with AbsoluteLayoutFlags.All make the child fill the
                // container: for a 300×70 header this gives x=0, y=0, width 300, height 70.
                AbsoluteLayout.SetLayoutBounds(blurBackground, new Rectangle(0d, 0d, 1d, 1d));
                AbsoluteLayout.SetLayoutFlags(blurBackground, AbsoluteLayoutFlags.All);
                // The blur effect is iOS-specific. The BoxView is added before the card, so it is
                // drawn underneath it.
                blurBackground.SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.VisualElement.BlurEffectProperty, BlurEffectStyle.ExtraLight);
                container.Children.Add(blurBackground);

                // IsClippedToBounds together with CornerRadius clips the white StackLayout to the
                // rounded corners. The 5-unit margin insets the card so the blur stays visible
                // around its edge.
                var card = new Frame
                {
                    HasShadow = false,
                    Margin = new Thickness(5d),
                    Padding = new Thickness(0d),
                    BackgroundColor = Color.Transparent,
                    CornerRadius = 10f,
                    IsClippedToBounds = true,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                AbsoluteLayout.SetLayoutBounds(card, new Rectangle(0d, 0d, 1d, 1d));
                AbsoluteLayout.SetLayoutFlags(card, AbsoluteLayoutFlags.All);

                var content = new StackLayout
                {
                    BackgroundColor = Color.White,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 10d,
                    Padding = new Thickness(10d, 5d)
                };

                var locationIcon = new Image
                {
                    Source = ((IMarkupExtension<FileImageSource>)new FileImageExtension { Path = "localisation_adresse.png" }).ProvideValue(null),
                    WidthRequest = 30d,
                    HeightRequest = 30d,
                    Aspect = Aspect.AspectFit,
                    HorizontalOptions = LayoutOptions.Start,
                    Margin = new Thickness(10d),
                    VerticalOptions = LayoutOptions.StartAndExpand
                };
                content.Children.Add(locationIcon);

                // Each resource value is cast directly, so a resource of the wrong type fails here
                // when the template is instantiated.
                var zoneLabel = new Label
                {
                    LineBreakMode = LineBreakMode.TailTruncation,
                    FontFamily = (string)FindHeaderResource("SemiBoldFont"),
                    FontSize = (double)FindHeaderResource("MediumTextSize"),
                    TextColor = (Color)FindHeaderResource("BlueMarineEvrenix"),
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Start
                };
                // The path resolves against the header's BindingContext, and the zone text passes
                // through the looked-up converter before display.
                zoneLabel.SetBinding(Label.TextProperty, new Binding("ZoneAstreinte", converter: (IValueConverter)FindHeaderResource("UpperFirstCharConverter")));
                content.Children.Add(zoneLabel);

                card.Content = content;
                container.Children.Add(card);

                headerTemplate.View = container;
                return headerTemplate;
            });
        }

        /// <summary>
        /// Page-level resources take precedence. A key missing there is read from
        /// Application.Current.Resources, with no further fallback.
        /// </summary>
        private object FindHeaderResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Xamarin.Forms.Application.Current.Resources[key];
        }
    }
}
