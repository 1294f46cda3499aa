/*
 * Builds the ListeCommandeAchat page in code. It has a title bar with back and search buttons, a
 * collapsed search zone, and an offline message and a list that IsOnline swaps. A submit bar is
 * animated by IsSubmitButtonVisible, and overlays cover submitting and loading. Colours and sizes
 * are read once as values through GetResource, so later resource changes do not restyle the page.
 */
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.CustomControls;
using evrenix.mobility.Touch.Extensions;
using evrenix.mobility.UIKit.Animations;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.ReceptionAchat
{
    public partial class ListeCommandeAchatView : ContentPage, IBasePage
    {
        private StackLayout page;
        /// <summary>
        /// Starts at height zero, so the search bar stays hidden until that height is changed.
        /// </summary>
        private Xamarin.Forms.PancakeView.PancakeView SearchZone;
        private CustomSearchBarWithIcon search;
        private StackLayout content;
        private StackLayout list;

        /// <summary>
        /// The templates must be added to Resources before the list view reads them back through
        /// GetResource; otherwise it receives null templates. The loader is added after the
        /// submitting overlay so that it is drawn above it.
        /// </summary>
        private void InitializeComponent()
        {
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

            var backFrame = CreateTitleFrame();
            var backButton = new CustomTappedStackLayout
            {
                Padding = new Thickness(5),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                TappedBackgroundColor = GetResource<Color>("BlueMarineEvrenix"),
                BackgroundColor = GetResource<Color>("BlueEvrenix")
            };
            backButton.SetBinding(CustomTappedStackLayout.CommandProperty, "BackCommand");
            backButton.Children.Add(new Image
            {
                Margin = new Thickness(0),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                Source = GetFileImage("ic_back.png"),
                Scale = 0.8
            });
            backFrame.Content = backButton;
            titleGrid.Children.Add(backFrame, 0, 0);

            var titleLabel = new Label
            {
                AutomationId = "LISTECOMMANDEACHATVIEW_Title",
                FontSize = GetResource<double>("LargeTextSize"),
                TextColor = Color.White,
                MaxLines = 2,
                LineBreakMode = LineBreakMode.TailTruncation,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center
            };
            titleLabel.SetBinding(Label.TextProperty, TranslatedBinding(Trad.commandes));
            titleGrid.Children.Add(titleLabel, 1, 0);

            var searchFrame = CreateTitleFrame();
            var searchButton = new CustomTappedStackLayout
            {
                AutomationId = "LISTEFOURNISSEURCOMPTOIRVIEW_search",
                Padding = new Thickness(5),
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
            searchFrame.Content = searchButton;
            titleGrid.Children.Add(searchFrame, 2, 0);

            NavigationPage.SetTitleView(this, titleGrid);

            // Templates
            Resources.Add("template-header", new DataTemplate(CreateHeaderTemplate));
            Resources.Add("template-item", CreateOrderLineTemplate());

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

            // Search zone
            SearchZone = new Xamarin.Forms.PancakeView.PancakeView
            {
                HeightRequest = 0,
                Padding = new Thickness(0),
                BackgroundColor = GetResource<Color>("BlueElectriqueEvrenix"),
                CornerRadius = new CornerRadius(0, 0, 10, 10)
            };
            var searchBarFrame = new Frame
            {
                Margin = new Thickness(10),
                CornerRadius = 10,
                Padding = new Thickness(0),
                HasShadow = false,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsClippedToBounds = true
            };
            search = new CustomSearchBarWithIcon();
            search.TextChanged += Search_TextChanged;
            search.SetBinding(SearchBar.SearchCommandProperty, "SearchCommand");
            search.SetBinding(SearchBar.PlaceholderProperty, TranslatedBinding(Trad.recherche_liste));
            search.BackgroundColor = Color.White;
            search.TextColor = Color.Black;
            search.SetBinding(SearchBar.TextProperty, "SearchText");
            search.FontSize = GetResource<double>("MediumTextSize");
            search.FontFamily = GetResource<string>("RegularFont");
            search.PlaceholderColor = Color.LightGray;
            search.CancelButtonColor = Color.Gray;
            search.HorizontalOptions = LayoutOptions.FillAndExpand;
            searchBarFrame.Content = search;
            SearchZone.Content = searchBarFrame;
            page.Children.Add(SearchZone);

            // Content
            content = new StackLayout
            {
                BackgroundColor = GetResource<Color>("LightGrayEvrenix"),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0,
                Margin = new Thickness(0),
                Padding = new Thickness(0)
            };

            var offlineZone = new StackLayout
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Padding = new Thickness(50),
                Spacing = 40
            };
            offlineZone.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsOnline", converter: GetResource<IValueConverter>("NegateBooleanConverter")));
            offlineZone.Children.Add(new Image
            {
                Source = GetFileImage("offline.png"),
                Opacity = 0.5,
                HorizontalOptions = LayoutOptions.Center,
                WidthRequest = 100,
                HeightRequest = 100
            });
            var offlineLabel = new Label
            {
                TextColor = Color.Gray,
                FontFamily = GetResource<string>("SemiBoldFont"),
                FontSize = GetResource<double>("TextHeaderSize"),
                HorizontalTextAlignment = TextAlignment.Center
            };
            var offlineText = new FormattedString();
            offlineText.Spans.Add(new Span { Text = "Oooops...\n" });
            var offlineMessage = new Span();
            offlineMessage.SetBinding(Span.TextProperty, TranslatedBinding(Trad.error_internet_required));
            offlineText.Spans.Add(offlineMessage);
            offlineLabel.FormattedText = offlineText;
            offlineZone.Children.Add(offlineLabel);
            content.Children.Add(offlineZone);

            list = new StackLayout
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            list.SetBinding(VisualElement.IsVisibleProperty, "IsOnline");

            var listView = new CustomCleanListView(ListViewCachingStrategy.RecycleElementAndDataTemplate);
            listView.SetBinding(ListView.ItemsSourceProperty, "DataSource");
            listView.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsDataSourceEmpty", converter: GetResource<IValueConverter>("NegateBooleanConverter")));
            listView.Style = GetResource<Style>("style_list_container");
            listView.GroupHeaderTemplate = GetResource<DataTemplate>("template-header");
            listView.ItemTemplate = GetResource<DataTemplate>("template-item");
            listView.VerticalOptions = LayoutOptions.FillAndExpand;
            listView.IsGroupingEnabled = true;
            listView.IsPullToRefreshEnabled = true;
            listView.SetBinding(ListView.IsRefreshingProperty, "IsRefreshing");
            listView.SetBinding(ListView.RefreshCommandProperty, "SynchroCommand");
            listView.RefreshControlColor = GetResource<Color>("BlueElectriqueEvrenix");
            list.Children.Add(listView);

            var emptyZone = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            emptyZone.SetBinding(VisualElement.IsVisibleProperty, "IsEmptyListMessageVisible");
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
            emptyLabel.SetBinding(Label.TextProperty, TranslatedBinding(Trad.aucun_element));
            emptyZone.Children.Add(emptyLabel);
            list.Children.Add(emptyZone);

            content.Children.Add(list);
            page.Children.Add(content);

            // Submit zone
            var submitZone = new StackLayout
            {
                Margin = new Thickness(0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.Transparent,
                Spacing = 0,
                HeightRequest = 0
            };
            var submitTrigger = new DataTrigger(typeof(StackLayout))
            {
                Binding = new Binding("IsSubmitButtonVisible"),
                Value = "True"
            };
            submitTrigger.EnterActions.Add(new HeightAnimation { StartHeight = 0, EndHeight = 70 });
            submitTrigger.ExitActions.Add(new HeightAnimation { StartHeight = 70, EndHeight = 0 });
            submitZone.Triggers.Add(submitTrigger);

            var submitButton = new Button
            {
                Margin = new Thickness(10),
                Style = GetResource<Style>("buttonOK")
            };
            submitButton.SetBinding(Button.TextProperty, "SubmitButtonName");
            submitButton.SetBinding(Button.CommandProperty, "SubmitCommand");
            submitZone.Children.Add(submitButton);
            page.Children.Add(submitZone);

            root.Children.Add(page);

            // Submitting overlay
            var submittingOverlay = new StackLayout
            {
                BackgroundColor = GetResource<Color>("BackgroundLoader")
            };
            AbsoluteLayout.SetLayoutBounds(submittingOverlay, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(submittingOverlay, AbsoluteLayoutFlags.All);
            submittingOverlay.SetBinding(VisualElement.IsVisibleProperty, "IsSubmitting");
            submittingOverlay.SetBinding(VisualElement.IsEnabledProperty, "IsSubmitting");
            root.Children.Add(submittingOverlay);

            var loader = new ActivityIndicator();
            AbsoluteLayout.SetLayoutBounds(loader, new Rectangle(0.5, 0.1, -1, -1));
            AbsoluteLayout.SetLayoutFlags(loader, AbsoluteLayoutFlags.PositionProportional);
            loader.SetBinding(ActivityIndicator.IsRunningProperty, "IsLoading");
            loader.SetBinding(VisualElement.IsVisibleProperty, "IsLoading");
            loader.Color = GetResource<Color>("BlueElectriqueEvrenix");
            root.Children.Add(loader);

            Content = root;
        }

        /// <summary>
        /// Shared frame for the title bar buttons: transparent, with no shadow, and clipping its
        /// child to the 5-unit rounded corners.
        /// </summary>
        private static Frame CreateTitleFrame()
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

        private Binding TranslatedBinding(string text)
        {
            // Binds to the string itself as source, so the converter runs once on the given text.
            return new Binding(".", converter: GetResource<IValueConverter>("UpperFirstCharConverter"), source: text);
        }

        /// <summary>
        /// Creates the image source the same way XAML's FileImage markup extension would.
        /// </summary>
        private static FileImageSource GetFileImage(string path)
        {
            return ((IMarkupExtension<FileImageSource>)new FileImageExtension { Path = path }).ProvideValue(null);
        }

        private T GetResource<T>(string key)
        {
            // Page resources win over application resources; a missing key returns default(T), so
            // a missing color comes back as the default Color value.
            if (Resources.TryGetValue(key, out var value)
                || (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value)))
            {
                // Throws InvalidCastException when the stored resource is not of type T.
                return (T)value;
            }
            // For example, GetResource<double>("MediumTextSize") with the key missing everywhere
            // gives 0, so the search font size becomes 0.
            return default(T);
        }

        /// <summary>
        /// Group header: the order label in the accent colour.
        /// </summary>
        private ViewCell CreateHeaderTemplate()
        {
            // Unlike GetResource, these direct lookups ignore page resources and throw when a key
            // is missing from the application resources.
            var label = new Label { Margin = new Thickness(10, 10, 10, 5), FontFamily = (string)Application.Current.Resources["SemiBoldFont"], FontSize = (double)Application.Current.Resources["MediumTextSize"], TextColor = (Color)Application.Current.Resources["BlueElectriqueEvrenix"] };
            // The group object shown in the header must expose Libelle, which ToUpperConverter
            // turns to upper case.
            label.SetBinding(Label.TextProperty, new Binding("Libelle", converter: (IValueConverter)Application.Current.Resources["ToUpperConverter"]));
            return new ViewCell { View = label };
        }
    }
}
