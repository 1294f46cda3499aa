using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.CustomControls;
using evrenix.mobility.Touch.Extensions;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Agenda
{
    public partial class SelectionFeuilleDeTempsView : ContentPage, IBasePage
    {
        /// <summary>
        /// Casts the app-wide resource directly, so a missing key or a value of another type throws
        /// at page build time.
        /// </summary>
        private static T GetResource<T>(string key)
        {
            return (T)Application.Current.Resources[key];
        }

#if CSHARP_INITIALIZECOMPONENT // built from SelectionFeuilleDeTempsView.xaml, whose names (_listView, OnChecked) the code uses
        /// <summary>
        /// Builds the view in code; save starts disabled and button row hidden, offset 40 and
        /// transparent.
        /// </summary>
        private void InitializeComponent()
        {
            page = this;
            if (StyleId == null) StyleId = "page";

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
                ColumnSpacing = 2d,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            titleGrid.BackgroundColor = GetResource<Color>("BlueElectriqueEvrenix");

            var titleMargin = new OnPlatform<Thickness>();
            titleMargin.Platforms.Add(new On { Platform = new List<string>(1) { "iOS" }, Value = new Thickness(0, 0, 0, 0) });
            titleMargin.Platforms.Add(new On { Platform = new List<string>(2) { "Android", "UWP" }, Value = new Thickness(0, 0, 15, 0) });
            titleGrid.Margin = (Thickness)titleMargin;

            var backFrame = new Frame
            {
                HasShadow = false,
                Padding = new Thickness(0d),
                CornerRadius = 5f,
                BackgroundColor = Color.Transparent,
                BorderColor = Color.Transparent,
                IsClippedToBounds = true
            };
            Grid.SetColumn(backFrame, 0);
            Grid.SetRow(backFrame, 0);

            var backButton = new CustomTappedStackLayout
            {
                Padding = new Thickness(5d),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            backButton.SetBinding(CustomTappedStackLayout.CommandProperty, new Binding("BackCommand"));
            backButton.TappedBackgroundColor = GetResource<Color>("BlueMarineEvrenix");
            backButton.BackgroundColor = GetResource<Color>("BlueEvrenix");

            var backImage = new Image
            {
                Margin = new Thickness(0d),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start
            };
            backImage.Source = ((IMarkupExtension<FileImageSource>)new FileImageExtension { Path = "ic_back.png" }).ProvideValue(null);
            backImage.Scale = 0.8;
            backButton.Children.Add(backImage);
            backFrame.Content = backButton;
            titleGrid.Children.Add(backFrame);

            var titleLabel = new Label();
            Grid.SetColumn(titleLabel, 1);
            Grid.SetRow(titleLabel, 0);
            titleLabel.SetBinding(Label.TextProperty, new Binding("Title", converter: GetResource<IValueConverter>("UpperFirstCharConverter")));
            titleLabel.FontSize = GetResource<double>("LargeTextSize");
            titleLabel.TextColor = Color.White;
            titleLabel.MaxLines = 2;
            titleLabel.LineBreakMode = LineBreakMode.TailTruncation;
            titleLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
            titleLabel.HorizontalOptions = LayoutOptions.CenterAndExpand;
            titleLabel.VerticalTextAlignment = TextAlignment.Center;
            titleLabel.HorizontalTextAlignment = TextAlignment.Center;
            titleGrid.Children.Add(titleLabel);

            NavigationPage.SetTitleView(this, titleGrid);

            // Page content
            var rootLayout = new AbsoluteLayout();
            rootLayout.BackgroundColor = GetResource<Color>("LightGrayEvrenix");

            var mainLayout = new StackLayout();
            AbsoluteLayout.SetLayoutBounds(mainLayout, new Rectangle(0d, 0d, 1d, 1d));
            AbsoluteLayout.SetLayoutFlags(mainLayout, AbsoluteLayoutFlags.All);
            mainLayout.BackgroundColor = GetResource<Color>("LightGrayEvrenix");
            mainLayout.Spacing = 0d;

            content = new StackLayout();
            if (content.StyleId == null) content.StyleId = "content";
            content.BackgroundColor = GetResource<Color>("LightGrayEvrenix");
            content.VerticalOptions = LayoutOptions.FillAndExpand;
            content.Spacing = 0d;
            content.Padding = new Thickness(0d);

            var refreshIndicator = new ActivityIndicator();
            refreshIndicator.Color = GetResource<Color>("BlueElectriqueEvrenix");
            refreshIndicator.SetBinding(ActivityIndicator.IsRunningProperty, new Binding("IsRefreshing"));
            refreshIndicator.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsRefreshing"));
            refreshIndicator.VerticalOptions = LayoutOptions.Center;
            refreshIndicator.Margin = new Thickness(0d, 10d);
            refreshIndicator.HorizontalOptions = LayoutOptions.CenterAndExpand;
            content.Children.Add(refreshIndicator);

            var listView = new CustomCleanListView(ListViewCachingStrategy.RecycleElement);
            listView.SetBinding(VisualElement.IsVisibleProperty, new Binding("DataSourceEmpty", converter: GetResource<IValueConverter>("NegateBooleanConverter")));
            listView.SetBinding(VisualElement.IsEnabledProperty, new Binding("DataSourceEmpty", converter: GetResource<IValueConverter>("NegateBooleanConverter")));
            listView.SetBinding(ItemsView<Cell>.ItemsSourceProperty, new Binding("ItemsSource"));
            listView.VerticalOptions = LayoutOptions.FillAndExpand;
            listView.HasUnevenRows = true;
            listView.SelectionMode = ListViewSelectionMode.None;
            listView.BackgroundColor = Color.Transparent;
            listView.SeparatorVisibility = SeparatorVisibility.None;

            var itemTemplate = new DataTemplate();
            var itemTemplateLoader = new ItemTemplateLoader
            {
                parentValues = new object[] { itemTemplate, listView, content, mainLayout, rootLayout, this },
                root = this
            };
            ((IDataTemplate)itemTemplate).LoadTemplate = itemTemplateLoader.LoadDataTemplate;
            listView.ItemTemplate = itemTemplate;
            content.Children.Add(listView);

            var emptyLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            emptyLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("DataSourceEmpty"));

            var emptyLabel = new Label();
            emptyLabel.SetBinding(Label.TextProperty, new Binding(".", converter: GetResource<IValueConverter>("UpperFirstCharConverter"), source: Trad.aucun_element));
            emptyLabel.FontFamily = GetResource<string>("SemiBoldFont");
            emptyLabel.FontSize = GetResource<double>("TextHeaderSize");
            emptyLabel.TextColor = Color.Gray;
            emptyLabel.VerticalOptions = LayoutOptions.FillAndExpand;
            emptyLabel.HorizontalOptions = LayoutOptions.FillAndExpand;
            emptyLabel.VerticalTextAlignment = TextAlignment.Start;
            emptyLabel.HorizontalTextAlignment = TextAlignment.Center;
            emptyLabel.Margin = new Thickness(0d, 50d);
            emptyLayout.Children.Add(emptyLabel);
            content.Children.Add(emptyLayout);

            buttons = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star }
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto }
                },
                MinimumHeightRequest = 50d,
                TranslationY = 40d,
                Opacity = 0d,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(10d)
            };
            if (buttons.StyleId == null) buttons.StyleId = "buttons";
            buttons.BackgroundColor = GetResource<Color>("LightGrayEvrenix");

            var cancelButton = new Button();
            Grid.SetRow(cancelButton, 0);
            Grid.SetColumn(cancelButton, 0);
            cancelButton.Style = GetResource<Style>("buttonCancel");
            cancelButton.SetBinding(Button.TextProperty, new Binding(".", converter: GetResource<IValueConverter>("UpperFirstCharConverter"), source: Trad.annuler));
            cancelButton.SetBinding(Button.CommandProperty, new Binding("BackCommand"));
            buttons.Children.Add(cancelButton);

            saveButton = new Button();
            if (saveButton.StyleId == null) saveButton.StyleId = "saveButton";
            Grid.SetRow(saveButton, 0);
            Grid.SetColumn(saveButton, 1);
            saveButton.BackgroundColor = GetResource<Color>("GrayEvrenix");
            saveButton.IsEnabled = false;
            saveButton.Style = GetResource<Style>("buttonOK");
            saveButton.SetBinding(Button.TextProperty, new Binding(".", converter: GetResource<IValueConverter>("UpperFirstCharConverter"), source: Trad.enregistrer));
            saveButton.SetBinding(Button.CommandProperty, new Binding("SubmitCommand"));
            buttons.Children.Add(saveButton);

            content.Children.Add(buttons);
            mainLayout.Children.Add(content);
            rootLayout.Children.Add(mainLayout);

            // Loading overlay
            var loaderLayout = new AbsoluteLayout();
            loaderLayout.BackgroundColor = GetResource<Color>("BackgroundLoader");
            AbsoluteLayout.SetLayoutBounds(loaderLayout, new Rectangle(0d, 0d, 1d, 1d));
            AbsoluteLayout.SetLayoutFlags(loaderLayout, AbsoluteLayoutFlags.All);
            loaderLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsLoading"));

            var loaderStack = new StackLayout();
            AbsoluteLayout.SetLayoutBounds(loaderStack, new Rectangle(0.5d, 0.5d, -1d, -1d));
            AbsoluteLayout.SetLayoutFlags(loaderStack, AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.YProportional);

            var loaderIndicator = new ActivityIndicator();
            loaderIndicator.Color = GetResource<Color>("BlueElectriqueEvrenix");
            loaderIndicator.SetBinding(ActivityIndicator.IsRunningProperty, new Binding("IsLoading"));
            loaderIndicator.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsLoading"));
            loaderIndicator.VerticalOptions = LayoutOptions.Center;
            loaderStack.Children.Add(loaderIndicator);

            var loaderLabel = new Label();
            loaderLabel.SetBinding(Label.TextProperty, new Binding(".", converter: GetResource<IValueConverter>("UpperFirstCharConverter"), source: Trad.chargement));
            loaderLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsLoading"));
            loaderLabel.VerticalOptions = LayoutOptions.Center;
            loaderLabel.TextColor = GetResource<Color>("BlueElectriqueEvrenix");
            loaderStack.Children.Add(loaderLabel);

            loaderLayout.Children.Add(loaderStack);
            rootLayout.Children.Add(loaderLayout);

            Content = rootLayout;
        }
#endif
        public void ApplyOnAppearing()
        {
            OnAppearing();
        }
    }
}
