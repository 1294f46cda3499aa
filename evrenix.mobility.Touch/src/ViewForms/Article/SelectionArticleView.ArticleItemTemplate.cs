/*
 * Builds, in code, the row template for the article selection list. Each row is a ViewCell that
 * nests a frame, a swipe view, a tappable stack layout and a three-column grid. The grid shows the
 * article image, its title, reference and description, a code badge, and a store block with
 * location and stock. Row content binds to the properties of each list item, while the tap and
 * swipe commands bind through the page to its own BindingContext and receive the item as their
 * parameter. Fonts, sizes, colors, styles and converters are looked up by key through
 * FindTemplateResource, first in the page's resources and then in the application's.
 */
using evrenix.mobility.Touch.CustomControls;
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.Extensions;
using ZenriVan;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using Syncfusion.SfMaps.XForms;
using System.IO;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Article
{
    public partial class SelectionArticleView : ContentPage,IBasePage
    {
        /// <summary>
        /// The lambda passed to DataTemplate runs each time the list creates a cell, so every
        /// resource lookup and cast below happens then rather than when this method is called. A
        /// resource stored under a key with an unexpected type makes the unboxing casts such as
        /// (double) throw at cell creation.
        /// </summary>
        private DataTemplate CreateArticleItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var articleImage = new Image
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.Start,
                    WidthRequest = 25,
                    HeightRequest = 25
                };
                // The image sits in grid column 0, which is a fixed 35 units wide, so the 25 by 25
                // image leaves a small gap before the text column.
                articleImage.SetBinding(Image.SourceProperty, "ImageUrl");
                Grid.SetColumn(articleImage, 0);
                Grid.SetRow(articleImage, 0);

                var titleLabel = new Label
                {
                    FontFamily = (string)FindTemplateResource("SemiBoldFont"),
                    FontSize = (double)FindTemplateResource("MediumTextSize"),
                    TextColor = (Color)FindTemplateResource("BlueElectriqueEvrenix")
                };
                titleLabel.SetBinding(Label.TextProperty, "Title");

                var manufacturerRefLabel = new Label
                {
                    FontFamily = (string)FindTemplateResource("SemiBoldFont"),
                    FontSize = (double)FindTemplateResource("DefaultTextSize"),
                    TextColor = Color.Black
                };
                // The manufacturer reference is shown upper-cased, and its visibility is driven by
                // the same RefFabricant value run through StringEmptyBooleanConverter, so the row
                // has no blank line when the converter reports false.
                manufacturerRefLabel.SetBinding(Label.TextProperty, new Binding("RefFabricant", converter: FindTemplateConverter("ToUpperConverter")));
                manufacturerRefLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("RefFabricant", converter: FindTemplateConverter("StringEmptyBooleanConverter")));

                var descriptionTitleLabel = new Label
                {
                    TextColor = (Color)FindTemplateResource("GrayEvrenix"),
                    FontFamily = (string)FindTemplateResource("RegularFont"),
                    FontSize = (double)FindTemplateResource("SmallTextSize"),
                    Margin = new Thickness(0, 4, 0, 0)
                };
                // The "." path with Trad.description as source binds to the localized string
                // itself rather than to the row item, so the header text is the same for every
                // row. Its visibility, however, comes from the item's Description (next line), so
                // the header and the description below it appear or disappear together.
                descriptionTitleLabel.SetBinding(Label.TextProperty, new Binding(".", converter: FindTemplateConverter("ToUpperConverter"), source: Trad.description));
                descriptionTitleLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("Description", converter: FindTemplateConverter("StringEmptyBooleanConverter")));

                var descriptionLabel = new Label
                {
                    TextColor = Color.Black,
                    FontFamily = (string)FindTemplateResource("RegularFont"),
                    FontSize = (double)FindTemplateResource("MediumTextSize")
                };
                descriptionLabel.SetBinding(Label.TextProperty, "Description");
                descriptionLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("Description", converter: FindTemplateConverter("StringEmptyBooleanConverter")));

                // With Spacing 0 the four labels stack without gaps; hidden labels take no space,
                // so the block shrinks when the reference or description is missing.
                var infoLayout = new StackLayout
                {
                    Spacing = 0,
                    Orientation = StackOrientation.Vertical,
                    Children = { titleLabel, manufacturerRefLabel, descriptionTitleLabel, descriptionLabel }
                };
                Grid.SetColumn(infoLayout, 1);
                Grid.SetRow(infoLayout, 0);

                var codeLabel = new Label
                {
                    FontFamily = (string)FindTemplateResource("SemiBoldFont"),
                    FontSize = (double)FindTemplateResource("DefaultTextSize"),
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    TextColor = Color.White
                };
                codeLabel.SetBinding(Label.TextProperty, "Code");

                // The code badge goes in column 2, which is a fixed 80 units wide; EndAndExpand
                // pushes it to the right edge of that column.
                var codeFrame = new Frame
                {
                    Padding = new Thickness(5),
                    IsClippedToBounds = false,
                    HasShadow = false,
                    CornerRadius = 10,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    VerticalOptions = LayoutOptions.StartAndExpand,
                    BackgroundColor = (Color)FindTemplateResource("GrayEvrenix"),
                    Content = codeLabel
                };
                Grid.SetColumn(codeFrame, 2);
                Grid.SetRow(codeFrame, 0);

                var separator = new BoxView
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = (Color)FindTemplateResource("LightGrayEvrenix")
                };
                separator.SetBinding(VisualElement.IsVisibleProperty, new Binding("LibelleMagasin", converter: FindTemplateConverter("StringEmptyBooleanConverter")));
                Grid.SetRow(separator, 1);
                Grid.SetColumn(separator, 0);
                Grid.SetColumnSpan(separator, 3);

                // The location pin is a fixed bundled image, not bound to the item, so every row
                // with a store shows the same icon.
                var locationIcon = new Image
                {
                    Source = CreateFileImage("localisation_adresse.png"),
                    WidthRequest = 15,
                    HeightRequest = 15,
                    VerticalOptions = LayoutOptions.Center
                };

                var storeLabel = new Label
                {
                    FontSize = (double)FindTemplateResource("DefaultTextSize"),
                    FontFamily = (string)FindTemplateResource("RegularFont"),
                    TextColor = Color.Black
                };
                storeLabel.SetBinding(Label.TextProperty, new Binding("LibelleMagasin", converter: FindTemplateConverter("ToUpperConverter")));

                var storeLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Children = { locationIcon, storeLabel }
                };

                var locationTitleLabel = new Label
                {
                    FontSize = (double)FindTemplateResource("SmallTextSize"),
                    FontFamily = (string)FindTemplateResource("RegularFont"),
                    TextColor = (Color)FindTemplateResource("GrisMoyen6")
                };
                // Like the description header, this binds to the localized Trad.emplacement
                // string, upper-cased, not to the item.
                locationTitleLabel.SetBinding(Label.TextProperty, new Binding(".", converter: FindTemplateConverter("ToUpperConverter"), source: Trad.emplacement));

                var locationLabel = new Label
                {
                    TextColor = Color.Black,
                    FontSize = (double)FindTemplateResource("DefaultTextSize"),
                    FontFamily = (string)FindTemplateResource("SemiBoldFont"),
                    HorizontalOptions = LayoutOptions.Center
                };
                locationLabel.SetBinding(Label.TextProperty, new Binding("Emplacement", converter: FindTemplateConverter("ToUpperConverter")));

                // The 20-unit right margin separates the location column from the stock column
                // inside the centered horizontal layout.
                var locationLayout = new StackLayout
                {
                    Spacing = 0,
                    Orientation = StackOrientation.Vertical,
                    Margin = new Thickness(0, 0, 20, 0),
                    Children = { locationTitleLabel, locationLabel }
                };

                var stockTitleLabel = new Label
                {
                    FontFamily = (string)FindTemplateResource("RegularFont"),
                    FontSize = (double)FindTemplateResource("SmallTextSize"),
                    TextColor = (Color)FindTemplateResource("GrisMoyen6")
                };
                stockTitleLabel.SetBinding(Label.TextProperty, new Binding(".", converter: FindTemplateConverter("ToUpperConverter"), source: Trad.quantite_en_stock));

                var stockLabel = new Label
                {
                    FontSize = (double)FindTemplateResource("DefaultTextSize"),
                    FontFamily = (string)FindTemplateResource("SemiBoldFont"),
                    TextColor = Color.White
                };
                stockLabel.SetBinding(Label.TextProperty, "QuantiteStock");

                // The stock quantity is drawn as white text on a rounded blue pill. The bottom
                // margin of 5 keeps it off the row's lower edge.
                var stockFrame = new Frame
                {
                    Padding = new Thickness(5, 1),
                    Margin = new Thickness(0, 1, 0, 5),
                    IsClippedToBounds = false,
                    HasShadow = false,
                    CornerRadius = 10,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.StartAndExpand,
                    BackgroundColor = (Color)FindTemplateResource("BlueElectriqueEvrenix"),
                    Content = stockLabel
                };

                var stockLayout = new StackLayout
                {
                    Spacing = 0,
                    Orientation = StackOrientation.Vertical,
                    Children = { stockTitleLabel, stockFrame }
                };

                var detailsLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.Center,
                    Children = { locationLayout, stockLayout }
                };

                var storeDetailsLayout = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    Padding = new Thickness(5, 5, 0, 0),
                    Children = { storeLayout, detailsLayout }
                };
                // The whole store block, meaning the store name, location and stock, is hidden
                // when the converter returns false for LibelleMagasin. It takes row 2 and spans
                // all three columns, starting from column 0 by default since no column is set.
                storeDetailsLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("LibelleMagasin", converter: FindTemplateConverter("StringEmptyBooleanConverter")));
                Grid.SetRow(storeDetailsLayout, 2);
                Grid.SetColumnSpan(storeDetailsLayout, 3);

                // Columns are fixed at 35 and 80 with a star column between them. For a
                // 360-unit-wide grid the middle column gets 245, less any spacing or padding the
                // style adds. Rows 0 and 2 size to their content, and row 1 is the one-unit
                // separator.
                var grid = new Grid
                {
                    Style = (Style)FindTemplateResource("style_list_item_rich_grid"),
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = new GridLength(35) },
                        new ColumnDefinition { Width = GridLength.Star },
                        new ColumnDefinition { Width = new GridLength(80) }
                    },
                    RowDefinitions =
                    {
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = new GridLength(1) },
                        new RowDefinition { Height = GridLength.Auto }
                    }
                };
                // Placement comes from the Grid.SetRow, SetColumn and SetColumnSpan calls made
                // above; the order of these additions only decides which child is drawn on top.
                grid.Children.Add(articleImage);
                grid.Children.Add(infoLayout);
                grid.Children.Add(codeFrame);
                grid.Children.Add(separator);
                grid.Children.Add(storeDetailsLayout);

                var disabledTrigger = new DataTrigger(typeof(StackLayout))
                {
                    Binding = new Binding("SelectEnabled"),
                    Value = "False",
                    Setters = { new Setter { Property = VisualElement.OpacityProperty, Value = 0.5 } }
                };

                var tappedLayout = new CustomTappedStackLayout
                {
                    Style = (Style)FindTemplateResource("style_list_item_stackLayout")
                };
                // Inside a cell the BindingContext is the list item, so the command is reached
                // through the page itself (source: this) and its BindingContext. The "." parameter
                // then hands the tapped item to SelectArticleCommand.
                tappedLayout.SetBinding(CustomTappedStackLayout.CommandProperty, new Binding("BindingContext.SelectArticleCommand", source: this));
                tappedLayout.SetBinding(CustomTappedStackLayout.CommandParameterProperty, ".");
                tappedLayout.SetBinding(VisualElement.IsEnabledProperty, "SelectEnabled");
                tappedLayout.Triggers.Add(disabledTrigger);
                tappedLayout.Children.Add(grid);

                var cartImage = new Image
                {
                    Source = CreateFileImage("cartAdd.png"),
                    WidthRequest = 30,
                    HeightRequest = 30
                };

                var purchaseRequestLabel = new Label
                {
                    FontFamily = (string)FindTemplateResource("SemiBoldFont"),
                    FontSize = (double)FindTemplateResource("DefaultTextSize"),
                    HorizontalTextAlignment = TextAlignment.Center,
                    TextColor = (Color)FindTemplateResource("White")
                };
                // The purchase-request caption is the localized Trad.demande_achat string with its
                // first character upper-cased, independent of the item.
                purchaseRequestLabel.SetBinding(Label.TextProperty, new Binding(".", converter: FindTemplateConverter("UpperFirstCharConverter"), source: Trad.demande_achat));

                // As a column FlexLayout with centered alignment and justification, it stacks the
                // cart icon above the caption in the middle of the swipe panel.
                var swipeContent = new FlexLayout
                {
                    Direction = FlexDirection.Column,
                    BackgroundColor = (Color)FindTemplateResource("BlueEvrenix"),
                    Padding = new Thickness(10),
                    AlignItems = FlexAlignItems.Center,
                    JustifyContent = FlexJustify.Center
                };
                swipeContent.Children.Add(cartImage);
                swipeContent.Children.Add(purchaseRequestLabel);

                var purchaseRequestItem = new SwipeItemView
                {
                    Style = (Style)FindTemplateResource("style_swipeViewItem_large"),
                    Content = swipeContent
                };
                // Follows the same page-context pattern as the tap command: the swipe action calls
                // SelectArticleEnStockDACommand on the page's BindingContext with the row item as
                // parameter.
                purchaseRequestItem.SetBinding(SwipeItemView.CommandProperty, new Binding("BindingContext.SelectArticleEnStockDACommand", source: this));
                purchaseRequestItem.SetBinding(SwipeItemView.CommandParameterProperty, ".");
                purchaseRequestItem.SetBinding(VisualElement.IsVisibleProperty, "IsSwipable");

                // In Reveal mode, swiping the row left uncovers the panel and leaves it open, and
                // the command runs only when the panel is tapped.
                var rightItems = new SwipeItems { Mode = SwipeMode.Reveal };
                rightItems.Add(purchaseRequestItem);

                // The swipe view wraps the tappable layout, so a tap on the row content goes to
                // SelectArticleCommand while a horizontal swipe exposes the purchase-request item.
                var swipeView = new SwipeView
                {
                    BackgroundColor = Color.Transparent,
                    RightItems = rightItems,
                    Content = tappedLayout
                };
                swipeView.SetBinding(VisualElement.IsEnabledProperty, "IsSwipable");

                var itemFrame = new Frame
                {
                    Style = (Style)FindTemplateResource("style_list_item_frame"),
                    Content = swipeView
                };

                // The finished hierarchy is ViewCell, then the styled frame, the swipe view, the
                // tappable layout and finally the grid.
                return new ViewCell { View = itemFrame };
            });
        }

        /// <summary>
        /// Looks in the page's own Resources first, so a page-level entry overrides an
        /// application-level one with the same key. The null check guards against the page having
        /// no dictionary, and otherwise the lookup falls back to Application.Current.Resources by
        /// indexer.
        /// </summary>
        private object FindTemplateResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }

        private IValueConverter FindTemplateConverter(string key)
        {
            // The direct cast throws InvalidCastException if the resource found under the key is
            // not an IValueConverter.
            return (IValueConverter)FindTemplateResource(key);
        }

        private static FileImageSource CreateFileImage(string path)
        {
            // Produces a FileImageSource the same way the FileImage markup extension does in XAML,
            // by setting Path and calling ProvideValue, here with a null service provider.
            return ((IMarkupExtension<FileImageSource>)new FileImageExtension { Path = path }).ProvideValue(null);
        }
    }
}
