/*
 * Builds the view for one menu row of the page: a tappable horizontal row holding an icon label
 * and a title label, all bound to properties of the item set as the row's binding context. Fonts,
 * sizes and converters are fetched by key through FindStaticResource, which checks the page's
 * resources before the application's.
 */
using evrenix.mobility.Touch.CustomControls;
using evrenix.mobility.UIKit;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.DemandeIntervention
{
    public partial class FicheDemandeInterventionView : CustomTabbedPage, IBasePage
    {
        private View CreateMenuItemTemplate()
        {
            var layout = new CustomTappedStackLayout
            {
                Padding = new Thickness(10d),
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.White
            };
            // The row is white at rest and light gray while pressed.
            layout.SetValue(CustomTappedStackLayout.TappedBackgroundColorProperty, Color.LightGray);
            // Command and CommandParameter come from each item's binding context, so a tap runs
            // that item's own command with its own parameter.
            layout.SetBinding(CustomTappedStackLayout.CommandProperty, new Binding("Command"));
            layout.SetBinding(CustomTappedStackLayout.CommandParameterProperty, new Binding("CommandParameter"));

            var iconLabel = new Label
            {
                FontFamily = (string)FindStaticResource("FontAwesome"),
                TextColor = Color.Black,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                FontSize = (double)FindStaticResource("MediumTextSize")
            };
            // The icon's look is set by a Style that TextToStyleConverter derives from the item's
            // Icone value.
            iconLabel.SetBinding(VisualElement.StyleProperty,
                new Binding("Icone", converter: (IValueConverter)FindStaticResource("TextToStyleConverter")));
            layout.Children.Add(iconLabel);

            var titleLabel = new Label
            {
                TextColor = Color.Black,
                FontFamily = (string)FindStaticResource("SemiBoldFont"),
                FontSize = (double)FindStaticResource("MediumTextSize"),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            titleLabel.SetBinding(Label.TextProperty,
                new Binding("Title", converter: (IValueConverter)FindStaticResource("UpperFirstCharConverter")));
            layout.Children.Add(titleLabel);

            return layout;
        }

        private object FindStaticResource(string key)
        {
            // A page-level entry wins over an application entry with the same key.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            // With the key in neither dictionary, the string casts above give null, but the double
            // casts throw.
            return null;
        }
    }
}
