/*
 * Builds the sessions page in code: a gradient background, a two-row grid with the bound logo
 * above, and below it either the session list with provider sign-in and settings link or the
 * new-session button, swapped by NoSession. A loading overlay bound to IsLoading covers
 * everything. The page is registered as "page" so row templates can bind to its commands.
 */
using evrenix.mobility.Engine;
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.ViewModels.Login;
using evrenix.mobility.Touch.CustomControls;
using evrenix.mobility.UIKit.Effects;
using System;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Login
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SessionsUtilisateursView : ContentPage, IBasePage
    {
        private SessionsUtilisateursView page;
        private Grid grid;
        private Image logo;
        private CustomButton boutonConnexionParProvider;
        private Label NumeroVersion;

        /// <summary>
        /// Looks in the page's own resources first, so "template-item" added here is found;
        /// otherwise reads the application dictionary, whose indexer throws when the key is absent.
        /// </summary>
        private object FindStaticResource(string key)
        {
            if (Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }

        /// <summary>
        /// Builds the layout in code; "template-item" must be added before the list view reads it.
        /// </summary>
        private void InitializeComponent()
        {
            page = this;
            // The session rows take their commands from the page found under this name.
            INameScope nameScope = new NameScope();
            NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("page", this);
            NavigationPage.SetHasNavigationBar(this, false);

            var itemTemplate = new DataTemplate(LoadDataTemplate);
            Resources.Add("template-item", itemTemplate);

            var root = new AbsoluteLayout
            {
                BackgroundColor = Color.White
            };

            var background = new BoxView();
            AbsoluteLayout.SetLayoutBounds(background, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(background, AbsoluteLayoutFlags.All);
            var gradient = new LinearGradientBrush
            {
                StartPoint = new Point(0, 0),
                EndPoint = new Point(0, 1)
            };
            gradient.GradientStops.Add(new GradientStop { Color = (Color)FindStaticResource("Azur1"), Offset = 0.1f });
            gradient.GradientStops.Add(new GradientStop { Color = (Color)FindStaticResource("Ciel2"), Offset = 0.9f });
            background.Background = gradient;
            root.Children.Add(background);

            grid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.Transparent
            };
            AbsoluteLayout.SetLayoutBounds(grid, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(grid, AbsoluteLayoutFlags.All);
            grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) });
            grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(2, GridUnitType.Star) });

            logo = new Image
            {
                Margin = new Thickness(0, 0, 0, 30),
                VerticalOptions = LayoutOptions.EndAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                WidthRequest = 200,
                Aspect = Aspect.AspectFit
            };
            Grid.SetRow(logo, 0);
            logo.SetBinding(Image.SourceProperty, new Binding("LogoTouch"));
            grid.Children.Add(logo);

            var loginLayout = new StackLayout
            {
                Padding = new Thickness(10, 0, 10, 10),
                Orientation = StackOrientation.Vertical,
                BackgroundColor = Color.Transparent,
                Spacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            loginLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("NoSession", converter: (IValueConverter)FindStaticResource("NegateBooleanConverter")));
            loginLayout.SetBinding(VisualElement.IsEnabledProperty, new Binding("NoSession", converter: (IValueConverter)FindStaticResource("NegateBooleanConverter")));
            Grid.SetRow(loginLayout, 1);

            var sessionsListView = new CustomCleanListView(ListViewCachingStrategy.RecycleElement)
            {
                WidthRequest = 400,
                Style = (Style)FindStaticResource("style_list_container"),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                ItemTemplate = (DataTemplate)FindStaticResource("template-item"),
                BackgroundColor = Color.Transparent,
            };
            sessionsListView.SetBinding(ListView.ItemsSourceProperty, new Binding("SessionsList"));
            loginLayout.Children.Add(sessionsListView);

            var providerLayout = new StackLayout
            {
                Padding = new Thickness(10),
                Orientation = StackOrientation.Vertical,
                BackgroundColor = Color.Transparent,
                Spacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            boutonConnexionParProvider = new CustomButton();
            boutonConnexionParProvider.AutomationId = "SESSIONUTILISATEURVIEW_ProviderConnexionButton";
            boutonConnexionParProvider.HorizontalOptions = LayoutOptions.Center;
            boutonConnexionParProvider.Padding = new Thickness(4, 4);
            boutonConnexionParProvider.Margin = new Thickness(0, 30, 0, 0);
            boutonConnexionParProvider.HeightRequest = 50;
            boutonConnexionParProvider.WidthRequest = 320;
            boutonConnexionParProvider.BackgroundColor = Color.Transparent;
            boutonConnexionParProvider.TextColor = (Color)FindStaticResource("Marine");
            boutonConnexionParProvider.SetBinding(Button.TextProperty, new Binding(".", converter: (IValueConverter)FindStaticResource("UpperFirstCharConverter"), source: evrenix.mobility.Touch.Cultures.Trad.je_me_connecte_par_provider));
            boutonConnexionParProvider.CornerRadius = 10;
            boutonConnexionParProvider.FontFamily = (string)FindStaticResource("SemiBoldFont");
            boutonConnexionParProvider.FontSize = (double)FindStaticResource("MediumTextSize");
            boutonConnexionParProvider.SetBinding(VisualElement.IsVisibleProperty, new Binding("CanProviderConnect"));
            boutonConnexionParProvider.Clicked += OnProviderConnexion;
            providerLayout.Children.Add(boutonConnexionParProvider);
            loginLayout.Children.Add(providerLayout);

            var existingSessionsLayout = new CustomTappedStackLayout()
            {
                Padding = new Thickness(10),
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.Center,
                TappedBackgroundColor = (Color)FindStaticResource("Ciel1.1")
            };
            existingSessionsLayout.SetValue(RoundCornersEffect.CornerRadiusProperty, 10);
            var existingSessionsTapGesture = new TapGestureRecognizer()
            {
                NumberOfTapsRequired = 1
            };
            existingSessionsTapGesture.Tapped += OnOpenConfigurer;
            existingSessionsLayout.GestureRecognizers.Add(existingSessionsTapGesture);

            Label configureLabel = new Label()
            {
                AutomationId = "SESSIONSUTILISATEURVIEW_ExistingSession",
                TextDecorations = TextDecorations.Underline,
                TextColor = Color.White,
                FontFamily = (string)FindStaticResource("SemiBoldFont"),
                FontSize = (double)FindStaticResource("LargeTextSize"),
            };
            configureLabel.SetBinding(Label.TextProperty, new Binding(".", converter: (IValueConverter)FindStaticResource("UpperFirstCharConverter"), source: evrenix.mobility.Touch.Cultures.Trad.parametrer));
            existingSessionsLayout.Children.Add(configureLabel);
            loginLayout.Children.Add(existingSessionsLayout);

            // ajouter la version dans le bas de l'écran
            NumeroVersion = new Label();
            NumeroVersion.SetBinding(Label.TextProperty, new Binding("Version", stringFormat: "v{0}"));
            NumeroVersion.TextColor = (Color)FindStaticResource("Ciel1.1");
            NumeroVersion.FontFamily = (string)FindStaticResource("RegularFont");
            NumeroVersion.HorizontalOptions = LayoutOptions.CenterAndExpand;
            NumeroVersion.VerticalOptions = LayoutOptions.End;
            loginLayout.Children.Add(NumeroVersion);

            var debugLabel = new Label
            {
                Text = "VERSION DE DEBUG",
                TextColor = (Color)FindStaticResource("Ciel1.1"),
                FontFamily = (string)FindStaticResource("SemiBoldFont"),
                FontSize = (double)FindStaticResource("TextHeaderSize"),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.EndAndExpand
            };
            debugLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsDebug"));
            loginLayout.Children.Add(debugLabel);

            grid.Children.Add(loginLayout);

            var connectSettingsLayout = new StackLayout()
            {
                Padding = new Thickness(10),
                Orientation = StackOrientation.Vertical,
                BackgroundColor = Color.Transparent,
                Spacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            connectSettingsLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("NoSession"));
            connectSettingsLayout.SetBinding(VisualElement.IsEnabledProperty, new Binding("NoSession"));
            Grid.SetRow(connectSettingsLayout, 1);

            var otherUserButton = new CustomButton()
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                WidthRequest = 280,
                HeightRequest = 50,
                CornerRadius = 10,
                FontFamily = (string)FindStaticResource("SemiBoldFont"),
                FontSize = (double)FindStaticResource("MediumTextSize"),
                BackgroundColor = (Color)FindStaticResource("Marine"),
            };
            otherUserButton.Clicked += OnOtherUser;
            otherUserButton.TextColor = Color.White;
            otherUserButton.AutomationId = "SESSIONSUTILISATEURVIEW_SetUpNewSession";
            otherUserButton.SetBinding(Button.TextProperty, new Binding(".", converter: (IValueConverter)FindStaticResource("UpperFirstCharConverter"), source: evrenix.mobility.Touch.Cultures.Trad.configurer));
            connectSettingsLayout.Children.Add(otherUserButton);

            var configureLabel1 = new Label
            {
                Text = "VERSION DE DEBUG",
                TextColor = (Color)FindStaticResource("Ciel1.1"),
                FontFamily = (string)FindStaticResource("SemiBoldFont"),
                FontSize = (double)FindStaticResource("TextHeaderSize"),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.EndAndExpand
            };
            configureLabel1.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsDebug"));
            connectSettingsLayout.Children.Add(configureLabel1);

            grid.Children.Add(connectSettingsLayout);
            root.Children.Add(grid);

            var activSession = new AbsoluteLayout()
            {
                BackgroundColor = (Color)FindStaticResource("BackgroundLoader"),
            };
            AbsoluteLayout.SetLayoutBounds(activSession, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(activSession, AbsoluteLayoutFlags.All);
            activSession.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsLoading"));

            var stackLayout = new StackLayout();
            AbsoluteLayout.SetLayoutBounds(stackLayout, new Rectangle(0.5, 0.5, -1, -1));
            AbsoluteLayout.SetLayoutFlags(stackLayout, AbsoluteLayoutFlags.PositionProportional);

            var activityIndicator = new ActivityIndicator { Color = (Color)FindStaticResource("BlueElectriqueEvrenix") };
            activityIndicator.SetBinding(ActivityIndicator.IsRunningProperty, new Binding("IsLoading"));
            activityIndicator.SetBinding(ActivityIndicator.IsVisibleProperty, new Binding("IsLoading"));
            activityIndicator.VerticalOptions = LayoutOptions.Center;

            stackLayout.Children.Add(activityIndicator);

            var activityIndicatorLabel = new Label
            {
                VerticalOptions = LayoutOptions.Center,
            };
            activityIndicatorLabel.SetBinding(Label.TextProperty, new Binding(".", converter: (IValueConverter)FindStaticResource("UpperFirstCharConverter"), source: evrenix.mobility.Touch.Cultures.Trad.chargement));
            activityIndicatorLabel.SetBinding(Label.IsVisibleProperty, new Binding("IsLoading"));
            activityIndicatorLabel.TextColor = (Color)FindStaticResource("BlueElectriqueEvrenix");

            stackLayout.Children.Add(activityIndicatorLabel);
            activSession.Children.Add(stackLayout);
            root.Children.Add(activSession);
            this.Content = root;
        }
        /// <summary>
        /// Reruns the page's refresh: OnAppearing executes RefreshPageCommand when the context is a
        /// LoginViewModel.
        /// </summary>
        public void ApplyOnAppearing()
        {
            OnAppearing();
        }
    }
}
