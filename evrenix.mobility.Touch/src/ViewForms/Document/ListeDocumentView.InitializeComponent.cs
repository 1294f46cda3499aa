/*
 * Builds ListeDocumentView's visual tree in code rather than XAML, and binds every element by
 * property name to the page's BindingContext. The tree holds a title bar set as the NavigationPage
 * title view, a collapsible search zone, the document list, and the menu overlays. The fields keep
 * the elements that other members of the class can reach after construction.
 */
using System.Collections.Generic;
using System.Linq;
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.Extensions;
using evrenix.mobility.Touch.CustomControls;
using evrenix.mobility.UIKit.Animations;
using Plugin.Media;
using ZenriVan;
using evrenix.mobility.Engine;
using Newtonsoft.Json;
using System.Collections.Concurrent;
using System.IO;
using System.Runtime.CompilerServices;
using Syncfusion.SfImageEditor.XForms;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Internals;
using Point = System.Drawing.Point;
using RectangleF = System.Drawing.RectangleF;
using SizeF = System.Drawing.SizeF;

namespace evrenix.mobility.Touch.ViewForms.Document
{
    public partial class ListeDocumentView : ContentPage, IBasePage
    {
        private ContentPage page;
        /// <summary>
        /// Starts at HeightRequest 0, which keeps the search bar hidden, and an upward swipe on it
        /// calls OnSwipeSearchZone.
        /// </summary>
        private Xamarin.Forms.PancakeView.PancakeView SearchZone;
        private StackLayout SearchBar;
        private CustomSearchBarWithIcon search;
        private StackLayout content;
        private CustomCollectionView collectionView;
        /// <summary>
        /// Slides to X 0 when CanMenuBeVisible matches "True" and to X 80 when it stops matching.
        /// </summary>
        private StackLayout buttonsContainer;
        /// <summary>
        /// Both its visibility and enabled state come from CollectionEmptyConverter applied to
        /// MenuContextualPhotoSource.
        /// </summary>
        private CustomImageButton menuPhoto;

        /// <summary>
        /// Builds the page in code: title bar, collapsed search zone (height 0, so hidden until
        /// onVisibleSearch acts), list with loading and empty states, then menu overlays. Children
        /// added to rootLayout later draw on top, so the tap-to-close background must precede the
        /// floating button and photo menu, or it would swallow their taps.
        /// </summary>
        private void InitializeComponent()
        {
            T Resource<T>(string key) => (T)Application.Current.Resources[key];
            FileImageSource ImageFile(string path) => ((IMarkupExtension<FileImageSource>)new FileImageExtension { Path = path }).ProvideValue(null);

            page = this;
            SetValue(Xamarin.Forms.DebugRainbows.DebugRainbow.ShowColorsProperty, false);

            // Title bar
            var titleMargin = new OnPlatform<Thickness>();
            titleMargin.Platforms.Add(new On { Platform = new List<string> { "iOS" }, Value = new Thickness(0, 0, 0, 0) });
            titleMargin.Platforms.Add(new On { Platform = new List<string> { "Android", "UWP" }, Value = new Thickness(0, 0, 15, 0) });

            var titleGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = 35 },
                    new ColumnDefinition { Width = 35 },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = 35 },
                    new ColumnDefinition { Width = 35 }
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = 40 }
                },
                ColumnSpacing = 2,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Resource<Color>("BlueElectriqueEvrenix"),
                Margin = titleMargin
            };

            var backButton = new CustomTappedStackLayout
            {
                Padding = new Thickness(5),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                TappedBackgroundColor = Resource<Color>("BlueMarineEvrenix"),
                BackgroundColor = Resource<Color>("BlueEvrenix")
            };
            backButton.SetBinding(CustomTappedStackLayout.CommandProperty, "BackCommand");
            backButton.Children.Add(new Xamarin.Forms.Image
            {
                Margin = new Thickness(0),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                Source = ImageFile("ic_back.png"),
                Scale = 0.8
            });

            var backFrame = new Xamarin.Forms.Frame
            {
                HasShadow = false,
                Padding = new Thickness(0),
                CornerRadius = 5,
                BackgroundColor = Color.Transparent,
                BorderColor = Color.Transparent,
                IsClippedToBounds = true,
                Content = backButton
            };
            Grid.SetColumn(backFrame, 0);
            Grid.SetRow(backFrame, 0);
            titleGrid.Children.Add(backFrame);

            var titleLabel = new Xamarin.Forms.Label
            {
                FontSize = Resource<double>("LargeTextSize"),
                TextColor = Color.White,
                MaxLines = 2,
                LineBreakMode = Xamarin.Forms.LineBreakMode.TailTruncation,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalTextAlignment = Xamarin.Forms.TextAlignment.Center,
                HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Center
            };
            Grid.SetColumn(titleLabel, 2);
            Grid.SetRow(titleLabel, 0);
            titleLabel.SetBinding(Xamarin.Forms.Label.TextProperty, "Title");
            titleGrid.Children.Add(titleLabel);

            var searchButton = new CustomTappedStackLayout
            {
                Padding = new Thickness(5),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                TappedBackgroundColor = Resource<Color>("BlueMarineEvrenix"),
                BackgroundColor = Resource<Color>("BlueEvrenix")
            };
            var searchTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            searchTap.Tapped += onVisibleSearch;
            searchButton.GestureRecognizers.Add(searchTap);
            searchButton.Children.Add(new Xamarin.Forms.Image
            {
                Source = ImageFile("ic_search.png"),
                Scale = 0.8
            });

            var searchButtonFrame = new Xamarin.Forms.Frame
            {
                HasShadow = false,
                Padding = new Thickness(0),
                CornerRadius = 5,
                BackgroundColor = Color.Transparent,
                BorderColor = Color.Transparent,
                IsClippedToBounds = true,
                Content = searchButton
            };
            Grid.SetColumn(searchButtonFrame, 4);
            Grid.SetRow(searchButtonFrame, 0);
            titleGrid.Children.Add(searchButtonFrame);

            NavigationPage.SetTitleView(this, titleGrid);

            // Item template of the document list
            var itemTemplate = new DataTemplate();
            ((IDataTemplate)itemTemplate).LoadTemplate = LoadDataTemplate;
            Resources.Add("template-item", itemTemplate);

            // Page content
            var rootLayout = new AbsoluteLayout
            {
                BackgroundColor = Resource<Color>("LightGrayEvrenix")
            };

            var mainLayout = new StackLayout
            {
                BackgroundColor = Resource<Color>("LightGrayEvrenix"),
                Spacing = 0
            };
            AbsoluteLayout.SetLayoutBounds(mainLayout, new Xamarin.Forms.Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(mainLayout, AbsoluteLayoutFlags.All);

            SearchZone = new Xamarin.Forms.PancakeView.PancakeView
            {
                HeightRequest = 0,
                CornerRadius = new CornerRadius(0, 0, 10, 10)
            };
            var swipeUp = new SwipeGestureRecognizer { Direction = SwipeDirection.Up };
            swipeUp.Swiped += OnSwipeSearchZone;
            SearchZone.GestureRecognizers.Add(swipeUp);

            SearchBar = new StackLayout
            {
                Spacing = 0,
                Padding = new Thickness(10),
                IsVisible = true,
                BackgroundColor = Resource<Color>("BlueElectriqueEvrenix")
            };

            search = new CustomSearchBarWithIcon();
            search.TextChanged += Search_TextChanged;
            search.SetBinding(Xamarin.Forms.SearchBar.SearchCommandParameterProperty, new Binding("Text", source: search));
            search.SetBinding(Xamarin.Forms.SearchBar.PlaceholderProperty, new Binding(".", converter: Resource<IValueConverter>("UpperFirstCharConverter"), source: Trad.recherche_liste));
            search.BackgroundColor = Color.White;
            search.TextColor = Color.Black;
            search.FontSize = Resource<double>("MediumTextSize");
            search.FontFamily = Resource<string>("RegularFont");
            search.PlaceholderColor = Color.LightGray;
            search.CancelButtonColor = Color.Gray;
            search.HorizontalOptions = LayoutOptions.FillAndExpand;

            var searchFrame = new Xamarin.Forms.Frame
            {
                CornerRadius = 10,
                Padding = new Thickness(0),
                HasShadow = false,
                IsClippedToBounds = true,
                Content = search
            };
            SearchBar.Children.Add(searchFrame);
            SearchZone.Content = SearchBar;
            mainLayout.Children.Add(SearchZone);

            content = new StackLayout
            {
                BackgroundColor = Resource<Color>("LightGrayEvrenix"),
                VerticalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0,
                Padding = new Thickness(0)
            };

            var loadingIndicator = new ActivityIndicator
            {
                Color = Resource<Color>("BlueElectriqueEvrenix"),
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 10),
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            loadingIndicator.SetBinding(ActivityIndicator.IsRunningProperty, "IsLoading");
            loadingIndicator.SetBinding(VisualElement.IsVisibleProperty, "IsLoading");
            content.Children.Add(loadingIndicator);

            collectionView = new CustomCollectionView();
            collectionView.SetBinding(ItemsView.ItemsSourceProperty, "DocumentsDataSource", BindingMode.TwoWay);
            collectionView.SetBinding(VisualElement.IsVisibleProperty, new Binding("DataSourceEmpty", converter: Resource<IValueConverter>("NegateBooleanConverter")));
            collectionView.VerticalOptions = LayoutOptions.FillAndExpand;
            collectionView.Style = Resource<Xamarin.Forms.Style>("style_collectionView_container");
            collectionView.ItemTemplate = itemTemplate;
            collectionView.PropertyChanged += CustomCleanListView_PropertyChanged;
            collectionView.ItemSizingStrategy = ItemSizingStrategy.MeasureAllItems;
            collectionView.ItemsLayout = new LinearItemsLayout(ItemsLayoutOrientation.Vertical) { ItemSpacing = 0 };
            content.Children.Add(collectionView);

            var emptyLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            emptyLayout.SetBinding(VisualElement.IsVisibleProperty, "DataSourceEmpty");

            var emptyLabel = new Xamarin.Forms.Label
            {
                FontFamily = Resource<string>("SemiBoldFont"),
                FontSize = Resource<double>("TextHeaderSize"),
                TextColor = Color.Gray,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = Xamarin.Forms.TextAlignment.Start,
                HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Center,
                Margin = new Thickness(0, 50)
            };
            emptyLabel.SetBinding(Xamarin.Forms.Label.TextProperty, new Binding(".", converter: Resource<IValueConverter>("UpperFirstCharConverter"), source: Trad.aucun_element));
            emptyLayout.Children.Add(emptyLabel);
            content.Children.Add(emptyLayout);

            mainLayout.Children.Add(content);
            rootLayout.Children.Add(mainLayout);

            // Background shown while a contextual menu is open
            var menuBackground = new AbsoluteLayout
            {
                BackgroundColor = Resource<Color>("BackgroundMenus")
            };
            AbsoluteLayout.SetLayoutBounds(menuBackground, new Xamarin.Forms.Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(menuBackground, AbsoluteLayoutFlags.All);
            menuBackground.SetBinding(VisualElement.IsVisibleProperty, "MenuIsOpen");
            var closeContextualMenuTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            closeContextualMenuTap.Tapped += OnCloseContextualMenu;
            menuBackground.GestureRecognizers.Add(closeContextualMenuTap);
            rootLayout.Children.Add(menuBackground);

            // Floating menu buttons
            buttonsContainer = new StackLayout();
            AbsoluteLayout.SetLayoutBounds(buttonsContainer, new Xamarin.Forms.Rectangle(0.97, 0.97, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
            AbsoluteLayout.SetLayoutFlags(buttonsContainer, AbsoluteLayoutFlags.PositionProportional);
            buttonsContainer.Style = Resource<Xamarin.Forms.Style>("containerMenuContextuel");

            var menuVisibleTrigger = new DataTrigger(typeof(StackLayout))
            {
                Binding = new Binding("CanMenuBeVisible"),
                Value = "True"
            };
            menuVisibleTrigger.EnterActions.Add(new TranslateToAnimation { X = 0, Y = 0 });
            menuVisibleTrigger.ExitActions.Add(new TranslateToAnimation { X = 80, Y = 0 });
            buttonsContainer.Triggers.Add(menuVisibleTrigger);

            menuPhoto = new CustomImageButton { ClassId = "menuPhoto" };
            menuPhoto.SetBinding(VisualElement.IsVisibleProperty, new Binding("MenuContextualPhotoSource", converter: Resource<IValueConverter>("CollectionEmptyConverter")));
            menuPhoto.SetBinding(VisualElement.IsEnabledProperty, new Binding("MenuContextualPhotoSource", converter: Resource<IValueConverter>("CollectionEmptyConverter")));
            menuPhoto.Style = Resource<Xamarin.Forms.Style>("buttonMenuContextuel");
            menuPhoto.Source = ImageFile("attachment.png");
            menuPhoto.Unfocused += OnCloseMenu;
            menuPhoto.Padding = new Thickness(17);
            menuPhoto.Clicked += OnMenuClicked;
            buttonsContainer.Children.Add(menuPhoto);
            rootLayout.Children.Add(buttonsContainer);

            // Photo contextual menu
            var photoMenu = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Spacing = 10,
                BackgroundColor = Color.Transparent,
                Padding = new Thickness(0),
                Margin = new Thickness(0, 0, 5, 70)
            };
            AbsoluteLayout.SetLayoutBounds(photoMenu, new Xamarin.Forms.Rectangle(0.97, 0.97, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
            AbsoluteLayout.SetLayoutFlags(photoMenu, AbsoluteLayoutFlags.PositionProportional);
            photoMenu.SetBinding(VisualElement.IsVisibleProperty, "MenuPhotoIsOpen");
            photoMenu.VerticalOptions = LayoutOptions.FillAndExpand;
            var closeMenuTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            closeMenuTap.Tapped += OnCloseMenu;
            photoMenu.GestureRecognizers.Add(closeMenuTap);

            var photoMenuItems = new StackLayout();
            photoMenuItems.SetBinding(BindableLayout.ItemsSourceProperty, "MenuContextualPhotoSource");
            photoMenuItems.SetBinding(VisualElement.IsEnabledProperty, "MenuPhotoIsOpen");
            photoMenuItems.BackgroundColor = Color.Transparent;

            var photoMenuItemTemplate = new DataTemplate();
            var photoMenuItemTemplateLoader = new DocumentItemTemplate
            {
                parentValues = new object[] { photoMenuItemTemplate, photoMenuItems, photoMenu, rootLayout, this },
                root = this
            };
            ((IDataTemplate)photoMenuItemTemplate).LoadTemplate = photoMenuItemTemplateLoader.LoadDataTemplate;
            BindableLayout.SetItemTemplate(photoMenuItems, photoMenuItemTemplate);

            photoMenu.Children.Add(photoMenuItems);
            rootLayout.Children.Add(photoMenu);

            Content = rootLayout;
        }
    }
}
