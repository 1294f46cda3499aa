/*
 * Builds the intervention selection page in code. A custom title bar holds the back and search
 * buttons, and a collapsed search zone sits above the list. The list's rows come from
 * CreateInterventionCell, and an empty message and a loading overlay follow ItemsSourceEmpty and
 * IsLoading. The search bar runs SearchCommand with its own current text as the parameter. Its
 * TextChanged event, and the tap on the search button, go to handlers on this page.
 */
using evrenix.mobility.Touch.CustomControls;
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Intervention
{
    public partial class SelectionInterventionView : ContentPage, IBasePage
    {
        /// <summary>
        /// Set to this page in InitializeComponent.
        /// </summary>
        private ContentPage page;
        /// <summary>
        /// Built with HeightRequest 0, so the search frame inside it starts collapsed.
        /// </summary>
        private Xamarin.Forms.PancakeView.PancakeView SearchZone;
        private CustomSearchBarWithIcon search;

        /// <summary>
        /// One intervention row: number, status, equipment, client and address; a tap selects it
        /// through the page's SelectInterventionCommand.
        /// </summary>
        private ViewCell CreateInterventionCell()
        {
            var row = new CustomTappedStackLayout
            {
                Padding = new Thickness(10),
                Spacing = 2,
                BackgroundColor = Color.White,
                TappedBackgroundColor = FromResources<Color>("GrisClair4")
            };
            // The binding source is the page, not the row, because the row's BindingContext is the
            // intervention item; this path reaches the page view model's command.
            row.SetBinding(CustomTappedStackLayout.CommandProperty, new Binding("BindingContext.SelectInterventionCommand", source: this));
            // The path "." passes the tapped intervention item itself as the command parameter.
            row.SetBinding(CustomTappedStackLayout.CommandParameterProperty, new Binding("."));
            // Five labels in this order; only NumeroIntervention is styled semi-bold, medium-sized
            // and blue, the others regular and black.
            foreach (var path in new[] { "NumeroIntervention", "StatutIntervention", "ParcLibelle", "ClientLibelle", "AdresseLibelle" })
            {
                var label = new Label
                {
                    FontFamily = FromResources<string>(path == "NumeroIntervention" ? "SemiBoldFont" : "RegularFont"),
                    FontSize = FromResources<double>(path == "NumeroIntervention" ? "MediumTextSize" : "DefaultTextSize"),
                    TextColor = path == "NumeroIntervention" ? FromResources<Color>("BlueElectriqueEvrenix") : Color.Black
                };
                label.SetBinding(Label.TextProperty, new Binding(path));
                // Visibility is converted from the same path as the text, so each line's
                // visibility follows its own value.
                label.SetBinding(VisualElement.IsVisibleProperty, new Binding(path, converter: FromResources<IValueConverter>("StringEmptyBooleanConverter")));
                row.Children.Add(label);
            }
            return new ViewCell { View = new Frame { Style = FromResources<Style>("style_list_item_frame"), Content = row } };
        }

        /// <summary>
        /// Throws if the key is missing or the resource is of another type.
        /// </summary>
        private static T FromResources<T>(string key)
        {
            return (T)Application.Current.Resources[key];
        }

        /// <summary>
        /// Runs the FileImageExtension markup extension directly with no service provider to get an
        /// image source from a file path.
        /// </summary>
        private static FileImageSource ImageFromFile(string path)
        {
            return ((IMarkupExtension<FileImageSource>)new FileImageExtension { Path = path }).ProvideValue(null);
        }

        /// <summary>
        /// The loading overlay is added to rootLayout last so it draws above the list and the empty
        /// message.
        /// </summary>
        private void InitializeComponent()
        {
            page = this;
            NavigationPage.SetHasBackButton(this, false);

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
                BackgroundColor = FromResources<Color>("BlueElectriqueEvrenix"),
                Margin = Device.RuntimePlatform == Device.Android || Device.RuntimePlatform == Device.UWP
                    ? new Thickness(0, 0, 15, 0)
                    : new Thickness(0)
            };

            var backButton = new CustomTappedStackLayout
            {
                Padding = 5,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                TappedBackgroundColor = FromResources<Color>("BlueMarineEvrenix"),
                BackgroundColor = FromResources<Color>("BlueEvrenix")
            };
            backButton.SetBinding(CustomTappedStackLayout.CommandProperty, "BackCommand");
            backButton.Children.Add(new Image
            {
                Margin = 0,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                Source = ImageFromFile("ic_back.png"),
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
                FontSize = FromResources<double>("LargeTextSize"),
                TextColor = Color.White,
                MaxLines = 2,
                LineBreakMode = LineBreakMode.TailTruncation,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center
            };
            titleLabel.SetBinding(Label.TextProperty, new Binding("Title", converter: FromResources<IValueConverter>("UpperFirstCharConverter")));
            Grid.SetColumn(titleLabel, 1);
            Grid.SetRow(titleLabel, 0);
            titleGrid.Children.Add(titleLabel);

            var searchButton = new CustomTappedStackLayout
            {
                Padding = 5,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                TappedBackgroundColor = FromResources<Color>("BlueMarineEvrenix"),
                BackgroundColor = FromResources<Color>("BlueEvrenix")
            };
            searchButton.SetBinding(IsVisibleProperty, "MenuButtonIsVisible");
            var searchTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            searchTap.Tapped += OnVisibleSearch;
            searchButton.GestureRecognizers.Add(searchTap);
            searchButton.Children.Add(new Image
            {
                Source = ImageFromFile("ic_search.png"),
                Scale = 0.8
            });

            var searchButtonFrame = new Frame
            {
                HasShadow = false,
                Padding = 0,
                CornerRadius = 5,
                BackgroundColor = Color.Transparent,
                BorderColor = Color.Transparent,
                IsClippedToBounds = true,
                Content = searchButton
            };
            Grid.SetColumn(searchButtonFrame, 2);
            titleGrid.Children.Add(searchButtonFrame);

            NavigationPage.SetTitleView(this, titleGrid);

            // Page content
            var rootLayout = new AbsoluteLayout
            {
                BackgroundColor = FromResources<Color>("GrisClair3")
            };

            var contentStack = new StackLayout
            {
                Spacing = 0
            };
            AbsoluteLayout.SetLayoutBounds(contentStack, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(contentStack, AbsoluteLayoutFlags.All);

            search = new CustomSearchBarWithIcon
            {
                BackgroundColor = FromResources<Color>("White"),
                TextColor = FromResources<Color>("Black"),
                FontSize = FromResources<double>("MediumTextSize"),
                FontFamily = FromResources<string>("RegularFont"),
                PlaceholderColor = Color.LightGray,
                CancelButtonColor = Color.Gray,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            search.StyleId = "search";
            search.TextChanged += Search_TextChanged;
            search.SetBinding(SearchBar.SearchCommandProperty, "SearchCommand");
            search.SetBinding(SearchBar.SearchCommandParameterProperty, new Binding("Text", source: search));
            search.SetBinding(SearchBar.PlaceholderProperty, new Binding(".", converter: FromResources<IValueConverter>("UpperFirstCharConverter"), source: Trad.recherche_liste));

            var searchFrame = new Frame
            {
                Margin = new Thickness(10, 0, 10, 10),
                CornerRadius = 10,
                Padding = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsClippedToBounds = true,
                Content = search
            };
            Grid.SetColumn(searchFrame, 0);
            Grid.SetColumnSpan(searchFrame, 2);
            Grid.SetRow(searchFrame, 0);

            SearchZone = new Xamarin.Forms.PancakeView.PancakeView
            {
                HeightRequest = 0,
                Padding = 0,
                BackgroundColor = FromResources<Color>("BlueElectriqueEvrenix"),
                CornerRadius = new CornerRadius(0, 0, 10, 10),
                Content = searchFrame
            };
            SearchZone.StyleId = "SearchZone";
            contentStack.Children.Add(SearchZone);

            var listView = new ListView(ListViewCachingStrategy.RetainElement)
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                SeparatorVisibility = SeparatorVisibility.None,
                SelectionMode = ListViewSelectionMode.None,
                HasUnevenRows = true
            };
            listView.SetBinding(ListView.ItemsSourceProperty, "ItemsSource");
            listView.SetBinding(IsVisibleProperty, new Binding("ItemsSourceEmpty", converter: FromResources<IValueConverter>("NegateBooleanConverter")));

            var itemTemplate = new DataTemplate(CreateInterventionCell);
            listView.ItemTemplate = itemTemplate;
            contentStack.Children.Add(listView);

            var emptyStack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            emptyStack.SetBinding(IsVisibleProperty, "ItemsSourceEmpty");

            var emptyLabel = new Label
            {
                FontFamily = FromResources<string>("SemiBoldFont"),
                FontSize = FromResources<double>("TextHeaderSize"),
                TextColor = Color.Gray,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Start,
                HorizontalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(0, 50)
            };
            emptyLabel.SetBinding(Label.TextProperty, new Binding(".", converter: FromResources<IValueConverter>("UpperFirstCharConverter"), source: Trad.aucun_element));
            emptyStack.Children.Add(emptyLabel);
            contentStack.Children.Add(emptyStack);

            rootLayout.Children.Add(contentStack);

            // Loading overlay
            var loaderLayout = new AbsoluteLayout
            {
                BackgroundColor = FromResources<Color>("BackgroundLoader")
            };
            AbsoluteLayout.SetLayoutBounds(loaderLayout, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(loaderLayout, AbsoluteLayoutFlags.All);
            loaderLayout.SetBinding(IsVisibleProperty, "IsLoading");

            var loaderStack = new StackLayout();
            AbsoluteLayout.SetLayoutBounds(loaderStack, new Rectangle(0.5, 0.5, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
            AbsoluteLayout.SetLayoutFlags(loaderStack, AbsoluteLayoutFlags.PositionProportional);

            var activityIndicator = new ActivityIndicator
            {
                Color = FromResources<Color>("BlueElectriqueEvrenix"),
                VerticalOptions = LayoutOptions.Center
            };
            activityIndicator.SetBinding(ActivityIndicator.IsRunningProperty, "IsLoading");
            activityIndicator.SetBinding(IsVisibleProperty, "IsLoading");
            loaderStack.Children.Add(activityIndicator);

            var loadingLabel = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                TextColor = FromResources<Color>("BlueElectriqueEvrenix")
            };
            loadingLabel.SetBinding(Label.TextProperty, new Binding(".", converter: FromResources<IValueConverter>("UpperFirstCharConverter"), source: Trad.chargement));
            loadingLabel.SetBinding(IsVisibleProperty, "IsLoading");
            loaderStack.Children.Add(loadingLabel);

            loaderLayout.Children.Add(loaderStack);
            rootLayout.Children.Add(loaderLayout);

            Content = rootLayout;
        }
    }
}
