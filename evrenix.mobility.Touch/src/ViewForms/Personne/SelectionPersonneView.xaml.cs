/*
 * Builds the whole person-selection page in code: a title bar with back and search buttons, a
 * search zone that starts collapsed, a grouped list drawn from the two templates registered in
 * Resources, an empty-state label, cancel and save buttons, a floating add button and a loading
 * overlay. Every binding resolves against the page's BindingContext. onVisibleSearch animates the
 * search zone open or shut, and each text change runs the view model's SearchCommand.
 */
using evrenix.mobility.Touch.CustomControls;
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.Extensions;
using evrenix.mobility.UIKit.Animations;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Personne
{
    public partial class SelectionPersonneView : ContentPage, IBasePage
    {
        private ContentPage page;
        private PancakeView SearchZone;
        private StackLayout SearchBar;
        private CustomSearchBarWithIcon search;
        private StackLayout sl_buttons;

        /// <summary>
        /// The two templates are added to Resources before the list view reads them through
        /// GetStaticResource, so that order must be kept.
        /// </summary>
        private void InitializeComponent()
        {
            page = this;
            NavigationPage.SetHasBackButton(this, false);

            var upperFirstCharConverter = (IValueConverter)GetStaticResource("UpperFirstCharConverter");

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
                BackgroundColor = (Color)GetStaticResource("BlueElectriqueEvrenix"),
                Margin = Device.RuntimePlatform == Device.Android || Device.RuntimePlatform == Device.UWP
                    ? new Thickness(0, 0, 15, 0)
                    : new Thickness(0, 0, 0, 0)
            };

            var backImage = new Image
            {
                Margin = new Thickness(0),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                Source = LoadImage("ic_back.png"),
                Scale = 0.8
            };
            var backButton = new CustomTappedStackLayout
            {
                Padding = new Thickness(5),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                TappedBackgroundColor = (Color)GetStaticResource("BlueMarineEvrenix"),
                BackgroundColor = (Color)GetStaticResource("BlueEvrenix")
            };
            backButton.SetBinding(CustomTappedStackLayout.CommandProperty, "BackCommand");
            backButton.Children.Add(backImage);
            var backFrame = new Frame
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

            var titleLabel = new Label
            {
                FontSize = (double)GetStaticResource("LargeTextSize"),
                TextColor = Color.White,
                MaxLines = 2,
                LineBreakMode = LineBreakMode.TailTruncation,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center
            };
            titleLabel.SetBinding(Label.TextProperty, new Binding("Title", converter: upperFirstCharConverter));
            Grid.SetColumn(titleLabel, 1);
            Grid.SetRow(titleLabel, 0);
            titleGrid.Children.Add(titleLabel);

            var searchTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            searchTap.Tapped += onVisibleSearch;
            var searchImage = new Image
            {
                Source = LoadImage("ic_search.png"),
                Scale = 0.8
            };
            var searchButton = new CustomTappedStackLayout
            {
                Padding = new Thickness(5),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                TappedBackgroundColor = (Color)GetStaticResource("BlueMarineEvrenix"),
                BackgroundColor = (Color)GetStaticResource("BlueEvrenix")
            };
            searchButton.GestureRecognizers.Add(searchTap);
            searchButton.Children.Add(searchImage);
            var searchFrame = new Frame
            {
                HasShadow = false,
                Padding = new Thickness(0),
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

            // Templates
            Resources.Add("template-item", new DataTemplate(CreatePersonneCell));
            Resources.Add("template-header", CreateServiceTemplate());

            // Content
            var root = new AbsoluteLayout
            {
                BackgroundColor = (Color)GetStaticResource("LightGrayEvrenix")
            };

            var mainStack = new StackLayout { Spacing = 0 };
            AbsoluteLayout.SetLayoutBounds(mainStack, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(mainStack, AbsoluteLayoutFlags.All);

            search = new CustomSearchBarWithIcon
            {
                BackgroundColor = Color.White,
                TextColor = Color.Black,
                FontSize = (double)GetStaticResource("MediumTextSize"),
                FontFamily = (string)GetStaticResource("RegularFont"),
                PlaceholderColor = Color.LightGray,
                CancelButtonColor = Color.Gray,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            search.TextChanged += Search_TextChanged;
            search.SetBinding(Xamarin.Forms.SearchBar.TextProperty, "SearchText");
            search.SetBinding(Xamarin.Forms.SearchBar.PlaceholderProperty, new Binding(".", converter: upperFirstCharConverter, source: Trad.recherche_liste));

            var searchBarFrame = new Frame
            {
                CornerRadius = 10,
                Padding = new Thickness(0),
                HasShadow = false,
                IsClippedToBounds = true,
                Content = search
            };

            SearchBar = new StackLayout
            {
                Padding = new Thickness(10),
                Orientation = StackOrientation.Vertical,
                Spacing = 4,
                BackgroundColor = (Color)GetStaticResource("BlueElectriqueEvrenix"),
                VerticalOptions = LayoutOptions.FillAndExpand,
                IsVisible = true
            };
            SearchBar.Children.Add(searchBarFrame);

            SearchZone = new PancakeView
            {
                HeightRequest = 0,
                CornerRadius = new CornerRadius(0, 0, 10, 10),
                Content = SearchBar
            };
            mainStack.Children.Add(SearchZone);

            var listView = new CustomCleanListView(ListViewCachingStrategy.RetainElement)
            {
                GroupHeaderTemplate = (DataTemplate)GetStaticResource("template-header"),
                ItemTemplate = (DataTemplate)GetStaticResource("template-item"),
                Style = (Style)GetStaticResource("style_list_container"),
                VerticalOptions = LayoutOptions.FillAndExpand,
                IsGroupingEnabled = true,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            listView.SetBinding(ListView.ItemsSourceProperty, "ItemsSource");
            listView.SetBinding(VisualElement.IsVisibleProperty, new Binding("ItemsSourceEmpty", converter: (IValueConverter)GetStaticResource("NegateBooleanConverter")));
            mainStack.Children.Add(listView);

            var emptyStack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            emptyStack.SetBinding(VisualElement.IsVisibleProperty, "ItemsSourceEmpty");
            var emptyLabel = new Label
            {
                FontFamily = (string)GetStaticResource("SemiBoldFont"),
                FontSize = (double)GetStaticResource("TextHeaderSize"),
                TextColor = Color.Gray,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Start,
                HorizontalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(0, 50)
            };
            emptyLabel.SetBinding(Label.TextProperty, new Binding(".", converter: upperFirstCharConverter, source: Trad.aucun_element));
            emptyStack.Children.Add(emptyLabel);
            mainStack.Children.Add(emptyStack);

            sl_buttons = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.End,
                MinimumHeightRequest = 50,
                Padding = new Thickness(10)
            };
            sl_buttons.SetBinding(VisualElement.IsVisibleProperty, "HasModificationFormulaire");

            var buttonsGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star }
                },
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = (Color)GetStaticResource("LightGrayEvrenix"),
                HeightRequest = 50
            };

            var cancelButton = new Button
            {
                Style = (Style)GetStaticResource("buttonCancel")
            };
            Grid.SetColumn(cancelButton, 0);
            cancelButton.SetBinding(Button.TextProperty, new Binding(".", converter: upperFirstCharConverter, source: Trad.annuler));
            cancelButton.SetBinding(Button.CommandProperty, "BackCommand");
            buttonsGrid.Children.Add(cancelButton);

            var saveButton = new Button
            {
                Style = (Style)GetStaticResource("buttonOK")
            };
            saveButton.SetBinding(Button.TextProperty, new Binding(".", converter: upperFirstCharConverter, source: Trad.enregistrer));
            Grid.SetColumn(saveButton, 1);
            saveButton.SetBinding(Button.CommandProperty, "SubmitCommand");
            buttonsGrid.Children.Add(saveButton);

            sl_buttons.Children.Add(buttonsGrid);
            mainStack.Children.Add(sl_buttons);
            root.Children.Add(mainStack);

            // Floating add button
            var addLayout = new AbsoluteLayout();
            AbsoluteLayout.SetLayoutBounds(addLayout, new Rectangle(0.97, 0.97, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
            AbsoluteLayout.SetLayoutFlags(addLayout, AbsoluteLayoutFlags.PositionProportional);
            addLayout.SetBinding(VisualElement.IsVisibleProperty, "HasAddPersonneButton");

            var menuTrigger = new MultiTrigger(typeof(AbsoluteLayout));
            menuTrigger.Conditions.Add(new BindingCondition
            {
                Binding = new Binding("CanMenuBeVisible"),
                Value = "True"
            });
            menuTrigger.EnterActions.Add(new TranslateToAnimation { X = 0, Y = 0 });
            menuTrigger.ExitActions.Add(new TranslateToAnimation { X = 80, Y = 0 });
            addLayout.Triggers.Add(menuTrigger);

            var addButton = new CustomImageButton
            {
                ClassId = "menuPlus",
                Style = (Style)GetStaticResource("buttonMenuContextuel"),
                Source = LoadImage("plus.png")
            };
            addButton.SetBinding(ImageButton.CommandProperty, "AddPersonneCommand");
            addLayout.Children.Add(addButton);
            root.Children.Add(addLayout);

            // Loading overlay
            var loaderLayout = new AbsoluteLayout
            {
                BackgroundColor = (Color)GetStaticResource("BackgroundLoader")
            };
            AbsoluteLayout.SetLayoutBounds(loaderLayout, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(loaderLayout, AbsoluteLayoutFlags.All);
            loaderLayout.SetBinding(VisualElement.IsVisibleProperty, "IsLoading");

            var loaderStack = new StackLayout();
            AbsoluteLayout.SetLayoutBounds(loaderStack, new Rectangle(0.5, 0.5, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
            AbsoluteLayout.SetLayoutFlags(loaderStack, AbsoluteLayoutFlags.PositionProportional);

            var activityIndicator = new ActivityIndicator
            {
                Color = (Color)GetStaticResource("BlueElectriqueEvrenix"),
                VerticalOptions = LayoutOptions.Center
            };
            activityIndicator.SetBinding(ActivityIndicator.IsRunningProperty, "IsLoading");
            activityIndicator.SetBinding(VisualElement.IsVisibleProperty, "IsLoading");
            loaderStack.Children.Add(activityIndicator);

            var loadingLabel = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                TextColor = (Color)GetStaticResource("BlueElectriqueEvrenix")
            };
            loadingLabel.SetBinding(Label.TextProperty, new Binding(".", converter: upperFirstCharConverter, source: Trad.chargement));
            loadingLabel.SetBinding(VisualElement.IsVisibleProperty, "IsLoading");
            loaderStack.Children.Add(loadingLabel);

            loaderLayout.Children.Add(loaderStack);
            root.Children.Add(loaderLayout);

            Content = root;
        }

        private object GetStaticResource(string key)
        {
            // Page-level resources win over application resources, so a key defined here (the two
            // templates added during InitializeComponent) shadows any app-wide entry of the same
            // name.
            if (Resources.TryGetValue(key, out object value))
                return value;
            // Throws KeyNotFoundException when the key is in neither dictionary.
            return Application.Current.Resources[key];
        }

        private static FileImageSource LoadImage(string path)
        {
            // Calls the XAML image extension directly; a null service provider is passed because
            // Path alone is enough here.
            return ((IMarkupExtension<FileImageSource>)new FileImageExtension { Path = path }).ProvideValue(null);
        }
        private async void onVisibleSearch(object sender = null, EventArgs e = null)
        {
            // The laid-out Height decides whether the zone is open. Closing animates from 60 to 0,
            // and the finished callback pins it at 0.
            if (SearchZone.Height > 0)
            {
                await Task.Delay(100);
                search.Unfocus();
                Animation animate = new Animation(d => SearchZone.HeightRequest = d, 60, 0);
                animate.Commit(this, "closeSearch", 16, 400, Easing.CubicIn, (d, c) => SearchZone.HeightRequest = 0);
            }
            else
            {
                Animation animate = new Animation(d => SearchZone.HeightRequest = d, 0, 60, Easing.CubicOut);
                // Focus is given only after the 400 ms opening animation completes.
                animate.Commit(this, "openSearch", 16, 400, Easing.CubicInOut, (a, b) => { search.Focus(); });
            }
        }

        /// <summary>
        /// The search is skipped when the context is not the selection view model.
        /// </summary>
        private void Search_TextChanged(object sender, TextChangedEventArgs e)
        {
            (BindingContext as ViewModels.Personne.SelectionPersonneViewModel)?.SearchCommand.Execute(null);
        }

        public void ApplyOnAppearing()
        {
            OnAppearing();
        }
    }
}
