/*
 * Builds the document list's item template in code. The template is a padded frame around a touch
 * area. A tap runs the page's open-document command and a long press runs its menu command, each
 * with the tapped item as the parameter. Inside the touch area, a two-column grid places a styled
 * box in a zero-width column beside a stack that shows the item's bound title and description.
 * Styles, fonts, colors and the converter are resolved by FindStaticResource, which checks the
 * page's resources before the application's.
 */
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Document
{
    public partial class ListeDocumentView : ContentPage, IBasePage
    {
        private object LoadDataTemplate()
        {
            var container = new ContentView
            {
                Padding = new Thickness(10, 0, 10, 5)
            };

            var frame = new Frame
            {
                Style = (Style)FindStaticResource("style_list_item_frame"),
                Margin = new Thickness(0)
            };

            var touchArea = new StackLayout();
            touchArea.SetValue(TouchEffect.NormalBackgroundColorProperty, (Color)FindStaticResource("White"));
            touchArea.SetValue(TouchEffect.PressedBackgroundColorProperty, (Color)FindStaticResource("TappedBgColorWhiteArea"));
            // The binding source is the page, so the path reaches the page's BindingContext rather
            // than the item, which is each cell's own context.
            touchArea.SetBinding(TouchEffect.CommandProperty, new Binding("BindingContext.OpenDocumentCommand", source: this));
            // The "." path passes the bound list item itself to the open command.
            touchArea.SetBinding(TouchEffect.CommandParameterProperty, new Binding("."));
            touchArea.SetBinding(TouchEffect.LongPressCommandProperty, new Binding("BindingContext.PressedMenuCommand", source: this));
            // The long press passes the same item, so both commands receive the document that was
            // touched.
            touchArea.SetBinding(TouchEffect.LongPressCommandParameterProperty, new Binding("."));

            var grid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(0) },
                    new ColumnDefinition { Width = GridLength.Star }
                },
                RowSpacing = 0
            };
            grid.Style = (Style)FindStaticResource("style_list_item_grid");
            // This Auto row takes the height of its taller child, so the zero-width box can set a
            // floor on the item's height without taking any horizontal space.
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var minimumHeightBox = new BoxView
            {
                Style = (Style)FindStaticResource("style_boxView_minimumHeight_50")
            };
            Grid.SetColumn(minimumHeightBox, 0);
            Grid.SetRow(minimumHeightBox, 0);
            grid.Children.Add(minimumHeightBox);

            var textStack = new StackLayout
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Orientation = StackOrientation.Vertical,
                Padding = new Thickness(0),
                Margin = new Thickness(0)
            };
            Grid.SetColumn(textStack, 1);
            Grid.SetRow(textStack, 0);

            var titleLabel = new Label();
            titleLabel.SetBinding(Label.TextProperty, new Binding("Title"));
            titleLabel.FontSize = (double)FindStaticResource("MediumTextSize");
            titleLabel.FontFamily = (string)FindStaticResource("SemiBoldFont");
            titleLabel.TextColor = (Color)FindStaticResource("BlueElectriqueEvrenix");
            textStack.Children.Add(titleLabel);

            var descriptionLabel = new Label();
            descriptionLabel.SetBinding(Label.TextProperty, new Binding("Description"));
            descriptionLabel.FontSize = (double)FindStaticResource("DefaultTextSize");
            descriptionLabel.FontFamily = (string)FindStaticResource("RegularFont");
            descriptionLabel.TextColor = Color.Gray;
            // Visibility is derived from the same Description value through
            // StringEmptyBooleanConverter, so it changes from item to item.
            descriptionLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("Description", converter: (IValueConverter)FindStaticResource("StringEmptyBooleanConverter")));
            textStack.Children.Add(descriptionLabel);

            grid.Children.Add(textStack);
            touchArea.Children.Add(grid);
            frame.Content = touchArea;
            container.Content = frame;
            return container;
        }

        /// <summary>
        /// Returns null when neither dictionary has the key. The callers cast directly, so a
        /// missing double or Color throws on unboxing, while a missing Style or string is simply
        /// passed on as null.
        /// </summary>
        private object FindStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }

            // Reached only when the page has no entry for the key, so a page-level resource
            // overrides an application one with the same key.
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value;
            }

            return null;
        }
    }
}
