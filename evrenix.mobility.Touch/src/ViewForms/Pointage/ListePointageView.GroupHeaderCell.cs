/*
 * Builds the group header row for the pointage list in code: a horizontal stack holding a fixed
 * user icon and a label bound to the group's Heading. Every style, color, font and converter comes
 * from FindStaticResource, which checks the page's resources before the application's.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using evrenix.mobility.Touch.Extensions;

namespace evrenix.mobility.Touch.ViewForms.Pointage
{
    public partial class ListePointageView : ContentPage, IBasePage
    {

        private ViewCell CreateGroupHeaderCell()
        {
            // A fixed 50 applies only on iOS; -1 leaves the height unset on other platforms.
            var cell = new ViewCell
            {
                Height = Device.RuntimePlatform == Device.iOS ? 50d : -1d
            };

            var header = new StackLayout
            {
                Style = (Style)FindStaticResource("style_list_groupHeader_stackLayout"),
                Orientation = StackOrientation.Horizontal
            };

            var icon = new Image
            {
                Source = ((IMarkupExtension<FileImageSource>)new FileImageExtension { Path = "fa_user.png" }).ProvideValue(null),
                WidthRequest = 25d,
                HeightRequest = 25d,
                VerticalOptions = LayoutOptions.Center
            };
            header.Children.Add(icon);

            var heading = new Label();
            // Heading is read from the cell's binding context, so each group header shows its own
            // group's value.
            heading.SetBinding(Label.TextProperty, new Binding("Heading", converter: (IValueConverter)FindStaticResource("UpperFirstCharConverter")));
            heading.VerticalTextAlignment = TextAlignment.Center;
            heading.HorizontalOptions = LayoutOptions.FillAndExpand;
            heading.HorizontalTextAlignment = TextAlignment.Start;
            heading.TextColor = (Color)FindStaticResource("BlueElectriqueEvrenix");
            heading.FontSize = (double)FindStaticResource("MediumTextSize");
            heading.FontFamily = (string)FindStaticResource("SemiBoldFont");
            header.Children.Add(heading);

            cell.View = header;
            return cell;
        }

        private object FindStaticResource(string key)
        {
            // Page resources take precedence; an application-level key missing there makes the
            // dictionary indexer throw.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }
    }
}
