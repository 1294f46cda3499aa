/*
 * Builds the page's visual tree in code: a title bar bound to PageName, then either the
 * InfosDocumentVente panel or the ArticlesAFacturer list with three command buttons, as
 * HasNoDocumentVente selects.
 */
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.CustomControls;
using evrenix.mobility.Touch.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Facturation
{
    public partial class ListeFacturationView : ContentPage
    {
        private ContentPage page;
        /// <summary>
        /// A zero-height transparent spacer at the bottom of mainStack, tagged with StyleId
        /// "safeArea".
        /// </summary>
        private BoxView safeArea;

        /// <summary>
        /// Builds the page in code; "template-item" is added to page resources before the ListView
        /// reads it, so that order must hold.
        /// </summary>
        private void InitializeComponent()
        {
            page = this;

            NavigationPage.SetHasBackButton(this, false);

            var titleGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = 35 },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = 35 }
                },
                RowDefinitions = { new RowDefinition { Height = 40 } },
                ColumnSpacing = 2,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = GetResource<Color>("BlueElectriqueEvrenix"),
                Margin = Device.RuntimePlatform == Device.Android || Device.RuntimePlatform == Device.UWP
                    ? new Thickness(0, 0, 15, 0)
                    : new Thickness(0, 0, 0, 0)
            };

            var backButton = new CustomTappedStackLayout
            {
                Padding = new Thickness(5),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                TappedBackgroundColor = GetResource<Color>("BlueMarineEvrenix"),
                BackgroundColor = GetResource<Color>("BlueEvrenix")
            };
            backButton.SetBinding(CustomTappedStackLayout.CommandProperty, new Binding("BackCommand"));
            backButton.Children.Add(new Image
            {
                Margin = new Thickness(0),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                Source = ((IMarkupExtension<FileImageSource>)new FileImageExtension { Path = "ic_back.png" }).ProvideValue(null),
                Scale = 0.8
            });

            var backFrame = new Frame
            {
                HasShadow = false,
                Padding = new Thickness(0),
                CornerRadius = 5f,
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
            Grid.SetColumn(titleLabel, 1);
            Grid.SetRow(titleLabel, 0);
            titleLabel.SetBinding(Label.TextProperty, new Binding("PageName", converter: GetResource<IValueConverter>("UpperFirstCharConverter")));
            titleGrid.Children.Add(titleLabel);

            NavigationPage.SetTitleView(this, titleGrid);

            var templateItem = CreateFactureDetailTemplate();
            Resources.Add("template-item", templateItem);

            var rootLayout = new AbsoluteLayout
            {
                BackgroundColor = GetResource<Color>("LightGrayEvrenix")
            };

            var mainStack = new StackLayout
            {
                BackgroundColor = GetResource<Color>("LightGrayEvrenix"),
                Spacing = 0
            };
            AbsoluteLayout.SetLayoutBounds(mainStack, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(mainStack, AbsoluteLayoutFlags.All);

            var infosStack = new StackLayout
            {
                IsClippedToBounds = true,
                Margin = new Thickness(5),
                Padding = new Thickness(10),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                MinimumHeightRequest = 60
            };
            infosStack.SetBinding(VisualElement.IsVisibleProperty, new Binding("HasNoDocumentVente", converter: GetResource<IValueConverter>("NegateBooleanConverter")));

            var infosLabel = new Label
            {
                FontFamily = GetResource<string>("SemiBoldFont"),
                FontSize = GetResource<double>("TextHeaderSize"),
                TextColor = Color.Gray,
                VerticalTextAlignment = TextAlignment.Start,
                HorizontalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(0, 50)
            };
            infosLabel.SetBinding(Label.TextProperty, new Binding("InfosDocumentVente"));
            infosStack.Children.Add(infosLabel);
            mainStack.Children.Add(infosStack);

            var listStack = new StackLayout
            {
                Spacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            listStack.SetBinding(VisualElement.IsVisibleProperty, new Binding("HasNoDocumentVente"));

            var loadingIndicator = new ActivityIndicator
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(0, 20),
                Color = GetResource<Color>("Azur2")
            };
            loadingIndicator.SetBinding(ActivityIndicator.IsRunningProperty, new Binding("IsLoading"));
            loadingIndicator.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsLoading"));
            listStack.Children.Add(loadingIndicator);

            var articlesList = new ListView(ListViewCachingStrategy.RetainElement)
            {
                Style = GetResource<Style>("style_list_container"),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ItemTemplate = GetResource<DataTemplate>("template-item")
            };
            articlesList.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsLoading", converter: GetResource<IValueConverter>("NegateBooleanConverter")));
            articlesList.SetBinding(ListView.ItemsSourceProperty, new Binding("ArticlesAFacturer"));
            listStack.Children.Add(articlesList);

            var buttonsStack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.End,
                Spacing = 0,
                Padding = new Thickness(5)
            };
            buttonsStack.SetBinding(VisualElement.IsVisibleProperty, new Binding("ModeCompteRendu"));

            var buttonsGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star }
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                },
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ColumnSpacing = 0,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = GetResource<Color>("LightGrayEvrenix")
            };

            var ajouterButton = new Button
            {
                Style = GetResource<Style>("buttonOK"),
                Margin = new Thickness(2, 0)
            };
            Grid.SetRow(ajouterButton, 0);
            Grid.SetColumn(ajouterButton, 0);
            ajouterButton.SetBinding(Button.TextProperty, new Binding(".", converter: GetResource<IValueConverter>("UpperFirstCharConverter"), source: Trad.ajouter));
            ajouterButton.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsLoading", converter: GetResource<IValueConverter>("NegateBooleanConverter")));
            ajouterButton.SetBinding(Button.CommandProperty, new Binding("AjouterCommand"));
            buttonsGrid.Children.Add(ajouterButton);

            var enregistrerButton = new Button
            {
                Style = GetResource<Style>("buttonOK"),
                Margin = new Thickness(2, 0)
            };
            Grid.SetRow(enregistrerButton, 0);
            Grid.SetColumn(enregistrerButton, 1);
            enregistrerButton.SetBinding(Button.TextProperty, new Binding(".", converter: GetResource<IValueConverter>("UpperFirstCharConverter"), source: Trad.enregistrer));
            enregistrerButton.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsLoading", converter: GetResource<IValueConverter>("NegateBooleanConverter")));
            enregistrerButton.SetBinding(Button.CommandProperty, new Binding("SaveList"));
            buttonsGrid.Children.Add(enregistrerButton);

            var reinitialiserButton = new Button
            {
                Style = GetResource<Style>("buttonCancel"),
                Margin = new Thickness(2, 0)
            };
            Grid.SetRow(reinitialiserButton, 1);
            Grid.SetColumn(reinitialiserButton, 0);
            Grid.SetColumnSpan(reinitialiserButton, 2);
            reinitialiserButton.SetBinding(Button.TextProperty, new Binding(".", converter: GetResource<IValueConverter>("UpperFirstCharConverter"), source: Trad.reinitialiser_liste));
            reinitialiserButton.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsLoading", converter: GetResource<IValueConverter>("NegateBooleanConverter")));
            reinitialiserButton.SetBinding(Button.CommandProperty, new Binding("ResetList"));
            buttonsGrid.Children.Add(reinitialiserButton);

            buttonsStack.Children.Add(buttonsGrid);
            listStack.Children.Add(buttonsStack);
            mainStack.Children.Add(listStack);

            safeArea = new BoxView
            {
                StyleId = "safeArea",
                HeightRequest = 0,
                BackgroundColor = Color.Transparent
            };
            mainStack.Children.Add(safeArea);

            rootLayout.Children.Add(mainStack);
            Content = rootLayout;
        }

        private T GetResource<T>(string key)
        {
            // Page resources win over application resources; a key missing from both throws.
            if (Resources.TryGetValue(key, out var value))
                return (T)value;
            return (T)Application.Current.Resources[key];
        }
    }
}
