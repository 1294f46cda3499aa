/*
 * Builds, in code, the list-row template for repairable article exit items on the article page,
 * with a resource lookup that checks page resources before application resources. Each row is a
 * frame around a separator and a one-row, three-column grid holding an icon, the bound title and a
 * check mark. Taps and long presses go through TouchEffect to commands on the page's binding
 * context, with the row's item as parameter. Rows are disabled while the item reports
 * IsListArticlesReadOnly.
 */
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using evrenix.mobility.Touch.Extensions;

namespace evrenix.mobility.Touch.ViewForms.Article
{
    public partial class FicheArticleView : ContentPage, IBasePage
    {
        /// <summary>
        /// Each realized item runs the factory lambda once, so every row gets its own frame and
        /// child views rather than sharing instances.
        /// </summary>
        private DataTemplate CreateSortieArticleReparableTemplate()
        {
            return new DataTemplate(() =>
            {
                var frame = new Frame
                {
                    IsClippedToBounds = true,
                    HasShadow = false,
                    Padding = new Thickness(0),
                    Margin = new Thickness(3, 0, 3, 0)
                };

                var stackLayout = new StackLayout
                {
                    VerticalOptions = LayoutOptions.Center,
                    Padding = new Thickness(0, 0, 0, 5)
                };
                // The resource lookup returns object, so these casts throw if a key maps to a
                // value of another type.
                stackLayout.SetValue(TouchEffect.NormalBackgroundColorProperty, (Color)FindTemplateResource("White"));
                stackLayout.SetValue(TouchEffect.PressedBackgroundColorProperty, (Color)FindTemplateResource("TappedBgColorWhiteArea"));
                // With source set to the page, the path resolves against the page rather than the
                // row item, so "BindingContext." reaches the page's view model.
                stackLayout.SetBinding(TouchEffect.CommandProperty, new Binding("BindingContext.SortieArticleReparableCommand", source: this));
                // The "." path passes the row's own item as the command parameter.
                stackLayout.SetBinding(TouchEffect.CommandParameterProperty, new Binding("."));
                stackLayout.SetBinding(TouchEffect.LongPressCommandProperty, new Binding("BindingContext.SortieArticleReparableLongPressCommand", source: this));
                stackLayout.SetBinding(TouchEffect.LongPressCommandParameterProperty, new Binding("."));
                // This binding has no source, so it reads the flag from the row item; the
                // converter inverts it, and true disables the row.
                stackLayout.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsListArticlesReadOnly", converter: (IValueConverter)FindTemplateResource("NegateBooleanConverter")));

                var boxView = new BoxView
                {
                    Style = (Style)FindTemplateResource("style_accordion_content_separator_bv")
                };
                stackLayout.Children.Add(boxView);

                // Two fixed 35-unit side columns frame a star column that takes all remaining
                // width, so long titles squeeze only the middle.
                var grid = new Grid
                {
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = 35 },
                        new ColumnDefinition { Width = GridLength.Star },
                        new ColumnDefinition { Width = 35 }
                    },
                    RowDefinitions =
                    {
                        new RowDefinition { Height = 25 }
                    },
                    VerticalOptions = LayoutOptions.Center
                };

                // The markup extension is called directly with no service provider to turn the
                // file path into an image source.
                IMarkupExtension<FileImageSource> imageExtension = new FileImageExtension { Path = "article_bleu.png" };
                var image = new Image
                {
                    Source = imageExtension.ProvideValue(null),
                    Margin = new Thickness(5, 0, 0, 0),
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    WidthRequest = 20.0
                };
                Grid.SetRow(image, 0);
                Grid.SetColumn(image, 0);
                grid.Children.Add(image);

                var stackLayout2 = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    Spacing = 0.0,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetRow(stackLayout2, 0);
                Grid.SetColumn(stackLayout2, 1);

                var label = new Label
                {
                    VerticalOptions = LayoutOptions.Center,
                    FontSize = (double)FindTemplateResource("DefaultTextSize"),
                    FontFamily = (string)FindTemplateResource("SemiBoldFont"),
                    TextColor = (Color)FindTemplateResource("BlueMarineEvrenix")
                };
                label.SetBinding(Label.TextProperty, new Binding("Title"));
                stackLayout2.Children.Add(label);
                grid.Children.Add(stackLayout2);

                var label2 = new Label
                {
                    Style = (Style)FindTemplateResource("fa-check"),
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.Center,
                    TextColor = (Color)FindTemplateResource("Green"),
                    FontSize = (double)FindTemplateResource("StrongTextSize")
                };
                Grid.SetColumn(label2, 2);
                Grid.SetRow(label2, 0);
                // The check mark shows only while the item's Focused value is true.
                label2.SetBinding(VisualElement.IsVisibleProperty, new Binding("Focused"));
                grid.Children.Add(label2);

                stackLayout.Children.Add(grid);
                frame.Content = stackLayout;
                return frame;
            });
        }

        /// <summary>
        /// A key defined on the page wins over the same key at application level.
        /// </summary>
        private object FindTemplateResource(string key)
        {
            // The page's Resources may be null when no dictionary was set, hence the check before
            // TryGetValue.
            if (Resources != null && Resources.TryGetValue(key, out object value))
            {
                return value;
            }
            // A key found in neither dictionary makes this indexer throw, which surfaces while a
            // row is being built.
            return Application.Current.Resources[key];
        }
    }
}
