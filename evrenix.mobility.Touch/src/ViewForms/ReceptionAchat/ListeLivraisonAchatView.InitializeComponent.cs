using evrenix.mobility.Engine;
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.CustomControls;
using evrenix.mobility.Touch.Extensions;
using evrenix.mobility.Touch.Services;
using evrenix.mobility.Touch.ViewModels.ReceptionAchat;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.ReceptionAchat
{
    public partial class ListeLivraisonAchatView : ContentPage, IBasePage
    {
        private StackLayout page;
        private PancakeView SearchZone;
        private CustomSearchBarWithIcon search;
        private StackLayout content;

#if VENTESCAN // the VenteScan variant's constructor: BaseSearchViewModel (Page, PreviousPage) stands nowhere in the tree
        /// <summary>
        /// Taken from BindingContext in the constructor, so the page assumes a BaseSearchViewModel
        /// was set as its context before this point; any other type throws InvalidCastException.
        /// </summary>
        BaseSearchViewModel vm;

        private void BindViewModel()
        {

            vm = (BaseSearchViewModel)BindingContext;
            vm.Page = page;

            ViewModelClear();
        }

        public void ViewModelClear()
        {
            vm.PreviousPage = null;
            vm.Libelle = Trad.bon_reception_achat;
            // Sets titleView as the title view, replacing the titleGrid that InitializeComponent
            // set earlier.
            NavigationPage.SetTitleView(this, titleView);
        }
#endif

        private void InitializeComponent()
        {
            // Title bar
            var titleGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = 35 },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = 35 }
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = 40 }
                },
                ColumnSpacing = 2,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = GetResource<Color>("BlueElectriqueEvrenix"),
                Margin = Device.RuntimePlatform == Device.Android || Device.RuntimePlatform == Device.UWP
                    ? new Thickness(0, 0, 15, 0)
                    : new Thickness(0)
            };

            var backButton = new CustomTappedStackLayout
            {
                Padding = 5,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                TappedBackgroundColor = GetResource<Color>("BlueMarineEvrenix"),
                BackgroundColor = GetResource<Color>("BlueEvrenix")
            };
            backButton.SetBinding(CustomTappedStackLayout.CommandProperty, "BackCommand");
            backButton.Children.Add(new Image
            {
                Margin = 0,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                Source = GetFileImage("ic_back.png"),
                Scale = 0.8
            });

            var backFrame = new Frame
            {
                HasShadow = false,
                Padding = 0,
                CornerRadius = 5,
                BackgroundColor = Color.Transparent,
                BorderColor = Color.Transparent,
                IsClippedToBounds = true,
                Content = backButton
            };
            Grid.SetColumn(backFrame, 0);
            Grid.SetRow(backFrame, 0);
            titleGrid.Children.Add(backFrame);

            var titleLabel = new Label
            {
                FontSize = GetResource<double>("LargeTextSize"),
                TextColor = Color.White,
                MaxLines = 2,
                LineBreakMode = LineBreakMode.TailTruncation,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center
            };
            titleLabel.SetBinding(Label.TextProperty, new Binding(Binding.SelfPath,
                converter: GetResource<IValueConverter>("UpperFirstCharConverter"),
                source: Trad.bon_reception_achat));
            Grid.SetColumn(titleLabel, 1);
            Grid.SetRow(titleLabel, 0);
            titleGrid.Children.Add(titleLabel);

            var searchButton = new CustomTappedStackLayout
            {
                Padding = 5,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                TappedBackgroundColor = GetResource<Color>("BlueMarineEvrenix"),
                BackgroundColor = GetResource<Color>("BlueEvrenix")
            };
            var searchTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            searchTap.Tapped += OnVisibleSearch;
            searchButton.GestureRecognizers.Add(searchTap);
            searchButton.Children.Add(new Image
            {
                Source = GetFileImage("ic_search.png"),
                Scale = 0.8
            });

            var searchFrame = new Frame
            {
                HasShadow = false,
                Padding = 0,
                CornerRadius = 5,
                BackgroundColor = Color.Transparent,
                BorderColor = Color.Transparent,
                IsClippedToBounds = true,
                Content = searchButton
            };
            Grid.SetColumn(searchFrame, 2);
            Grid.SetRow(searchFrame, 0);
            titleGrid.Children.Add(searchFrame);

            NavigationPage.SetTitleView(this, titleGrid);

            // Item template
            var itemTemplate = new DataTemplate(LoadLivraisonTemplate);
            Resources.Add("template-item", itemTemplate);

            // Page content
            var root = new AbsoluteLayout
            {
                BackgroundColor = GetResource<Color>("LightGrayEvrenix")
            };

            page = new StackLayout
            {
                BackgroundColor = GetResource<Color>("LightGrayEvrenix"),
                Spacing = 0
            };
            AbsoluteLayout.SetLayoutBounds(page, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(page, AbsoluteLayoutFlags.All);

            SearchZone = new PancakeView
            {
                HeightRequest = 0,
                Padding = 0,
                BackgroundColor = GetResource<Color>("BlueElectriqueEvrenix"),
                CornerRadius = new CornerRadius(0, 0, 10, 10)
            };

            var searchBarFrame = new Frame
            {
                Margin = 10,
                CornerRadius = 10,
                Padding = 0,
                HasShadow = false,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsClippedToBounds = true
            };

            search = new CustomSearchBarWithIcon
            {
                BackgroundColor = Color.White,
                TextColor = Color.Black,
                FontSize = GetResource<double>("MediumTextSize"),
                FontFamily = GetResource<string>("RegularFont"),
                PlaceholderColor = Color.LightGray,
                CancelButtonColor = Color.Gray,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            search.TextChanged += Search_TextChanged;
            search.SetBinding(SearchBar.SearchCommandProperty, "SearchCommand");
            search.SetBinding(SearchBar.PlaceholderProperty, new Binding(Binding.SelfPath,
                converter: GetResource<IValueConverter>("UpperFirstCharConverter"),
                source: Trad.recherche_liste));
            search.SetBinding(SearchBar.TextProperty, "SearchText");

            searchBarFrame.Content = search;
            SearchZone.Content = searchBarFrame;
            page.Children.Add(SearchZone);

            content = new StackLayout
            {
                BackgroundColor = GetResource<Color>("LightGrayEvrenix"),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0,
                Margin = 0,
                Padding = 0
            };

            var loadingIndicator = new ActivityIndicator
            {
                Color = GetResource<Color>("BlueElectriqueEvrenix"),
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            loadingIndicator.SetBinding(VisualElement.IsVisibleProperty, "IsLoading");
            loadingIndicator.SetBinding(ActivityIndicator.IsRunningProperty, "IsLoading");
            content.Children.Add(loadingIndicator);

            var listView = new CustomCleanListView(ListViewCachingStrategy.RecycleElementAndDataTemplate)
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                IsPullToRefreshEnabled = true,
                Style = GetResource<Style>("style_list_container"),
                ItemTemplate = itemTemplate,
                RefreshControlColor = GetResource<Color>("BlueElectriqueEvrenix")
            };
            listView.SetBinding(ListView.ItemsSourceProperty, "DataSource");
            listView.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsDataSourceEmpty",
                converter: GetResource<IValueConverter>("NegateBooleanConverter")));
            listView.SetBinding(ListView.IsRefreshingProperty, "IsRefreshing");
            listView.SetBinding(ListView.RefreshCommandProperty, "SynchroCommand");
            content.Children.Add(listView);

            var emptyZone = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            emptyZone.SetBinding(VisualElement.IsVisibleProperty, "IsDataSourceEmpty");

            var emptyLabel = new Label
            {
                FontFamily = GetResource<string>("SemiBoldFont"),
                FontSize = GetResource<double>("TextHeaderSize"),
                TextColor = Color.Gray,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Start,
                HorizontalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(0, 50)
            };
            emptyLabel.SetBinding(Label.TextProperty, new Binding(Binding.SelfPath,
                converter: GetResource<IValueConverter>("UpperFirstCharConverter"),
                source: Trad.aucun_element));
            emptyZone.Children.Add(emptyLabel);
            content.Children.Add(emptyZone);

            page.Children.Add(content);
            root.Children.Add(page);
            Content = root;
        }

        private static T GetResource<T>(string key)
        {
            // A missing key in the application resources throws instead of returning a default
            // value.
            return (T)Application.Current.Resources[key];
        }

        private static ImageSource GetFileImage(string path)
        {
            return ((IMarkupExtension<FileImageSource>)new FileImageExtension { Path = path }).ProvideValue(null);
        }

        #region Interface
        private async void OnBack(object sender, System.EventArgs e)
        {
           await Navigation.PopAsync(App.DEFAULT_ANIMATED);
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            // Only half the search bar's height is reserved, and the negative top padding pulls
            // the bar up by that same half. With a 60-unit bar the zone is 30 tall and shifted up
            // 30.
            var heightSearch = search.Height * 50 / 100;//On remonte 50% de la hauteur du SearchBar
            SearchZone.HeightRequest = heightSearch;
            SearchZone.Padding = new Thickness(0, -heightSearch, 0, 0);
        }
        #endregion
    }
}
