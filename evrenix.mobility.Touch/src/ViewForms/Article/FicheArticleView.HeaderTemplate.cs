/*
 * Builds in code the header view for an article page. It is a white grid with one auto-height row
 * and two columns: on the left, a vertical stack of three text labels, and on the right, a rounded
 * status badge. Every label takes its text from a property path on whatever BindingContext the
 * returned grid later receives. Fonts, sizes, colours and converters are looked up by key in the
 * application's resources on each call, so each call builds a fresh, unshared view tree.
 */
using Xamarin.Forms;

namespace evrenix.mobility.Touch.ViewForms.Article
{
    public partial class FicheArticleView : ContentPage, IBasePage
    {
        private sealed class ArticleHeaderTemplate
        {
            internal object LoadDataTemplate()
            {
                // The star column takes whatever width the auto column leaves, so the badge keeps
                // its natural size and the text stack shrinks or grows with the page.
                var grid = new Grid { Padding = 10, BackgroundColor = Color.White, RowDefinitions = { new RowDefinition { Height = GridLength.Auto } }, ColumnDefinitions = { new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }, new ColumnDefinition { Width = GridLength.Auto } } };

                var stackReference = new StackLayout { Orientation = StackOrientation.Vertical, VerticalOptions = LayoutOptions.FillAndExpand, Spacing = 0 };
                Grid.SetColumn(stackReference, 0);
                Grid.SetRow(stackReference, 0);
                // Direct casts on resource values throw InvalidCastException if a key holds a
                // different type. The converters below use as, so a mistyped converter just
                // becomes null and the raw value is shown.
                var lblReference = new Label { FontFamily = (string)Application.Current.Resources["SemiBoldFont"], FontSize = (double)Application.Current.Resources["MediumTextSize"], TextColor = (Color)Application.Current.Resources["BlueElectriqueEvrenix"] };
                lblReference.SetBinding(Label.TextProperty, new Binding("Statut", converter: (Application.Current.Resources["UpperFirstCharConverter"] as IValueConverter)));
                var lblLibelle = new Label { FontFamily = (string)Application.Current.Resources["RegularFont"], FontSize = (double)Application.Current.Resources["MediumTextSize"], TextColor = Color.Black, HorizontalOptions = LayoutOptions.FillAndExpand };
                lblLibelle.SetBinding(Label.TextProperty, new Binding("Title", converter: (Application.Current.Resources["ToUpperConverter"] as IValueConverter)));

                var lblDescription = new Label { FontFamily = (string)Application.Current.Resources["RegularFontItalic"], FontSize = (double)Application.Current.Resources["MediumTextSize"], TextColor = (Color)Application.Current.Resources["GrayEvrenix"], HorizontalOptions = LayoutOptions.FillAndExpand };
                lblDescription.SetBinding(Label.TextProperty, new Binding("Description", converter: (Application.Current.Resources["ToUpperConverter"] as IValueConverter)));
                // Text and visibility both come from the one Description path, so they update
                // together when that property changes.
                lblDescription.SetBinding(VisualElement.IsVisibleProperty, new Binding("Description", converter: (Application.Current.Resources["StringEmptyBooleanConverter"] as IValueConverter)));
                stackReference.Children.Add(lblReference);
                stackReference.Children.Add(lblLibelle);
                stackReference.Children.Add(lblDescription);

                grid.Children.Add(stackReference);

                // Center keeps the badge vertically centred against the taller left-hand stack.
                var stackStatut = new StackLayout { Orientation = StackOrientation.Vertical, VerticalOptions = LayoutOptions.Center, Spacing = 0 };
                Grid.SetColumn(stackStatut, 1);
                Grid.SetRow(stackStatut, 0);
                // A 7/2 horizontal/vertical padding with corner radius 10 gives the badge its pill
                // shape.
                var frameStatus = new Frame { HasShadow = false, IsClippedToBounds = false, Padding = new Thickness(7, 2, 7, 2), CornerRadius = 10F, BackgroundColor = (Color)Application.Current.Resources["BlueEvrenix"], };
                var lblStatus = new Label { FontSize = (double)Application.Current.Resources["DefaultTextSize"], FontFamily = (string)Application.Current.Resources["SemiBoldFont"], HorizontalOptions = LayoutOptions.CenterAndExpand, TextColor = Color.White };
                // No converter here, so SubTitle is shown exactly as bound.
                lblStatus.SetBinding(Label.TextProperty, new Binding("SubTitle"));
                frameStatus.Content = lblStatus;
                stackStatut.Children.Add(frameStatus);
                grid.Children.Add(stackStatut);

                // The return type is object, so callers must cast it back to a view.
                return grid;
            }
        }
    }
}
