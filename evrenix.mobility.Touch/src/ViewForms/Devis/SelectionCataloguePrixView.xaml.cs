/*
 * Builds in code a catalogue-selection page. Its title bar has a back button bound to BackCommand,
 * a title and a search icon. Below sit a collapsible search zone and an article list bound to
 * ArticlesDataSource. A loading indicator and an empty-state label switch with IsLoading and
 * DataSourceEmpty. The row template must be in Resources before the ListView is created, because
 * StaticResource looks up "template-item" in page resources at that moment. Clearing the search
 * box runs SearchCommand again.
 */
using System.Linq;
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.CustomControls;
using evrenix.mobility.Touch.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Devis
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectionCataloguePrixView : ContentPage, IBasePage
    {
        private ContentPage page;
        private Xamarin.Forms.PancakeView.PancakeView SearchZone;
        private CustomSearchBarWithIcon search;
        private StackLayout content;

        public SelectionCataloguePrixView()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            page = this;
            NavigationPage.SetHasBackButton(this, false);

            // Title bar
            var titleGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(35) },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = new GridLength(35) }
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(40) }
                },
                ColumnSpacing = 2,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = StaticResource<Color>("BlueElectriqueEvrenix"),
                Margin = Device.RuntimePlatform == Device.Android || Device.RuntimePlatform == Device.UWP
                    ? new Thickness(0, 0, 15, 0)
                    : new Thickness(0)
            };

            var backLayout = new CustomTappedStackLayout
            {
                Padding = new Thickness(5),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                TappedBackgroundColor = StaticResource<Color>("BlueMarineEvrenix"),
                BackgroundColor = StaticResource<Color>("BlueEvrenix")
            };
            var backTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            backTap.SetBinding(TapGestureRecognizer.CommandProperty, "BackCommand");
            backLayout.GestureRecognizers.Add(backTap);
            backLayout.Children.Add(new Image
            {
                Margin = new Thickness(0),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                Source = FileImage("ic_back.png"),
                Scale = 0.8
            });

            var backFrame = new Frame
            {
                HasShadow = false,
                Padding = new Thickness(0),
                CornerRadius = 5,
                BackgroundColor = Color.Transparent,
                BorderColor = Color.Transparent,
                IsClippedToBounds = true,
                Content = backLayout
            };
            Grid.SetColumn(backFrame, 0);
            Grid.SetRow(backFrame, 0);
            titleGrid.Children.Add(backFrame);

            var titleLabel = new Label
            {
                FontSize = StaticResource<double>("LargeTextSize"),
                TextColor = Color.White,
                MaxLines = 2,
                LineBreakMode = LineBreakMode.TailTruncation,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center
            };
            titleLabel.SetBinding(Label.TextProperty, new Binding("Title", converter: StaticResource<IValueConverter>("UpperFirstCharConverter")));
            Grid.SetColumn(titleLabel, 1);
            Grid.SetRow(titleLabel, 0);
            titleGrid.Children.Add(titleLabel);

            var searchButtonLayout = new CustomTappedStackLayout
            {
                Padding = new Thickness(5),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                TappedBackgroundColor = StaticResource<Color>("BlueMarineEvrenix"),
                BackgroundColor = StaticResource<Color>("BlueEvrenix")
            };
            var searchTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            searchTap.Tapped += onVisibleSearch;
            searchButtonLayout.GestureRecognizers.Add(searchTap);
            searchButtonLayout.Children.Add(new Image
            {
                Source = FileImage("ic_search.png"),
                Scale = 0.8
            });

            var searchFrame = new Frame
            {
                HasShadow = false,
                Padding = new Thickness(0),
                CornerRadius = 5,
                BackgroundColor = Color.Transparent,
                BorderColor = Color.Transparent,
                IsClippedToBounds = true,
                Content = searchButtonLayout
            };
            Grid.SetColumn(searchFrame, 2);
            Grid.SetRow(searchFrame, 0);
            titleGrid.Children.Add(searchFrame);

            NavigationPage.SetTitleView(this, titleGrid);

            Resources.Add("template-item", new DataTemplate(LoadTemplateItem));

            // Page content
            var rootLayout = new AbsoluteLayout
            {
                BackgroundColor = StaticResource<Color>("LightGrayEvrenix")
            };

            var mainLayout = new StackLayout { Spacing = 0 };
            AbsoluteLayout.SetLayoutBounds(mainLayout, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(mainLayout, AbsoluteLayoutFlags.All);

            search = new CustomSearchBarWithIcon
            {
                BackgroundColor = Color.White,
                TextColor = Color.Black,
                FontSize = StaticResource<double>("MediumTextSize"),
                FontFamily = StaticResource<string>("RegularFont"),
                PlaceholderColor = Color.LightGray,
                CancelButtonColor = Color.Gray,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            search.TextChanged += Search_TextChanged;
            search.SetBinding(SearchBar.SearchCommandProperty, "SearchCommand");
            search.SetBinding(SearchBar.PlaceholderProperty, new Binding(".", converter: StaticResource<IValueConverter>("UpperFirstCharConverter"), source: Trad.recherche_liste));
            search.SetBinding(SearchBar.TextProperty, "SearchText");

            var searchBarFrame = new Frame
            {
                Margin = new Thickness(0),
                CornerRadius = 10,
                Padding = new Thickness(0),
                HasShadow = false,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsClippedToBounds = true,
                Content = search
            };

            var searchZoneLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 5,
                Padding = new Thickness(10)
            };
            searchZoneLayout.Children.Add(searchBarFrame);

            SearchZone = new Xamarin.Forms.PancakeView.PancakeView
            {
                HeightRequest = 0,
                Padding = new Thickness(0),
                BackgroundColor = StaticResource<Color>("BlueElectriqueEvrenix"),
                CornerRadius = new CornerRadius(0, 0, 10, 10),
                Content = searchZoneLayout
            };
            mainLayout.Children.Add(SearchZone);

            content = new StackLayout
            {
                BackgroundColor = StaticResource<Color>("LightGrayEvrenix"),
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            var loadingIndicator = new ActivityIndicator
            {
                Color = StaticResource<Color>("BlueElectriqueEvrenix"),
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 10),
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            loadingIndicator.SetBinding(ActivityIndicator.IsRunningProperty, "IsLoading");
            loadingIndicator.SetBinding(VisualElement.IsVisibleProperty, "IsLoading");
            content.Children.Add(loadingIndicator);

            var articlesList = new ListView(ListViewCachingStrategy.RecycleElement)
            {
                ItemTemplate = StaticResource<DataTemplate>("template-item"),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Style = StaticResource<Style>("style_list_container")
            };
            articlesList.SetBinding(ListView.ItemsSourceProperty, "ArticlesDataSource");
            articlesList.SetBinding(VisualElement.IsVisibleProperty, new Binding("DataSourceEmpty", converter: StaticResource<IValueConverter>("NegateBooleanConverter")));
            content.Children.Add(articlesList);

            var emptyLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            emptyLayout.SetBinding(VisualElement.IsVisibleProperty, "DataSourceEmpty");

            var emptyLabel = new Label
            {
                FontFamily = StaticResource<string>("SemiBoldFont"),
                FontSize = StaticResource<double>("TextHeaderSize"),
                TextColor = Color.Gray,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Start,
                HorizontalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(0, 50)
            };
            emptyLabel.SetBinding(Label.TextProperty, new Binding(".", converter: StaticResource<IValueConverter>("UpperFirstCharConverter"), source: Trad.aucun_element));
            emptyLayout.Children.Add(emptyLabel);
            content.Children.Add(emptyLayout);

            mainLayout.Children.Add(content);
            rootLayout.Children.Add(mainLayout);

            Content = rootLayout;
        }

        /// <summary>
        /// Looks up the page's own resources first so page-local entries such as "template-item"
        /// are found. Otherwise falls back to the application resources, whose indexer throws if
        /// the key is absent anywhere.
        /// </summary>
        private T StaticResource<T>(string key)
        {
            if (Resources.TryGetValue(key, out object value))
                return (T)value;
            return (T)Application.Current.Resources[key];
        }

        /// <summary>
        /// Resolves the file image through FileImageExtension, the same extension XAML uses,
        /// passing no service provider.
        /// </summary>
        private static FileImageSource FileImage(string path)
        {
            return ((IMarkupExtension<FileImageSource>)new FileImageExtension { Path = path }).ProvideValue(null);
        }
        public void ApplyOnAppearing()
        {
            // Lets callers that hold the page as IBasePage trigger the protected OnAppearing.
            OnAppearing();
        }

        /// <summary>
        /// The title-bar search icon opens or closes the search zone.
        /// </summary>
        private void onVisibleSearch(object sender, System.EventArgs e)
        {
            // Tests the rendered Height, not the request. An open zone collapses to 0, and a
            // closed one gets -1, which drops the request so the zone takes its natural height.
            SearchZone.HeightRequest = SearchZone.Height > 0 ? 0 : -1;
            // Only an opened zone takes focus, so the user can type at once.
            if (SearchZone.HeightRequest != 0) search.Focus();
        }

        /// <summary>
        /// An emptied search box shows the whole catalogue again.
        /// </summary>
        private void Search_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (string.IsNullOrEmpty(e.NewTextValue))
                (BindingContext as ViewModels.Devis.SelectionCataloguePrixViewModel)?.SearchCommand.Execute(null);
        }

        /// <summary>
        /// A catalogue row: the article and its price; a tap chooses it.
        /// </summary>
        private object LoadTemplateItem()
        {
            var cell = new TextCell();
            cell.SetBinding(TextCell.TextProperty, "Title");
            cell.SetBinding(TextCell.DetailProperty, "Description");
            // The source is the page, so the command comes from the page's view model, while "."
            // passes the tapped row item.
            cell.SetBinding(TextCell.CommandProperty, new Binding("BindingContext.SelectArticleCommand", source: this));
            cell.SetBinding(TextCell.CommandParameterProperty, ".");
            return cell;
        }
    }
}
