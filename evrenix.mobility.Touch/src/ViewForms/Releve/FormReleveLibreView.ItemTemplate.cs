/*
 * Builds the template that turns each bound item into a white padded stack holding an uppercase
 * heading from Libelle and a body text from Note. Every converter, color, size and font is looked
 * up in application resources by key and cast, so those keys must exist with matching types or
 * item creation fails.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Releve
{
    public partial class FormReleveLibreView : ContentPage, IBasePage
    {
        private DataTemplate CreateItemTemplate()
        {
            // The factory runs per displayed item, so every item gets its own layout and labels.
            var y = new DataTemplate(() =>
            {
                var oStackLayout = new StackLayout { Padding = new Thickness(10), Spacing = 5, BackgroundColor = Color.White };
                var oLabel = new Label { HorizontalOptions = LayoutOptions.StartAndExpand };
                // Both bindings read Libelle: one feeds visibility through a converter, the other
                // feeds the uppercased text.
                oLabel.SetBinding(Label.IsVisibleProperty, new Binding("Libelle", converter: (IValueConverter)App.Current.Resources["StringEmptyBooleanConverter"]));
                oLabel.SetBinding(Label.TextProperty, new Binding("Libelle", converter: (IValueConverter)App.Current.Resources["ToUpperConverter"]));
                oLabel.TextColor = (Color)App.Current.Resources["Candy2"];
                oLabel.FontSize = (double)App.Current.Resources["MediumTextSize"];
                oLabel.FontFamily = (string)App.Current.Resources["SemiBoldFont"];
                oStackLayout.Children.Add(oLabel);
                var oLabelNote = new Label {
                    TextColor = Color.Black,
                    FontSize = (double)App.Current.Resources["DefaultTextSize"],
                    FontFamily = (string)App.Current.Resources["RegularFont"] };
                // Note gets the same visibility converter, but its text is shown unconverted.
                oLabelNote.SetBinding(Label.IsVisibleProperty, new Binding("Note", converter: (IValueConverter)App.Current.Resources["StringEmptyBooleanConverter"]));
                oLabelNote.SetBinding(Label.TextProperty, new Binding("Note"));
                oStackLayout.Children.Add(oLabelNote);
                return oStackLayout;
            });
            return y;
        }
    }
}
