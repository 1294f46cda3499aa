/*
 * Builds in code the row template for the order lines of ListeCommandeAchatView: each row is a
 * ViewCell with a thin bar on the left and a rounded card beside it. Styles, colors, fonts and
 * converters are looked up in the page's own resources first and then in the application's, so the
 * page can override shared entries. Row controls bind to the row item (its Order, IsSelected,
 * IsReadOnly and margin properties). The press and tap commands bind to the page's BindingContext
 * and get the row item as their parameter.
 */
using System.Linq;
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.CustomControls;
using evrenix.mobility.Touch.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.ReceptionAchat
{
    public partial class ListeCommandeAchatView : ContentPage, IBasePage
    {

        /// <summary>
        /// Returns the page-level entry when the page has a dictionary holding the key. Otherwise
        /// it uses the application dictionary's indexer, which throws KeyNotFoundException if the
        /// key is absent there too. Callers cast the result directly, so an entry of the wrong type
        /// fails with InvalidCastException while a cell is being built.
        /// </summary>
        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }

            return Application.Current.Resources[key];
        }

        private DataTemplate CreateOrderLineTemplate()
        {
            // The lambda runs each time the list needs a new cell, so every cell gets its own
            // controls and repeats these resource lookups. All path bindings below resolve against
            // that cell's item.
            return new DataTemplate(() =>
            {
                var cell = new ViewCell();

                var rowLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Spacing = 0
                };

                // A 4-unit-wide bar whose corner radius and margin come from the item. This lets
                // the item control how the bar lines up with its card.
                var borderView = new Xamarin.Forms.PancakeView.PancakeView
                {
                    Padding = new Thickness(0),
                    WidthRequest = 4,
                    IsClippedToBounds = true
                };
                borderView.SetBinding(Xamarin.Forms.PancakeView.PancakeView.CornerRadiusProperty, "OrderCornerRadius");
                borderView.SetBinding(View.MarginProperty, "OrderLineBorderMargin");
                borderView.Content = new BoxView
                {
                    HorizontalOptions = LayoutOptions.Fill,
                    BackgroundColor = (Color)FindResource("GrayEvrenix"),
                    VerticalOptions = LayoutOptions.Fill
                };
                rowLayout.Children.Add(borderView);

                // Takes the rest of the row width. The 10-unit radius combined with clipping trims
                // the corners of the content inside.
                var cardView = new Xamarin.Forms.PancakeView.PancakeView
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    CornerRadius = new CornerRadius(10),
                    IsClippedToBounds = true,
                    Padding = new Thickness(0),
                    MinimumHeightRequest = 75
                };
                cardView.SetBinding(View.MarginProperty, "OrderLineMargin");

                var tappedLayout = new CustomTappedStackLayout
                {
                    Style = (Style)FindResource("style_list_item_stackLayout"),
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                // With source set to the page, the path reaches the command on the page's view
                // model rather than on the item. The "." parameter binds the row item itself, so
                // both commands know which line was used.
                tappedLayout.SetBinding(CustomTappedStackLayout.PressCommandProperty, new Binding("BindingContext.SwitchSelectionModeCommand", source: this));
                tappedLayout.SetBinding(CustomTappedStackLayout.PressCommandParameterProperty, ".");
                tappedLayout.SetBinding(CustomTappedStackLayout.CommandProperty, new Binding("BindingContext.CheckCommand", source: this));
                tappedLayout.SetBinding(CustomTappedStackLayout.CommandParameterProperty, ".");

                // Three columns: 40 fixed for the checkbox, star for the text, 80 fixed for the
                // article badge. Row 0 holds the label and row 1 the quantities. The checkbox and
                // badge span both rows, so they stay vertically centred on the whole card.
                var grid = new Grid
                {
                    Style = (Style)FindResource("style_list_item_rich_grid"),
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = new GridLength(40) },
                        new ColumnDefinition { Width = GridLength.Star },
                        new ColumnDefinition { Width = new GridLength(80) }
                    },
                    RowDefinitions =
                    {
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto }
                    },
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };

                var orderLineCheckBox = new CustomCheckbox
                {
                    StyleId = "orderLineCheckBox",
                    Color = (Color)FindResource("BlueElectriqueEvrenix"),
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Start
                };
                Grid.SetColumn(orderLineCheckBox, 0);
                Grid.SetRow(orderLineCheckBox, 0);
                Grid.SetRowSpan(orderLineCheckBox, 2);
                // TwoWay writes the user's check back to the item's IsSelected. The page handler
                // is attached once per created cell, in addition to that write-back.
                orderLineCheckBox.SetBinding(CheckBox.IsCheckedProperty, "IsSelected", BindingMode.TwoWay);
                orderLineCheckBox.SetBinding(CustomCheckbox.ReadOnlyProperty, "IsReadOnly");
                orderLineCheckBox.CheckedChanged += OrderLineCheckBox_CheckedChanged;
                orderLineCheckBox.SetBinding(CustomCheckbox.CommandParameterProperty, ".");
                grid.Children.Add(orderLineCheckBox);

                var libelleLabel = new Label
                {
                    LineBreakMode = LineBreakMode.NoWrap,
                    MaxLines = 5,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.Center,
                    FontFamily = (string)FindResource("SemiBoldFont"),
                    FontSize = (double)FindResource("MediumTextSize"),
                    TextColor = Color.Black
                };
                Grid.SetColumn(libelleLabel, 1);
                Grid.SetRow(libelleLabel, 0);
                // The text is uppercased by a converter. Visibility is derived from the same
                // Libelle value through a second converter, so the label's presence follows that
                // value rather than being fixed.
                libelleLabel.SetBinding(Label.TextProperty, new Binding("Order.Libelle", converter: (IValueConverter)FindResource("ToUpperConverter")));
                libelleLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("Order.Libelle", converter: (IValueConverter)FindResource("StringEmptyBooleanConverter")));
                grid.Children.Add(libelleLabel);

                var quantityLayout = new StackLayout
                {
                    Spacing = 2,
                    Orientation = StackOrientation.Horizontal
                };
                Grid.SetColumn(quantityLayout, 1);
                Grid.SetRow(quantityLayout, 1);

                var receivedLabel = new Label
                {
                    FontFamily = (string)FindResource("RegularFont"),
                    FontSize = (double)FindResource("DefaultTextSize"),
                    TextColor = (Color)FindResource("GrayEvrenix"),
                    HorizontalTextAlignment = TextAlignment.Center
                };
                // The source is the static Trad.receptionnee value with path ".". The caption is
                // therefore the same localized text on every row, passed through the first-letter
                // converter, and not taken from the item.
                receivedLabel.SetBinding(Label.TextProperty, new Binding(".", converter: (IValueConverter)FindResource("UpperFirstCharConverter"), source: Trad.receptionnee));
                quantityLayout.Children.Add(receivedLabel);

                var quantityLabel = new Label
                {
                    LineBreakMode = LineBreakMode.TailTruncation,
                    MaxLines = 2,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.Fill,
                    FontFamily = (string)FindResource("RegularFont"),
                    FontSize = (double)FindResource("DefaultTextSize"),
                    TextColor = (Color)FindResource("GrayEvrenix")
                };
                // Formats both quantities with two decimals using the current culture. For
                // example, 3 received out of 12.5 shows "3.00 / 12.50", with the separator
                // depending on the culture.
                var quantityBinding = new MultiBinding { StringFormat = "{0:0.00} / {1:0.00}" };
                quantityBinding.Bindings.Add(new Binding("Order.QuantiteReceptionnee"));
                quantityBinding.Bindings.Add(new Binding("Order.QuantiteAchatVente"));
                quantityLabel.SetBinding(Label.TextProperty, quantityBinding);
                quantityLayout.Children.Add(quantityLabel);
                grid.Children.Add(quantityLayout);

                var articleFrame = new Frame
                {
                    IsClippedToBounds = false,
                    HasShadow = false,
                    CornerRadius = 10f,
                    Padding = new Thickness(8, 2),
                    BackgroundColor = (Color)FindResource("GrayEvrenix"),
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetColumn(articleFrame, 2);
                Grid.SetRow(articleFrame, 0);
                Grid.SetRowSpan(articleFrame, 2);
                // The badge's visibility comes from ArticleId through the same converter used for
                // Libelle. Its text (set below) is the raw ArticleId in white on the gray frame.
                articleFrame.SetBinding(VisualElement.IsVisibleProperty, new Binding("Order.ArticleId", converter: (IValueConverter)FindResource("StringEmptyBooleanConverter")));

                var articleLabel = new Label
                {
                    FontFamily = (string)FindResource("RegularFont"),
                    FontSize = (double)FindResource("DefaultTextSize"),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    TextColor = Color.White
                };
                articleLabel.SetBinding(Label.TextProperty, "Order.ArticleId");
                articleFrame.Content = articleLabel;
                grid.Children.Add(articleFrame);

                // Nesting order: grid inside the tappable layout, inside the card, which sits to
                // the right of the bar in the row. Taps anywhere on the card therefore reach the
                // tappable layout's commands.
                tappedLayout.Children.Add(grid);
                cardView.Content = tappedLayout;
                rowLayout.Children.Add(cardView);

                cell.View = rowLayout;
                return cell;
            });
        }
    }
}
