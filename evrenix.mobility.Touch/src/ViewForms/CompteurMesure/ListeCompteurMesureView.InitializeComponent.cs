/*
 * Builds the meter list page in code. A three-column title bar carries the back command and a
 * search toggle. A search zone stays collapsed at height 0, and a content stack holds a loading
 * indicator, the meter list and an empty message. The list and the empty message both bind to
 * DataSourceEmpty, one through NegateBooleanConverter, so only one shows at a time. The search box
 * feeds the SearchText property, and each row reaches OpenCompteurCommand through the page.
 * Resources are read from the page dictionary first, then from the application dictionary.
 */
using evrenix.mobility.Touch.CustomControls;
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.Extensions;

using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.CompteurMesure
{
    public partial class ListeCompteurMesureView : ContentPage, IBasePage
    {
        /// <summary>
        /// These are assigned only in InitializeComponent and keep the page, the search controls
        /// and the content stack reachable after construction.
        /// </summary>
        private ContentPage page;
        /// <summary>
        /// The PancakeView is created with a height of 0, so it takes no space until its height is
        /// changed.
        /// </summary>
        private PancakeView SearchZone;
        private StackLayout SearchBar;
        private CustomSearchBarWithIcon search;
        private StackLayout content;

        /// <summary>
        /// Builds the page in code. The "template-item" template must be added to the page
        /// resources before the list fetches it through FindResource. The search zone starts with a
        /// height of 0, so it stays hidden until it is shown.
        /// </summary>
        private void InitializeComponent()
        {
            page = this;
            NavigationPage.SetHasBackButton(this, false);

            // Title bar
            var titleGrid = new Grid
            {
                ColumnDefinitions = (ColumnDefinitionCollection)new ColumnDefinitionCollectionTypeConverter().ConvertFromInvariantString("35,*,35"),
                RowDefinitions = (RowDefinitionCollection)new RowDefinitionCollectionTypeConverter().ConvertFromInvariantString("40"),
                ColumnSpacing = 2,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = (Color)FindResource("BlueElectriqueEvrenix"),
                Margin = new OnPlatform<Thickness>
                {
                    Platforms =
                    {
                        new On { Platform = new[] { "iOS" }, Value = new Thickness(0, 0, 0, 0) },
                        new On { Platform = new[] { "Android", "UWP" }, Value = new Thickness(0, 0, 15, 0) }
                    }
                }
            };

            var backFrame = CreateHeaderFrame();
            var backButton = CreateHeaderButton();
            backButton.SetBinding(CustomTappedStackLayout.CommandProperty, new Binding("BackCommand"));
            backButton.Children.Add(new Image
            {
                Margin = new Thickness(0),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                Source = LoadImage("ic_back.png"),
                Scale = 0.8
            });
            backFrame.Content = backButton;
            Grid.SetColumn(backFrame, 0);
            Grid.SetRow(backFrame, 0);
            titleGrid.Children.Add(backFrame);

            var titleLabel = new Label
            {
                FontSize = (double)FindResource("LargeTextSize"),
                TextColor = Color.White,
                MaxLines = 2,
                LineBreakMode = LineBreakMode.TailTruncation,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center
            };
            titleLabel.SetBinding(Label.TextProperty, new Binding(".", converter: (IValueConverter)FindResource("UpperFirstCharConverter"), source: Trad.compteurs));
            Grid.SetColumn(titleLabel, 1);
            Grid.SetRow(titleLabel, 0);
            titleGrid.Children.Add(titleLabel);

            var searchFrame = CreateHeaderFrame();
            var searchButton = CreateHeaderButton();
            var searchTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            searchTap.Tapped += onVisibleSearch;
            searchButton.GestureRecognizers.Add(searchTap);
            searchButton.Children.Add(new Image
            {
                Source = LoadImage("ic_search.png"),
                Scale = 0.8
            });
            searchFrame.Content = searchButton;
            Grid.SetColumn(searchFrame, 2);
            Grid.SetRow(searchFrame, 0);
            titleGrid.Children.Add(searchFrame);

            NavigationPage.SetTitleView(this, titleGrid);

            Resources.Add("template-item", new DataTemplate(CreateItemTemplate));

            // Page content
            var rootLayout = new AbsoluteLayout
            {
                BackgroundColor = (Color)FindResource("LightGrayEvrenix")
            };

            var mainLayout = new StackLayout
            {
                BackgroundColor = (Color)FindResource("LightGrayEvrenix"),
                Spacing = 0
            };
            AbsoluteLayout.SetLayoutBounds(mainLayout, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(mainLayout, AbsoluteLayoutFlags.All);

            SearchZone = new PancakeView
            {
                HeightRequest = 0,
                CornerRadius = (CornerRadius)new CornerRadiusTypeConverter().ConvertFromInvariantString("0,0,10,10")
            };

            SearchBar = new StackLayout
            {
                Padding = new Thickness(10),
                Orientation = StackOrientation.Vertical,
                Spacing = 4,
                BackgroundColor = (Color)FindResource("BlueElectriqueEvrenix"),
                VerticalOptions = LayoutOptions.FillAndExpand,
                IsVisible = true
            };

            var searchBarFrame = new Frame
            {
                CornerRadius = 10,
                Padding = new Thickness(0),
                HasShadow = false,
                IsClippedToBounds = true
            };

            search = new CustomSearchBarWithIcon
            {
                BackgroundColor = Color.White,
                TextColor = Color.Black,
                FontSize = (double)FindResource("MediumTextSize"),
                FontFamily = (string)FindResource("RegularFont"),
                PlaceholderColor = Color.LightGray,
                CancelButtonColor = Color.Gray,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            search.TextChanged += Search_TextChanged;
            search.SetBinding(Xamarin.Forms.SearchBar.TextProperty, new Binding("SearchText"));
            search.SetBinding(Xamarin.Forms.SearchBar.PlaceholderProperty, new Binding(".", converter: (IValueConverter)FindResource("UpperFirstCharConverter"), source: Trad.recherche_liste));

            searchBarFrame.Content = search;
            SearchBar.Children.Add(searchBarFrame);
            SearchZone.Content = SearchBar;
            mainLayout.Children.Add(SearchZone);

            content = new StackLayout
            {
                BackgroundColor = (Color)FindResource("LightGrayEvrenix"),
                VerticalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0,
                Padding = new Thickness(0)
            };

            var loadingIndicator = new ActivityIndicator
            {
                Color = (Color)FindResource("BlueElectriqueEvrenix"),
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 10),
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            loadingIndicator.SetBinding(ActivityIndicator.IsRunningProperty, new Binding("IsLoading"));
            loadingIndicator.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsLoading"));
            content.Children.Add(loadingIndicator);

            var compteursList = new CustomCleanListView(ListViewCachingStrategy.RecycleElement);
            compteursList.SetBinding(ListView.ItemsSourceProperty, new Binding("CompteursDataSource", BindingMode.OneWay));
            compteursList.SetBinding(VisualElement.IsVisibleProperty, new Binding("DataSourceEmpty", converter: (IValueConverter)FindResource("NegateBooleanConverter")));
            compteursList.Style = (Style)FindResource("style_list_container");
            compteursList.ItemTemplate = (DataTemplate)FindResource("template-item");
            compteursList.VerticalOptions = LayoutOptions.FillAndExpand;
            content.Children.Add(compteursList);

            var emptyLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            emptyLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("DataSourceEmpty"));

            var emptyLabel = new Label
            {
                FontFamily = (string)FindResource("SemiBoldFont"),
                FontSize = (double)FindResource("TextHeaderSize"),
                TextColor = Color.Gray,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Start,
                HorizontalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(0, 50)
            };
            emptyLabel.SetBinding(Label.TextProperty, new Binding(".", converter: (IValueConverter)FindResource("UpperFirstCharConverter"), source: Trad.aucun_element));
            emptyLayout.Children.Add(emptyLabel);
            content.Children.Add(emptyLayout);

            mainLayout.Children.Add(content);
            rootLayout.Children.Add(mainLayout);

            Content = rootLayout;
        }

        /// <summary>
        /// One meter row: label, unit and previous reading; a tap opens the meter through the
        /// page's OpenCompteurCommand.
        /// </summary>
        private object CreateItemTemplate()
        {
            // DataTemplate calls this for every cell it creates. With RecycleElement caching,
            // cells are reused and only their BindingContext changes, so everything item-specific
            // must come through bindings.
            var row = new CustomTappedStackLayout
            {
                Padding = new Thickness(10),
                Spacing = 2,
                BackgroundColor = Color.White,
                TappedBackgroundColor = (Color)FindResource("GrisClair4")
            };
            // The source is the page, because inside a cell the BindingContext is the meter item.
            // The command is therefore read from the page's BindingContext.
            row.SetBinding(CustomTappedStackLayout.CommandProperty, new Binding("BindingContext.OpenCompteurCommand", source: this));
            // The parameter is the item itself, so the command receives the tapped meter.
            row.SetBinding(CustomTappedStackLayout.CommandParameterProperty, new Binding("."));

            var libelle = new Label { FontFamily = (string)FindResource("SemiBoldFont"), FontSize = (double)FindResource("MediumTextSize"), TextColor = (Color)FindResource("BlueElectriqueEvrenix") };
            libelle.SetBinding(Label.TextProperty, new Binding("Libelle", converter: (IValueConverter)FindResource("UpperFirstCharConverter")));
            row.Children.Add(libelle);

            var unite = new Label { FontFamily = (string)FindResource("RegularFont"), FontSize = (double)FindResource("DefaultTextSize"), TextColor = Color.Black };
            unite.SetBinding(Label.TextProperty, new Binding("Unite"));
            // Visibility is computed from Unite through StringEmptyBooleanConverter, so the line
            // follows the item's unit text.
            unite.SetBinding(VisualElement.IsVisibleProperty, new Binding("Unite", converter: (IValueConverter)FindResource("StringEmptyBooleanConverter")));
            row.Children.Add(unite);

            var precedent = new Label { FontFamily = (string)FindResource("RegularFont"), FontSize = (double)FindResource("DefaultTextSize"), TextColor = Color.Gray };
            precedent.SetBinding(Label.TextProperty, new Binding("InfosRelevePrecedent"));
            precedent.SetBinding(VisualElement.IsVisibleProperty, new Binding("InfosRelevePrecedent", converter: (IValueConverter)FindResource("StringEmptyBooleanConverter")));
            row.Children.Add(precedent);

            // ListView needs a Cell, so the row goes into a styled frame inside a ViewCell.
            return new ViewCell { View = new Frame { Style = (Style)FindResource("style_list_item_frame"), Content = row } };
        }

        /// <summary>
        /// Clips to its bounds so the button's background keeps the rounded corners of the frame.
        /// </summary>
        private Frame CreateHeaderFrame()
        {
            return new Frame
            {
                HasShadow = false,
                Padding = new Thickness(0),
                CornerRadius = 5,
                BackgroundColor = Color.Transparent,
                BorderColor = Color.Transparent,
                IsClippedToBounds = true
            };
        }

        private CustomTappedStackLayout CreateHeaderButton()
        {
            // Normal and pressed colours come from resources; the button is start-aligned and
            // centred vertically in its frame.
            return new CustomTappedStackLayout
            {
                Padding = new Thickness(5),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                TappedBackgroundColor = (Color)FindResource("BlueMarineEvrenix"),
                BackgroundColor = (Color)FindResource("BlueEvrenix")
            };
        }

        private static FileImageSource LoadImage(string path)
        {
            // Builds the image source through the markup extension directly, passing no service
            // provider.
            return ((IMarkupExtension<FileImageSource>)new FileImageExtension { Path = path }).ProvideValue(null);
        }

        /// <summary>
        /// Page resources take precedence over application resources with the same key.
        /// </summary>
        private object FindResource(string key)
        {
            // This is how "template-item", added to the page dictionary just before the list reads
            // it, is found here.
            if (Resources.TryGetValue(key, out var value))
                return value;
            // Keys absent from both dictionaries fall through to the application dictionary's
            // indexer.
            return Application.Current.Resources[key];
        }
    }
}
