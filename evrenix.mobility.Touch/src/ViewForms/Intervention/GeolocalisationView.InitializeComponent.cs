/*
 * Builds the geolocation page in code: the GPS position, signal and precision readings, the
 * equipment-position switch and the note all bind to the page's BindingContext. Cancel and save
 * run BackCommand and SubmitCommand, and the overlay follows IsLoading. The four fields are also
 * registered in the page's name scope, so they can be found by name.
 */
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.CustomControls;
using evrenix.mobility.Touch.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Intervention
{
    public partial class GeolocalisationView : ContentPage
    {
        /// <summary>
        /// These fields stay null until InitializeComponent runs.
        /// </summary>
        private StackLayout ALire;
        private StackLayout Note;
        private StackLayout sl_buttons;
        private Switch switch_geopositionnementEquipement;

        public GeolocalisationView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Throws if the application resources lack the key or hold another type.
        /// </summary>
        private static T Resource<T>(string key)
        {
            return (T)Application.Current.Resources[key];
        }

        /// <summary>
        /// Builds the page in code; loadingOverlay is added after mainLayout so it draws on top
        /// and, while IsLoading is true, blocks touches to the form.
        /// </summary>
        private void InitializeComponent()
        {
            // Header with back button and title
            var backButton = new CustomTappedStackLayout
            {
                Padding = new Thickness(5),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                TappedBackgroundColor = Resource<Color>("BlueMarineEvrenix"),
                BackgroundColor = Resource<Color>("BlueEvrenix")
            };
            backButton.SetBinding(CustomTappedStackLayout.CommandProperty, "BackCommand");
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

            var titleLabel = new Label
            {
                FontSize = Resource<double>("LargeTextSize"),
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
            titleLabel.SetBinding(Label.TextProperty, new Binding("Title", converter: Resource<IValueConverter>("UpperFirstCharConverter")));

            var header = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = 35 },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = 35 }
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = 50 }
                },
                ColumnSpacing = 2,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Resource<Color>("BlueElectriqueEvrenix"),
                Padding = new Thickness(15, 0)
            };
            header.Children.Add(backFrame);
            header.Children.Add(titleLabel);

            // Current GPS position
            var positionLegend = new Label { Style = Resource<Style>("formLegend") };
            positionLegend.SetBinding(Label.TextProperty, new Binding(".", converter: Resource<IValueConverter>("ToUpperConverter"), source: Trad.position_gps_actuelle));

            var positionLabel = new Label
            {
                TextColor = Color.Black,
                FontFamily = Resource<string>("RegularFont"),
                FontSize = Resource<double>("MediumTextSize")
            };
            Grid.SetRow(positionLabel, 0);
            Grid.SetColumn(positionLabel, 0);
            positionLabel.SetBinding(Label.TextProperty, "Position");

            var positionLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                BackgroundColor = Color.White
            };
            positionLayout.Children.Add(positionLegend);
            positionLayout.Children.Add(positionLabel);

            var separator = new BoxView
            {
                HeightRequest = 2,
                BackgroundColor = Resource<Color>("LightGrayEvrenix"),
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            // Accuracy
            var precisionLegend = new Label { Style = Resource<Style>("formLegend") };
            precisionLegend.SetBinding(Label.TextProperty, new Binding(".", converter: Resource<IValueConverter>("ToUpperConverter"), source: Trad.precision));

            var signalIcon = new Label
            {
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
                Style = Resource<Style>("fa-signal"),
                FontFamily = Resource<string>("FontAwesome"),
                FontSize = Resource<double>("MediumTextSize")
            };
            signalIcon.SetBinding(Label.TextColorProperty, "CouleurSignal");

            var signalLabel = new Label
            {
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
                FontFamily = Resource<string>("RegularFont"),
                FontSize = Resource<double>("MediumTextSize")
            };
            signalLabel.SetBinding(Label.TextColorProperty, "CouleurSignal");
            signalLabel.SetBinding(Label.TextProperty, "Signal");

            var precisionLabel = new Label
            {
                TextColor = Color.Black,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
                FontFamily = Resource<string>("RegularFont"),
                FontSize = Resource<double>("MediumTextSize")
            };
            Grid.SetRow(precisionLabel, 0);
            Grid.SetColumn(precisionLabel, 1);
            precisionLabel.SetBinding(Label.TextProperty, new Binding("Precision", stringFormat: "({0})"));

            var signalLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.White
            };
            Grid.SetRow(signalLayout, 0);
            Grid.SetColumn(signalLayout, 0);
            signalLayout.Children.Add(signalIcon);
            signalLayout.Children.Add(signalLabel);
            signalLayout.Children.Add(precisionLabel);

            var precisionLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                BackgroundColor = Color.White
            };
            precisionLayout.Children.Add(precisionLegend);
            precisionLayout.Children.Add(signalLayout);

            var gpsLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Padding = new Thickness(20, 5),
                Spacing = 10
            };
            gpsLayout.Children.Add(positionLayout);
            gpsLayout.Children.Add(separator);
            gpsLayout.Children.Add(precisionLayout);

            var gpsFrame = new Frame
            {
                Padding = new Thickness(0),
                HasShadow = false,
                CornerRadius = 10f,
                IsClippedToBounds = true,
                Content = gpsLayout
            };

            // Update equipment position
            var updateLabel = new Label
            {
                Style = Resource<Style>("formLegend"),
                VerticalTextAlignment = TextAlignment.Center
            };
            updateLabel.SetBinding(Label.TextProperty, new Binding(".", converter: Resource<IValueConverter>("UpperFirstCharConverter"), source: Trad.updatePositionEquipement));

            var updateLabelLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            updateLabelLayout.Children.Add(updateLabel);

            switch_geopositionnementEquipement = new Switch
            {
                Style = Resource<Style>("style_Switch"),
                IsTabStop = true
            };
            switch_geopositionnementEquipement.SetBinding(Switch.IsToggledProperty, "GeopositionnementEquipement");

            ALire = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(20, 5),
                BackgroundColor = Color.White
            };
            ALire.Children.Add(updateLabelLayout);
            ALire.Children.Add(switch_geopositionnementEquipement);

            var updateFrame = new Frame
            {
                Style = Resource<Style>("roundedFrame"),
                Content = ALire
            };

            // Note
            var noteLegend = new Label { Style = Resource<Style>("formLegend") };
            noteLegend.SetBinding(Label.TextProperty, new Binding(".", converter: Resource<IValueConverter>("ToUpperConverter"), source: Trad.note));

            var noteEditor = new CustomBorderedEditor
            {
                IsTabStop = true,
                FontFamily = Resource<string>("RegularFont"),
                FontSize = Resource<double>("MediumTextSize"),
                TextColor = Color.Black,
                AutoSize = EditorAutoSizeOption.TextChanges,
                PlaceholderColor = Color.LightGray
            };
            noteEditor.SetBinding(Editor.TextProperty, "Note");
            noteEditor.SetBinding(Editor.PlaceholderProperty, new Binding(".", converter: Resource<IValueConverter>("UpperFirstCharConverter"), source: Trad.note));

            Note = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Padding = new Thickness(20, 5),
                BackgroundColor = Color.White
            };
            Note.Children.Add(noteLegend);
            Note.Children.Add(noteEditor);

            var noteFrame = new Frame
            {
                Style = Resource<Style>("roundedFrame"),
                Padding = new Thickness(0),
                Content = Note
            };

            var formLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Padding = new Thickness(0),
                Margin = new Thickness(0, 10, 0, 0),
                Spacing = 10,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            formLayout.Children.Add(gpsFrame);
            formLayout.Children.Add(updateFrame);
            formLayout.Children.Add(noteFrame);

            var scrollView = new ScrollView
            {
                Padding = new Thickness(10, 0),
                Orientation = ScrollOrientation.Vertical,
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Content = formLayout
            };

            // Buttons
            var cancelButton = new Button { Style = Resource<Style>("buttonCancel") };
            cancelButton.SetBinding(Button.TextProperty, new Binding(".", converter: Resource<IValueConverter>("UpperFirstCharConverter"), source: Trad.annuler));
            Grid.SetColumn(cancelButton, 0);
            Grid.SetRow(cancelButton, 0);
            cancelButton.SetBinding(Button.CommandProperty, "BackCommand");

            var saveButton = new Button { Style = Resource<Style>("buttonOK") };
            saveButton.SetBinding(Button.TextProperty, new Binding(".", converter: Resource<IValueConverter>("UpperFirstCharConverter"), source: Trad.enregistrer));
            Grid.SetColumn(saveButton, 1);
            Grid.SetRow(saveButton, 0);
            saveButton.SetBinding(Button.CommandProperty, "SubmitCommand");

            var buttonsGrid = new Grid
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
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Resource<Color>("LightGrayEvrenix"),
                HeightRequest = 50
            };
            buttonsGrid.Children.Add(cancelButton);
            buttonsGrid.Children.Add(saveButton);

            sl_buttons = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Fill,
                Padding = new Thickness(10)
            };
            sl_buttons.Children.Add(buttonsGrid);

            var mainLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Spacing = 0,
                BackgroundColor = Resource<Color>("LightGrayEvrenix"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            AbsoluteLayout.SetLayoutBounds(mainLayout, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(mainLayout, AbsoluteLayoutFlags.All);
            mainLayout.Children.Add(header);
            mainLayout.Children.Add(scrollView);
            mainLayout.Children.Add(sl_buttons);

            // Loading overlay
            var activityIndicator = new ActivityIndicator
            {
                Color = Resource<Color>("BlueElectriqueEvrenix"),
                VerticalOptions = LayoutOptions.Center
            };
            activityIndicator.SetBinding(ActivityIndicator.IsRunningProperty, "IsLoading");
            activityIndicator.SetBinding(VisualElement.IsVisibleProperty, "IsLoading");

            var loadingLabel = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                TextColor = Resource<Color>("BlueElectriqueEvrenix")
            };
            loadingLabel.SetBinding(Label.TextProperty, new Binding(".", converter: Resource<IValueConverter>("UpperFirstCharConverter"), source: Trad.chargement));
            loadingLabel.SetBinding(VisualElement.IsVisibleProperty, "IsLoading");

            var loadingLayout = new StackLayout();
            AbsoluteLayout.SetLayoutBounds(loadingLayout, new Rectangle(0.5, 0.5, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
            AbsoluteLayout.SetLayoutFlags(loadingLayout, AbsoluteLayoutFlags.PositionProportional);
            loadingLayout.Children.Add(activityIndicator);
            loadingLayout.Children.Add(loadingLabel);

            var loadingOverlay = new AbsoluteLayout
            {
                BackgroundColor = Resource<Color>("BackgroundLoader")
            };
            AbsoluteLayout.SetLayoutBounds(loadingOverlay, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(loadingOverlay, AbsoluteLayoutFlags.All);
            loadingOverlay.SetBinding(VisualElement.IsVisibleProperty, "IsLoading");
            loadingOverlay.Children.Add(loadingLayout);

            var root = new AbsoluteLayout
            {
                BackgroundColor = Resource<Color>("LightGrayEvrenix")
            };
            root.Children.Add(mainLayout);
            root.Children.Add(loadingOverlay);

            var nameScope = NameScope.GetNameScope(this) ?? new NameScope();
            NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("ALire", ALire);
            nameScope.RegisterName("switch_geopositionnementEquipement", switch_geopositionnementEquipement);
            nameScope.RegisterName("Note", Note);
            nameScope.RegisterName("sl_buttons", sl_buttons);

            Content = root;
        }
    }
}
