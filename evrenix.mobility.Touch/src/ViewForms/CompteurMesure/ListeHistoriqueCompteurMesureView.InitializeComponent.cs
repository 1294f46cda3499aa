/*
 * Builds a list page in code: a title view with back and search buttons, then a search zone over a
 * stack holding a loading indicator, the list and an empty message. The list shows when
 * DataSourceEmpty is false, through a negating converter, and the empty message shows when it is
 * true, so only one is visible. The item template must be added to page resources before the list
 * reads it through GetResource.
 */
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.CustomControls;
using evrenix.mobility.Touch.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.CompteurMesure
{
    public partial class ListeHistoriqueCompteurMesureView : ContentPage, IBasePage
    {
        /// <summary>
        /// Set to this near the end of InitializeComponent, just before it is registered under
        /// "page".
        /// </summary>
        private ListeHistoriqueCompteurMesureView page;
        /// <summary>
        /// This starts with a height of zero, which keeps the search field hidden.
        /// </summary>
        private PancakeView SearchZone;
        private StackLayout SearchBar;
        /// <summary>
        /// Edits raise Search_TextChanged, and Text is bound to SearchText on the binding context.
        /// </summary>
        private CustomSearchBarWithIcon search;
        private StackLayout content;

        private void InitializeComponent()
        {
            INameScope nameScope = new NameScope();
            NameScope.SetNameScope(this, nameScope);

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
                BackgroundColor = GetResource<Color>("BlueElectriqueEvrenix"),
                Margin = Device.RuntimePlatform == Device.Android || Device.RuntimePlatform == Device.UWP
                    ? new Thickness(0, 0, 15, 0)
                    : new Thickness(0)
            };

            var backFrame = new Frame
            {
                HasShadow = false,
                Padding = new Thickness(0),
                CornerRadius = 5f,
                BackgroundColor = Color.Transparent,
                BorderColor = Color.Transparent,
                IsClippedToBounds = true
            };
            Grid.SetColumn(backFrame, 0);
            Grid.SetRow(backFrame, 0);

            var backButton = new CustomTappedStackLayout
            {
                Padding = new Thickness(5),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                TappedBackgroundColor = GetResource<Color>("BlueMarineEvrenix"),
                BackgroundColor = GetResource<Color>("BlueEvrenix")
            };
            backButton.SetBinding(CustomTappedStackLayout.CommandProperty, "BackCommand");

            var backImage = new Image
            {
                Margin = new Thickness(0),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                Source = ((IMarkupExtension<FileImageSource>)new FileImageExtension { Path = "ic_back.png" }).ProvideValue(null),
                Scale = 0.8
            };
            backButton.Children.Add(backImage);
            backFrame.Content = backButton;
            titleGrid.Children.Add(backFrame);

            var titleLabel = new Label
            {
                FontSize = GetResource<double>("LargeTextSize"),
                TextColor = Color.White,
                MaxLines = 2,
                LineBreakMode = LineBreakMode.TailTruncation,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center
            };
            Grid.SetColumn(titleLabel, 1);
            Grid.SetRow(titleLabel, 0);
            titleLabel.SetBinding(Label.TextProperty, new Binding(".",
                converter: GetResource<IValueConverter>("UpperFirstCharConverter"),
                source: Trad.historique));
            titleGrid.Children.Add(titleLabel);

            var searchFrame = new Frame
            {
                HasShadow = false,
                Padding = new Thickness(0),
                CornerRadius = 5f,
                BackgroundColor = Color.Transparent,
                BorderColor = Color.Transparent,
                IsClippedToBounds = true
            };
            Grid.SetColumn(searchFrame, 2);
            Grid.SetRow(searchFrame, 0);

            var searchButton = new CustomTappedStackLayout
            {
                Padding = new Thickness(5),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                TappedBackgroundColor = GetResource<Color>("BlueMarineEvrenix"),
                BackgroundColor = GetResource<Color>("BlueEvrenix")
            };
            var searchTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            searchTap.Tapped += onVisibleSearch;
            searchButton.GestureRecognizers.Add(searchTap);

            var searchImage = new Image
            {
                Source = ((IMarkupExtension<FileImageSource>)new FileImageExtension { Path = "ic_search.png" }).ProvideValue(null),
                Scale = 0.8
            };
            searchButton.Children.Add(searchImage);
            searchFrame.Content = searchButton;
            titleGrid.Children.Add(searchFrame);

            NavigationPage.SetTitleView(this, titleGrid);

            // Item template
            var historyItemLoader = new HistoryItemTemplateLoader { root = this };
            var historyItemTemplate = new DataTemplate(historyItemLoader.LoadDataTemplate);
            historyItemLoader.parentValues = new object[] { historyItemTemplate, this };
            Resources.Add("template-item", historyItemTemplate);

            // Page content
            var rootLayout = new AbsoluteLayout
            {
                BackgroundColor = GetResource<Color>("LightGrayEvrenix")
            };

            var mainLayout = new StackLayout
            {
                BackgroundColor = GetResource<Color>("LightGrayEvrenix"),
                Spacing = 0
            };
            AbsoluteLayout.SetLayoutBounds(mainLayout, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(mainLayout, AbsoluteLayoutFlags.All);

            SearchZone = new PancakeView
            {
                HeightRequest = 0,
                CornerRadius = new CornerRadius(0, 0, 10, 10)
            };

            SearchBar = new StackLayout
            {
                Padding = new Thickness(10),
                Orientation = StackOrientation.Vertical,
                Spacing = 4,
                BackgroundColor = GetResource<Color>("BlueElectriqueEvrenix"),
                VerticalOptions = LayoutOptions.FillAndExpand,
                IsVisible = true
            };

            var searchFieldFrame = new Frame
            {
                CornerRadius = 10f,
                Padding = new Thickness(0),
                HasShadow = false,
                IsClippedToBounds = true
            };

            search = new CustomSearchBarWithIcon();
            search.TextChanged += Search_TextChanged;
            search.SetBinding(Xamarin.Forms.SearchBar.TextProperty, "SearchText");
            search.SetBinding(Xamarin.Forms.SearchBar.PlaceholderProperty, new Binding(".",
                converter: GetResource<IValueConverter>("UpperFirstCharConverter"),
                source: Trad.recherche_liste));
            search.BackgroundColor = Color.White;
            search.TextColor = Color.Black;
            search.FontSize = GetResource<double>("MediumTextSize");
            search.FontFamily = GetResource<string>("RegularFont");
            search.PlaceholderColor = Color.LightGray;
            search.CancelButtonColor = Color.Gray;
            search.HorizontalOptions = LayoutOptions.FillAndExpand;

            searchFieldFrame.Content = search;
            SearchBar.Children.Add(searchFieldFrame);
            SearchZone.Content = SearchBar;
            mainLayout.Children.Add(SearchZone);

            content = new StackLayout
            {
                BackgroundColor = GetResource<Color>("LightGrayEvrenix"),
                VerticalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0,
                Padding = new Thickness(0)
            };

            var loadingIndicator = new ActivityIndicator
            {
                Color = GetResource<Color>("BlueElectriqueEvrenix"),
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 10),
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            loadingIndicator.SetBinding(ActivityIndicator.IsRunningProperty, "IsLoading");
            loadingIndicator.SetBinding(VisualElement.IsVisibleProperty, "IsLoading");
            content.Children.Add(loadingIndicator);

            var historyList = new CustomCleanListView(ListViewCachingStrategy.RecycleElement);
            historyList.SetBinding(ListView.ItemsSourceProperty, "HistoryDataSource", BindingMode.OneWay);
            historyList.SetBinding(VisualElement.IsVisibleProperty, new Binding("DataSourceEmpty",
                converter: GetResource<IValueConverter>("NegateBooleanConverter")));
            historyList.VerticalOptions = LayoutOptions.FillAndExpand;
            historyList.Style = GetResource<Style>("style_list_container");
            historyList.ItemTemplate = GetResource<DataTemplate>("template-item");
            content.Children.Add(historyList);

            var emptyLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            emptyLayout.SetBinding(VisualElement.IsVisibleProperty, "DataSourceEmpty");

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
            emptyLabel.SetBinding(Label.TextProperty, new Binding(".",
                converter: GetResource<IValueConverter>("UpperFirstCharConverter"),
                source: Trad.aucun_element));
            emptyLayout.Children.Add(emptyLabel);
            content.Children.Add(emptyLayout);

            mainLayout.Children.Add(content);
            rootLayout.Children.Add(mainLayout);

            page = this;

            nameScope.RegisterName("page", this);
            if (StyleId == null) StyleId = "page";
            nameScope.RegisterName("SearchZone", SearchZone);
            if (SearchZone.StyleId == null) SearchZone.StyleId = "SearchZone";
            nameScope.RegisterName("SearchBar", SearchBar);
            if (SearchBar.StyleId == null) SearchBar.StyleId = "SearchBar";
            nameScope.RegisterName("search", search);
            if (search.StyleId == null) search.StyleId = "search";
            nameScope.RegisterName("content", content);
            if (content.StyleId == null) content.StyleId = "content";

            Content = rootLayout;
        }

        private T GetResource<T>(string key)
        {
            // Page resources are checked first so that "template-item", which is added to this
            // page, is found here; any other key falls back to application resources.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return (T)value;
            // A missing key throws here, and a wrong T fails the cast.
            return (T)Application.Current.Resources[key];
        }

        /// <summary>
        /// One reading of the history: the value read and its date.
        /// </summary>
        private sealed class HistoryItemTemplateLoader
        {
            /// <summary>
            /// Filled only after the DataTemplate exists, because the template is built from
            /// LoadDataTemplate and so must come first.
            /// </summary>
            internal object[] parentValues;
            internal ListeHistoriqueCompteurMesureView root;

            /// <summary>
            /// Runs once per cell the template creates, and reads application resources directly,
            /// so keys held only in page resources are not found here.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var layout = new StackLayout { Padding = new Thickness(10), Spacing = 2, BackgroundColor = Color.White };
                var valeur = new Label { FontFamily = (string)Application.Current.Resources["RegularFont"], FontSize = (double)Application.Current.Resources["DefaultTextSize"], TextColor = Color.Black };
                valeur.SetBinding(Label.TextProperty, new Binding("InfosValeurRelevePrecedent", converter: (IValueConverter)Application.Current.Resources["UpperFirstCharConverter"]));
                layout.Children.Add(valeur);
                var date = new Label { FontFamily = (string)Application.Current.Resources["SemiBoldFont"], FontSize = (double)Application.Current.Resources["DefaultTextSize"], TextColor = (Color)Application.Current.Resources["GrayEvrenix"] };
                // The date text comes from the converter, with "DATETIME" passed as its parameter.
                date.SetBinding(Label.TextProperty, new Binding("Persistent.DateHeure", converter: (IValueConverter)Application.Current.Resources["DateTimeToStringConverter"], converterParameter: "DATETIME"));
                layout.Children.Add(date);
                return new ViewCell { View = new Frame { Style = (Style)Application.Current.Resources["style_list_item_frame"], Content = layout } };
            }
        }
    }
}
