/*
 * Builds the quote list page entirely in code. It has a title bar with back, search and refresh
 * actions, a collapsible search strip, a grouped pull-to-refresh list with a loader and an empty
 * message, and a floating plus menu above a dimming overlay. The controls bind to the page's
 * binding context, while the event handlers here act on currentViewModel. Each appearance runs
 * that view model's LoadCommand, and ApplyOnAppearing reaches the same path from outside the page.
 */
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.CustomControls;
using evrenix.mobility.Touch.Extensions;
using evrenix.mobility.Touch.ViewModels.Devis;
using evrenix.mobility.UIKit.Animations;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Devis
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListeDevisView : ContentPage, IBasePage
    {
        private ListeDevisView page;
        private Xamarin.Forms.PancakeView.PancakeView SearchZone;
        private CustomSearchBarWithIcon search;
        private StackLayout content;
        private StackLayout buttonsContainer;
        /// <summary>
        /// Handlers use this default instance until a ListeDevisViewModel arrives as binding
        /// context; a context of any other type leaves it unchanged.
        /// </summary>
        ListeDevisViewModel currentViewModel = new ListeDevisViewModel();

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if (BindingContext is ListeDevisViewModel viewModel)
                currentViewModel = viewModel;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            currentViewModel.LoadCommand.Execute(null);
        }

        private void InitializeComponent()
        {
            page = this;
            // The quote rows take their commands from the page found under this name.
            INameScope nameScope = new NameScope();
            NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("page", this);

            // Title bar
            var titleGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(35) },
                    new ColumnDefinition { Width = new GridLength(35) },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = new GridLength(35) },
                    new ColumnDefinition { Width = new GridLength(35) }
                },
                Style = GetResource<Style>("style_navBarContainer_Grid")
            };

            var backFrame = new Frame { Style = GetResource<Style>("style_navBarAction_Frame") };
            Grid.SetColumn(backFrame, 0);
            Grid.SetRow(backFrame, 0);
            var backAction = new CustomTappedStackLayout { Style = GetResource<Style>("style_navBarAction_StackLayout") };
            backAction.SetBinding(CustomTappedStackLayout.CommandProperty, "BackCommand");
            backAction.Children.Add(new Image
            {
                Margin = new Thickness(0),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                Source = FileImage("ic_back.png"),
                Scale = 0.8
            });
            backFrame.Content = backAction;
            titleGrid.Children.Add(backFrame);

            var titleLabel = new Label { AutomationId = "LISTEDEVISVIEW_Title" };
            Grid.SetColumn(titleLabel, 2);
            Grid.SetRow(titleLabel, 0);
            titleLabel.SetBinding(Label.TextProperty, new Binding(".", converter: GetResource<IValueConverter>("UpperFirstCharConverter"), source: Trad.devis_pluriel));
            titleLabel.Style = GetResource<Style>("style_navBarTitle_Label");
            titleGrid.Children.Add(titleLabel);

            var searchFrame = new Frame { Style = GetResource<Style>("style_navBarAction_Frame") };
            Grid.SetColumn(searchFrame, 3);
            Grid.SetRow(searchFrame, 0);
            searchFrame.Triggers.Add(new DataTrigger(typeof(Frame))
            {
                Binding = new Binding("ModeList"),
                Value = EModeListDevis.Filtre,
                Setters = { new Setter { Property = Grid.ColumnProperty, Value = 4 } }
            });
            var searchAction = new CustomTappedStackLayout { Style = GetResource<Style>("style_navBarAction_StackLayout") };
            var searchTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            searchTap.Tapped += onVisibleSearch;
            searchAction.GestureRecognizers.Add(searchTap);
            searchAction.Children.Add(new Image { Source = FileImage("ic_search.png"), Scale = 0.8 });
            searchFrame.Content = searchAction;
            titleGrid.Children.Add(searchFrame);

            var refreshFrame = new Frame();
            Grid.SetColumn(refreshFrame, 4);
            Grid.SetRow(refreshFrame, 0);
            refreshFrame.SetBinding(IsVisibleProperty, "IsRefreshButtonVisible");
            refreshFrame.Style = GetResource<Style>("style_navBarAction_Frame");
            var refreshAction = new CustomTappedStackLayout
            {
                AutomationId = "LISTEDEVISVIEW_RefreshButton",
                Style = GetResource<Style>("style_navBarAction_StackLayout")
            };
            refreshAction.SetBinding(CustomTappedStackLayout.CommandProperty, "RefreshCommand");
            refreshAction.Children.Add(new Image { Source = FileImage("ic_refresh.png"), Scale = 0.8 });
            refreshFrame.Content = refreshAction;
            titleGrid.Children.Add(refreshFrame);

            NavigationPage.SetTitleView(this, titleGrid);

            // Templates
            Resources.Add("template-header", CreateGroupHeaderTemplate());
            Resources.Add("template-item", new DataTemplate(new DevisCellTemplate { parentValues = new object[] { this } }.LoadDataTemplate));

            // Page content
            var rootLayout = new AbsoluteLayout { BackgroundColor = GetResource<Color>("LightGrayEvrenix") };

            var mainStack = new StackLayout();
            AbsoluteLayout.SetLayoutBounds(mainStack, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(mainStack, AbsoluteLayoutFlags.All);
            mainStack.BackgroundColor = GetResource<Color>("LightGrayEvrenix");
            mainStack.Spacing = 0;

            SearchZone = new Xamarin.Forms.PancakeView.PancakeView
            {
                HeightRequest = 0,
                Padding = new Thickness(0),
                BackgroundColor = GetResource<Color>("BlueElectriqueEvrenix"),
                CornerRadius = new CornerRadius(0, 0, 10, 10)
            };
            var searchStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 5,
                Padding = new Thickness(10)
            };
            var searchBarFrame = new Frame
            {
                Margin = new Thickness(0),
                HasShadow = false,
                CornerRadius = 10f,
                Padding = new Thickness(0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsClippedToBounds = true
            };
            search = new CustomSearchBarWithIcon();
            search.TextChanged += Search_TextChanged;
            search.SetBinding(SearchBar.SearchCommandProperty, "SearchCommand");
            search.SetBinding(SearchBar.PlaceholderProperty, new Binding(".", converter: GetResource<IValueConverter>("UpperFirstCharConverter"), source: Trad.recherche_liste));
            search.BackgroundColor = Color.White;
            search.TextColor = Color.Black;
            search.SetBinding(SearchBar.TextProperty, "SearchText");
            search.FontSize = GetResource<double>("MediumTextSize");
            search.FontFamily = GetResource<string>("RegularFont");
            search.PlaceholderColor = Color.LightGray;
            search.CancelButtonColor = Color.Gray;
            search.HorizontalOptions = LayoutOptions.FillAndExpand;
            searchBarFrame.Content = search;
            searchStack.Children.Add(searchBarFrame);
            SearchZone.Content = searchStack;
            mainStack.Children.Add(SearchZone);

            content = new StackLayout
            {
                BackgroundColor = GetResource<Color>("LightGrayEvrenix"),
                VerticalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0,
                Padding = new Thickness(0)
            };

            var loader = new ActivityIndicator
            {
                AutomationId = "LISTEDEVISVIEW_RegionLoader",
                Color = GetResource<Color>("BlueElectriqueEvrenix")
            };
            loader.SetBinding(ActivityIndicator.IsRunningProperty, "IsLoading");
            loader.SetBinding(IsVisibleProperty, "IsLoading");
            loader.VerticalOptions = LayoutOptions.Center;
            loader.Margin = new Thickness(0, 10);
            loader.HorizontalOptions = LayoutOptions.CenterAndExpand;
            content.Children.Add(loader);

            var subNameLabel = new Label();
            subNameLabel.SetBinding(Label.TextProperty, "PageSubName");
            subNameLabel.Margin = new Thickness(5);
            subNameLabel.FontSize = GetResource<double>("LargeTextSize");
            subNameLabel.FontFamily = GetResource<string>("SemiBoldFont");
            subNameLabel.TextColor = GetResource<Color>("BlueElectriqueEvrenix");
            subNameLabel.SetBinding(IsVisibleProperty, new Binding("PageSubName", converter: GetResource<IValueConverter>("StringEmptyBooleanConverter")));
            content.Children.Add(subNameLabel);

            var listView = new CustomCleanListView(ListViewCachingStrategy.RecycleElement);
            listView.SetBinding(IsVisibleProperty, new Binding("DataSourceEmpty", converter: GetResource<IValueConverter>("NegateBooleanConverter")));
            listView.SetBinding(IsEnabledProperty, new Binding("DataSourceEmpty", converter: GetResource<IValueConverter>("NegateBooleanConverter")));
            listView.Style = GetResource<Style>("style_list_container");
            listView.ItemTemplate = GetResource<DataTemplate>("template-item");
            listView.GroupHeaderTemplate = GetResource<DataTemplate>("template-header");
            listView.IsPullToRefreshEnabled = true;
            listView.IsGroupingEnabled = true;
            listView.SetBinding(ListView.RefreshCommandProperty, "RefreshCommand");
            listView.SetBinding(ListView.IsRefreshingProperty, "IsRefreshing");
            listView.RefreshControlColor = GetResource<Color>("BlueElectriqueEvrenix");
            listView.SetBinding(ListView.ItemsSourceProperty, "DataSource", BindingMode.OneWay);
            listView.VerticalOptions = LayoutOptions.FillAndExpand;
            content.Children.Add(listView);

            var emptyStack = new StackLayout();
            emptyStack.SetBinding(IsVisibleProperty, "DataSourceEmpty");
            emptyStack.Orientation = StackOrientation.Vertical;
            emptyStack.HorizontalOptions = LayoutOptions.FillAndExpand;
            emptyStack.VerticalOptions = LayoutOptions.FillAndExpand;
            var emptyLabel = new Label();
            emptyLabel.SetBinding(Label.TextProperty, new Binding(".", converter: GetResource<IValueConverter>("UpperFirstCharConverter"), source: Trad.aucun_element));
            emptyLabel.FontFamily = GetResource<string>("SemiBoldFont");
            emptyLabel.FontSize = GetResource<double>("TextHeaderSize");
            emptyLabel.TextColor = Color.Gray;
            emptyLabel.VerticalOptions = LayoutOptions.FillAndExpand;
            emptyLabel.HorizontalOptions = LayoutOptions.FillAndExpand;
            emptyLabel.VerticalTextAlignment = TextAlignment.Start;
            emptyLabel.HorizontalTextAlignment = TextAlignment.Center;
            emptyLabel.Margin = new Thickness(0, 50);
            emptyStack.Children.Add(emptyLabel);
            content.Children.Add(emptyStack);

            mainStack.Children.Add(content);
            rootLayout.Children.Add(mainStack);

            // Contextual menu overlay
            var menuOverlay = new AbsoluteLayout { BackgroundColor = GetResource<Color>("BackgroundMenus") };
            AbsoluteLayout.SetLayoutBounds(menuOverlay, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(menuOverlay, AbsoluteLayoutFlags.All);
            menuOverlay.SetBinding(IsVisibleProperty, "MenuIsOpen");
            var overlayTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            overlayTap.Tapped += OnCloseContextualMenu;
            menuOverlay.GestureRecognizers.Add(overlayTap);
            rootLayout.Children.Add(menuOverlay);

            buttonsContainer = new StackLayout();
            AbsoluteLayout.SetLayoutBounds(buttonsContainer, new Rectangle(0.97, 0.97, -1, -1));
            AbsoluteLayout.SetLayoutFlags(buttonsContainer, AbsoluteLayoutFlags.PositionProportional);
            buttonsContainer.Style = GetResource<Style>("containerMenuContextuel");
            buttonsContainer.Triggers.Add(new DataTrigger(typeof(StackLayout))
            {
                Binding = new Binding("CanMenuBeVisible"),
                Value = "True",
                EnterActions = { new TranslateToAnimation { X = 0, Y = 0 } },
                ExitActions = { new TranslateToAnimation { X = 80, Y = 0 } }
            });

            var plusButton = new CustomImageButton { ClassId = "menuPlus" };
            plusButton.SetBinding(IsVisibleProperty, new Binding("MenuContextualPlusSource", converter: GetResource<IValueConverter>("CollectionEmptyConverter")));
            plusButton.SetBinding(IsEnabledProperty, new Binding("MenuContextualPlusSource", converter: GetResource<IValueConverter>("CollectionEmptyConverter")));
            plusButton.Style = GetResource<Style>("buttonMenuContextuel");
            plusButton.Source = FileImage("plus.png");
            plusButton.Unfocused += OnCloseMenu;
            plusButton.Clicked += OnMenuClicked;
            plusButton.Triggers.Add(new DataTrigger(typeof(ImageButton))
            {
                Binding = new Binding("MenuPlusIsOpen"),
                Value = "true",
                Setters = { new Setter { Property = ImageButton.SourceProperty, Value = FileImage("croix.png") } }
            });
            buttonsContainer.Children.Add(plusButton);
            rootLayout.Children.Add(buttonsContainer);

            var menuPlusContainer = new StackLayout();
            AbsoluteLayout.SetLayoutBounds(menuPlusContainer, new Rectangle(0.97, 0.97, -1, -1));
            AbsoluteLayout.SetLayoutFlags(menuPlusContainer, AbsoluteLayoutFlags.PositionProportional);
            menuPlusContainer.Orientation = StackOrientation.Vertical;
            menuPlusContainer.Spacing = 10;
            menuPlusContainer.Padding = new Thickness(0);
            menuPlusContainer.Margin = new Thickness(0, 0, 5, 70);
            menuPlusContainer.VerticalOptions = LayoutOptions.FillAndExpand;
            menuPlusContainer.SetBinding(IsVisibleProperty, "MenuPlusIsOpen");
            var menuPlusTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            menuPlusTap.Tapped += OnCloseMenu;
            menuPlusContainer.GestureRecognizers.Add(menuPlusTap);

            var menuPlusItems = new StackLayout();
            menuPlusItems.SetBinding(IsEnabledProperty, "MenuPlusIsOpen");
            menuPlusItems.SetBinding(BindableLayout.ItemsSourceProperty, "MenuContextualPlusSource");
            menuPlusItems.BackgroundColor = Color.Transparent;
            BindableLayout.SetItemTemplate(menuPlusItems, new DataTemplate(LoadItemTemplate));
            menuPlusContainer.Children.Add(menuPlusItems);
            rootLayout.Children.Add(menuPlusContainer);

            Content = rootLayout;
        }

        /// <summary>
        /// Looks in the page's own resources first, then the application's, so a page-level entry
        /// overrides an app-wide one with the same key. A missing key throws KeyNotFoundException
        /// rather than returning default, and a value of another type throws on the cast.
        /// </summary>
        private T GetResource<T>(string key)
        {
            if (Resources.TryGetValue(key, out var value))
                return (T)value;
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                return (T)value;
            throw new KeyNotFoundException(key);
        }

        /// <summary>
        /// Goes through the markup extension so images are resolved the same way as FileImage in
        /// XAML.
        /// </summary>
        private static FileImageSource FileImage(string path)
        {
            return ((IMarkupExtension<FileImageSource>)new FileImageExtension { Path = path }).ProvideValue(null);
        }
        private async void onVisibleSearch(object sender = null, EventArgs e = null)
        {
            // SearchZone starts with HeightRequest 0, so a positive height means the strip is
            // open; a tap toggles it between 0 and 60 over 400 ms, in 16 ms steps.
            if (SearchZone.Height > 0)
            {
                await Task.Delay(100);
                search.Unfocus();
                Animation animate = new Animation(d => SearchZone.HeightRequest = d, 60, 0);
                // The finish callback pins the height at exactly 0 once the closing animation
                // ends.
                animate.Commit(this, "closeSearch", 16, 400, Easing.CubicIn, (d, c) => SearchZone.HeightRequest = 0);
            }
            else
            {
                Animation animate = new Animation(d => SearchZone.HeightRequest = d, 0, 60, Easing.CubicOut);
                // Focus goes to the search bar only after the strip has fully opened.
                animate.Commit(this, "openSearch", 16, 400, Easing.CubicInOut, (a, b) => { search.Focus(); });
            }
        }

        private void Search_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Every keystroke sends the new text to SearchCommand, on top of the SearchCommand
            // binding that fires on submit.
            currentViewModel.SearchCommand.Execute(e.NewTextValue);
        }

        private void OnMenuClicked(object sender, EventArgs e)
        {
            // Other ClassIds are ignored, so another button wired to this handler would do
            // nothing.
            if (((ImageButton)sender).ClassId == "menuPlus")
            {
                currentViewModel.MenuPlusIsOpen = !currentViewModel.MenuPlusIsOpen;
            }
        }

        private void OnCloseMenu(object sender, EventArgs e)
        {
            // Reached when the plus button loses focus or when the open plus menu is tapped.
            currentViewModel.HideMenu();
        }

        private void OnCloseContextualMenu(object sender, EventArgs e)
        {
            currentViewModel.HideMenu();
        }

        public void ApplyOnAppearing()
        {
            OnAppearing();
        }
    }
}
