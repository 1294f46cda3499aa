/*
 * Builds, in code, the row template for this page's invoicing list. Each row shows a title, a
 * minus/quantity/plus editor, a thin separator and a "to be billed" checkbox column. Row-level
 * values such as Title, Quantite and IsAFacturer bind to the row item. The commands bind through
 * the page to its binding context, and each passes the row item as its parameter. Styles, colours,
 * fonts and converters are looked up by key, first in the page resources and then in the
 * application resources.
 */
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.CustomControls;
using evrenix.mobility.Touch.Extensions;
using evrenix.mobility.Touch.ViewModels.Facturation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Facturation
{
    public partial class ListeFacturationView : ContentPage
    {

        /// <summary>
        /// Looks the key up in the page's own Resources first, so a page-level entry overrides an
        /// application-wide entry with the same key. Callers cast the result directly, so the
        /// stored value must have the type each caller expects.
        /// </summary>
        private object FindResource(string key)
        {
            if (Resources.TryGetValue(key, out var value))
                return value;
            // Falls back to the application dictionary only when the page dictionary has no such
            // key.
            return Application.Current.Resources[key];
        }

        /// <summary>
        /// Produces the same FileImageSource that a XAML FileImage markup extension would, by
        /// setting its Path and calling ProvideValue with no service provider.
        /// </summary>
        private static FileImageSource LoadImage(string path)
        {
            var extension = new FileImageExtension { Path = path };
            return ((IMarkupExtension<FileImageSource>)extension).ProvideValue(null);
        }

        /// <summary>
        /// The returned template runs its factory once for every cell the list creates, so the
        /// resource lookups and bindings below are repeated for each row.
        /// </summary>
        private DataTemplate CreateFactureDetailTemplate()
        {
            return new DataTemplate(() =>
            {
                // Fetched once per cell and shared by the title label and the "to be billed"
                // label.
                var upperFirstChar = (IValueConverter)FindResource("UpperFirstCharConverter");

                var frame = new Frame
                {
                    Style = (Style)FindResource("style_list_item_frame"),
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };

                var grid = new Grid
                {
                    Style = (Style)FindResource("style_list_item_grid_2ta"),
                    ColumnSpacing = 0,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                // The three columns are the row content (Star, taking the remaining width), a
                // 1-unit separator, and a fixed 60-unit billing column that matches the
                // WidthRequest of the facturer layout.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = 1 });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = 60 });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                // Title and quantity
                var contenu = new CustomTappedStackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Orientation = StackOrientation.Horizontal,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Padding = new Thickness(10),
                    Style = (Style)FindResource("style_list_item_stackLayout")
                };
                Grid.SetColumn(contenu, 0);
                Grid.SetRow(contenu, 0);
                // The source is the page itself, so the path goes through the page's
                // BindingContext (the view model) rather than the row item. The parameter binding
                // "." then hands that command the row item.
                contenu.SetBinding(CustomTappedStackLayout.PressCommandProperty, new Binding("BindingContext.LongPressCommand", source: this));
                contenu.SetBinding(CustomTappedStackLayout.PressCommandParameterProperty, new Binding("."));

                var titre = new Label
                {
                    TextColor = Color.Black,
                    FontSize = (double)FindResource("DefaultTextSize"),
                    LineBreakMode = LineBreakMode.WordWrap,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.Start,
                    FontFamily = (string)FindResource("RegularFont")
                };
                titre.SetBinding(Label.TextProperty, new Binding("Title", converter: upperFirstChar));
                contenu.Children.Add(titre);

                // The three fixed columns (35 + 45 + 35 = 115 units) hold the minus button, the
                // 45-wide quantity entry and the plus button.
                var quantiteGrid = new Grid
                {
                    RowSpacing = 0,
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.Center
                };
                quantiteGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = 35 });
                quantiteGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = 45 });
                quantiteGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = 35 });
                quantiteGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

                var moins = new ImageButton
                {
                    Source = LoadImage("moins.png"),
                    HeightRequest = 36,
                    WidthRequest = 36,
                    CornerRadius = 18,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    BackgroundColor = (Color)FindResource("BlueElectriqueEvrenix"),
                    Padding = new Thickness(10)
                };
                Grid.SetRow(moins, 0);
                Grid.SetColumn(moins, 0);
                // Like the press command above, the decrement and increment commands live on the
                // page's view model, and each receives the row item whose button was tapped.
                moins.SetBinding(ImageButton.CommandProperty, new Binding("BindingContext.DecrementQuantityCommand", source: this));
                moins.SetBinding(ImageButton.CommandParameterProperty, new Binding("."));
                quantiteGrid.Children.Add(moins);

                var quantite = new CustomDecimalEntry
                {
                    FontSize = 15,
                    Margin = new Thickness(0),
                    HeightRequest = 40,
                    WidthRequest = 45,
                    HorizontalTextAlignment = TextAlignment.Center,
                    TextColor = Color.Black,
                    Keyboard = Keyboard.Numeric
                };
                // The entry's Text shows Quantite formatted through DecimalToStringConverter. Its
                // ValueProperty is also bound to the same Quantite property on the next line.
                quantite.SetBinding(Entry.TextProperty, new Binding("Quantite", converter: (IValueConverter)FindResource("DecimalToStringConverter")));
                quantite.SetBinding(CustomDecimalEntry.ValueProperty, new Binding("Quantite"));
                // These row and column attached properties only take effect because the entry is
                // added to quantiteGrid, not to the outer grid.
                Grid.SetRow(quantite, 0);
                Grid.SetColumn(quantite, 1);
                quantiteGrid.Children.Add(quantite);

                var plus = new ImageButton
                {
                    Source = LoadImage("plus.png"),
                    HeightRequest = 36,
                    WidthRequest = 36,
                    CornerRadius = 18,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    BackgroundColor = (Color)FindResource("BlueElectriqueEvrenix"),
                    Padding = new Thickness(10)
                };
                Grid.SetRow(plus, 0);
                Grid.SetColumn(plus, 2);
                plus.SetBinding(ImageButton.CommandProperty, new Binding("BindingContext.IncrementQuantityCommand", source: this));
                plus.SetBinding(ImageButton.CommandParameterProperty, new Binding("."));
                quantiteGrid.Children.Add(plus);

                contenu.Children.Add(quantiteGrid);
                grid.Children.Add(contenu);

                // Separator
                var separateur = new BoxView
                {
                    Color = (Color)FindResource("LightGrayEvrenix"),
                    VerticalOptions = LayoutOptions.Fill,
                    WidthRequest = 1,
                    HorizontalOptions = LayoutOptions.Start
                };
                Grid.SetColumn(separateur, 1);
                Grid.SetRow(separateur, 0);
                grid.Children.Add(separateur);

                // To be billed
                var facturer = new CustomTappedStackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    Spacing = 5,
                    WidthRequest = 60
                };
                Grid.SetColumn(facturer, 2);
                Grid.SetRow(facturer, 0);

                // Taps anywhere in the billing column, including the label, go to
                // OnToggleFacturer. The row item is set as the recognizer's CommandParameter so
                // the handler can tell which row was tapped.
                var tap = new TapGestureRecognizer();
                tap.Tapped += OnToggleFacturer;
                tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                facturer.GestureRecognizers.Add(tap);

                var libelle = new Label
                {
                    FontFamily = (string)FindResource("RegularFont"),
                    TextColor = (Color)FindResource("GrayEvrenix"),
                    FontSize = (double)FindResource("SmallTextSize"),
                    HorizontalTextAlignment = TextAlignment.Center,
                    Margin = new Thickness(0, 10, 0, 0),
                    HorizontalOptions = LayoutOptions.CenterAndExpand
                };
                // The binding source is the localized Trad.a_facturer string and the path "."
                // binds that string itself. The result is the translated label with its first
                // character converted by the shared converter.
                libelle.SetBinding(Label.TextProperty, new Binding(".", converter: upperFirstChar, source: Trad.a_facturer));
                facturer.Children.Add(libelle);

                var checkbox = new CheckBox
                {
                    Color = (Color)FindResource("GrisFonce9"),
                    HorizontalOptions = LayoutOptions.Center
                };
                // A -5 top margin pulls the checkbox up toward the label above it on Android and
                // iOS, and iOS also gets an 8-unit left offset. Other platforms keep a zero
                // margin.
                if (Device.RuntimePlatform == Device.Android)
                    checkbox.Margin = new Thickness(0, -5, 0, 0);
                else if (Device.RuntimePlatform == Device.iOS)
                    checkbox.Margin = new Thickness(8, -5, 0, 0);
                else
                    checkbox.Margin = new Thickness(0);
                // The checked state comes from the row item's IsAFacturer property, separately
                // from the tap handler wired above.
                checkbox.SetBinding(CheckBox.IsCheckedProperty, new Binding("IsAFacturer"));
                facturer.Children.Add(checkbox);

                grid.Children.Add(facturer);

                frame.Content = grid;
                // The frame is wrapped in a ViewCell because a list's item template must produce a
                // Cell rather than a bare view.
                return new ViewCell { View = frame };
            });
        }
    }
}
