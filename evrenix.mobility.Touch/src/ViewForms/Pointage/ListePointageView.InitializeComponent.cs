/*
 * Builds the Pointage list page in code. It has a title bar bound to BackCommand, a grouped
 * pull-to-refresh list that DataSourceEmpty swaps with an empty message, and an add button that
 * slides away when the menu cannot show.
 */
using Acr.UserDialogs;
using evrenix.mobility.Touch.CustomControls;
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.Extensions;
using evrenix.mobility.Touch.Models;
using evrenix.mobility.UIKit.Animations;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Pointage
{
    public partial class ListePointageView : ContentPage, IBasePage
    {
        /// <summary>
        /// Set to the page itself, which is also registered under this name for the row bindings.
        /// </summary>
        private ContentPage listePointageContentPage;
        /// <summary>
        /// Holds the built content layout and list view once InitializeComponent has run.
        /// </summary>
        private StackLayout content;
        private CustomCleanListView list;

        /// <summary>
        /// Builds the page in code; loading overlay is added last so it sits above the list and add
        /// button while IsLoading is true.
        /// </summary>
        private void InitializeComponent()
        {
            var upperFirstCharConverter = (IValueConverter)Application.Current.Resources["UpperFirstCharConverter"];
            var negateBooleanConverter = (IValueConverter)Application.Current.Resources["NegateBooleanConverter"];

            listePointageContentPage = this;
            // The rows take their commands from the page found under this name.
            INameScope nameScope = new NameScope();
            NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("listePointageContentPage", this);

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
                Margin = Device.RuntimePlatform == Device.Android || Device.RuntimePlatform == Device.UWP
                    ? new Thickness(0, 0, 15, 0)
                    : new Thickness(0)
            };
            titleGrid.SetDynamicResource(VisualElement.BackgroundColorProperty, "BlueElectriqueEvrenix");

            var backFrame = new Frame
            {
                HasShadow = false,
                Padding = new Thickness(0),
                CornerRadius = 5,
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
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            backButton.SetDynamicResource(CustomTappedStackLayout.TappedBackgroundColorProperty, "BlueMarineEvrenix");
            backButton.SetBinding(CustomTappedStackLayout.CommandProperty, "BackCommand");
            backButton.SetDynamicResource(VisualElement.BackgroundColorProperty, "BlueEvrenix");

            var backIcon = new Image
            {
                Margin = new Thickness(0),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                Source = ((IMarkupExtension<FileImageSource>)new FileImageExtension { Path = "ic_back.png" }).ProvideValue(null),
                Scale = 0.8
            };
            backButton.Children.Add(backIcon);
            backFrame.Content = backButton;
            titleGrid.Children.Add(backFrame);

            var titleLabel = new Label
            {
                TextColor = Color.White,
                MaxLines = 2,
                LineBreakMode = LineBreakMode.TailTruncation,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center
            };
            Grid.SetColumn(titleLabel, 1);
            Grid.SetRow(titleLabel, 0);
            titleLabel.SetBinding(Label.TextProperty, new Binding(".", converter: upperFirstCharConverter, source: Trad.temps));
            titleLabel.SetDynamicResource(Label.FontSizeProperty, "LargeTextSize");
            titleGrid.Children.Add(titleLabel);

            NavigationPage.SetTitleView(this, titleGrid);

            // Templates
            var headerTemplate = new DataTemplate();
            ((IDataTemplate)headerTemplate).LoadTemplate = CreateGroupHeaderCell;
            Resources.Add("template-header", headerTemplate);

            var itemTemplate = new DataTemplate();
            ((IDataTemplate)itemTemplate).LoadTemplate = LoadDataTemplate;
            Resources.Add("template-item", itemTemplate);

            // Page content
            var rootLayout = new AbsoluteLayout();
            rootLayout.SetDynamicResource(VisualElement.BackgroundColorProperty, "LightGrayEvrenix");

            var mainLayout = new StackLayout
            {
                Spacing = 0
            };
            AbsoluteLayout.SetLayoutBounds(mainLayout, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(mainLayout, AbsoluteLayoutFlags.All);

            var contentLayout = new StackLayout
            {
                Spacing = 0,
                Padding = new Thickness(0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical
            };
            content = contentLayout;

            var listView = new CustomCleanListView(ListViewCachingStrategy.RecycleElement)
            {
                Margin = new Thickness(0, 0, 0, 10),
                IsGroupingEnabled = true,
                IsPullToRefreshEnabled = true,
                SelectionMode = ListViewSelectionMode.None,
                SeparatorVisibility = SeparatorVisibility.None,
                HasUnevenRows = true,
                GroupHeaderTemplate = headerTemplate,
                ItemTemplate = itemTemplate
            };
            list = listView;
            listView.SetBinding(VisualElement.IsVisibleProperty, new Binding("DataSourceEmpty", converter: negateBooleanConverter));
            listView.SetBinding(VisualElement.IsEnabledProperty, new Binding("DataSourceEmpty", converter: negateBooleanConverter));
            listView.SetDynamicResource(ListView.RefreshControlColorProperty, "BlueElectriqueEvrenix");
            listView.SetBinding(ListView.IsRefreshingProperty, "IsRefreshing");
            listView.SetBinding(ListView.RefreshCommandProperty, "RefreshCommand");
            listView.SetBinding(ItemsView<Cell>.ItemsSourceProperty, "DataSource");
            listView.SetDynamicResource(VisualElement.BackgroundColorProperty, "LightGrayEvrenix");
            contentLayout.Children.Add(listView);

            var emptyLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            emptyLayout.SetBinding(VisualElement.IsVisibleProperty, "DataSourceEmpty");

            var emptyLabel = new Label
            {
                TextColor = Color.Gray,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Start,
                HorizontalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(0, 50)
            };
            emptyLabel.SetBinding(Label.TextProperty, new Binding(".", converter: upperFirstCharConverter, source: Trad.aucun_element));
            emptyLabel.SetDynamicResource(Label.FontFamilyProperty, "SemiBoldFont");
            emptyLabel.SetDynamicResource(Label.FontSizeProperty, "TextHeaderSize");
            emptyLayout.Children.Add(emptyLabel);
            contentLayout.Children.Add(emptyLayout);

            mainLayout.Children.Add(contentLayout);
            rootLayout.Children.Add(mainLayout);

            // Floating add button
            var addButton = new CustomImageButton
            {
                Source = ((IMarkupExtension<FileImageSource>)new FileImageExtension { Path = "plus.png" }).ProvideValue(null)
            };
            addButton.SetBinding(VisualElement.IsVisibleProperty, "ContextualMenuButtonVisible");
            addButton.SetDynamicResource(VisualElement.StyleProperty, "buttonMenuContextuel");
            AbsoluteLayout.SetLayoutBounds(addButton, new Rectangle(0.97, 0.97, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
            AbsoluteLayout.SetLayoutFlags(addButton, AbsoluteLayoutFlags.PositionProportional);
            addButton.SetBinding(ImageButton.CommandProperty, "AddPointageCommand");

            var menuTrigger = new MultiTrigger(typeof(ImageButton))
            {
                Conditions =
                {
                    new BindingCondition { Binding = new Binding("CanMenuBeVisible"), Value = "True" },
                    new BindingCondition { Binding = new Binding("ContextualMenuButtonVisible"), Value = "True" }
                },
                EnterActions =
                {
                    new TranslateToAnimation { X = 0, Y = 0 }
                },
                ExitActions =
                {
                    new TranslateToAnimation { X = 80, Y = 0 }
                }
            };
            addButton.Triggers.Add(menuTrigger);
            rootLayout.Children.Add(addButton);

            // Loading overlay
            var loadingOverlay = new AbsoluteLayout();
            loadingOverlay.SetDynamicResource(VisualElement.BackgroundColorProperty, "BackgroundLoader");
            AbsoluteLayout.SetLayoutBounds(loadingOverlay, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(loadingOverlay, AbsoluteLayoutFlags.All);
            loadingOverlay.SetBinding(VisualElement.IsVisibleProperty, "IsLoading");

            var loadingLayout = new StackLayout();
            AbsoluteLayout.SetLayoutBounds(loadingLayout, new Rectangle(0.5, 0.5, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
            AbsoluteLayout.SetLayoutFlags(loadingLayout, AbsoluteLayoutFlags.PositionProportional);

            var loadingIndicator = new ActivityIndicator
            {
                VerticalOptions = LayoutOptions.Center
            };
            loadingIndicator.SetDynamicResource(ActivityIndicator.ColorProperty, "BlueElectriqueEvrenix");
            loadingIndicator.SetBinding(ActivityIndicator.IsRunningProperty, "IsLoading");
            loadingIndicator.SetBinding(VisualElement.IsVisibleProperty, "IsLoading");
            loadingLayout.Children.Add(loadingIndicator);

            var loadingLabel = new Label
            {
                VerticalOptions = LayoutOptions.Center
            };
            loadingLabel.SetBinding(Label.TextProperty, new Binding(".", converter: upperFirstCharConverter, source: Trad.chargement));
            loadingLabel.SetBinding(VisualElement.IsVisibleProperty, "IsLoading");
            loadingLabel.SetDynamicResource(Label.TextColorProperty, "BlueElectriqueEvrenix");
            loadingLayout.Children.Add(loadingLabel);

            loadingOverlay.Children.Add(loadingLayout);
            rootLayout.Children.Add(loadingOverlay);

            Content = rootLayout;
        }
    }
}
