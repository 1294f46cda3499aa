/*
 * Builds the meter-change form in code: a title bar, a scrolling form of date, time, old reading
 * and new initial value bound to the view model, and cancel and save buttons bound to BackCommand
 * and SubmitCommand.
 */
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.CustomControls;
using evrenix.mobility.Touch.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Releve
{
    public partial class FormChangementCompteurView : ContentPage
    {
        private StackLayout DateOuverture;
        private CustomTimePicker timePicker;
        /// <summary>
        /// The three fields point at the same controls that are registered under these names in the
        /// page's name scope.
        /// </summary>
        private StackLayout sl_buttons;

        private void HideBackButton()
        {
			// The back button is hidden, so leaving the page goes through BackCommand.
			NavigationPage.SetHasBackButton(this, false);
		}

        /// <summary>
        /// The cast throws when the application resource holds another type, and the lookup throws
        /// when the key is missing.
        /// </summary>
        private static T Resource<T>(string key)
        {
            return (T)Application.Current.Resources[key];
        }

        /// <summary>
        /// Both value entries allow three decimals and cap at CompteurMesure.LimiteCompteur; the
        /// old reading also uses DerniereValeurLue as its own minimum, while the new value's
        /// minimum is zero.
        /// </summary>
        private void InitializeComponent()
        {
            NavigationPage.SetHasBackButton(this, false);

            // Title bar
            var titleGrid = new Grid
            {
                ColumnDefinitions = new ColumnDefinitionCollection
                {
                    new ColumnDefinition { Width = new GridLength(35) },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = new GridLength(35) }
                },
                RowDefinitions = new RowDefinitionCollection
                {
                    new RowDefinition { Height = new GridLength(40) }
                },
                ColumnSpacing = 2,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Resource<Color>("BlueElectriqueEvrenix"),
                Margin = Device.RuntimePlatform == Device.Android || Device.RuntimePlatform == Device.UWP
                    ? new Thickness(0, 0, 15, 0)
                    : new Thickness(0)
            };

            var backFrame = new Frame
            {
                HasShadow = false,
                Padding = new Thickness(0),
                CornerRadius = 5f,
                BackgroundColor = Color.Transparent,
                BorderColor = Color.Transparent,
                IsClippedToBounds = true
            };
            Grid.SetColumn(backFrame, 0);
            Grid.SetRow(backFrame, 0);

            var backLayout = new CustomTappedStackLayout
            {
                Padding = new Thickness(5),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                BackgroundColor = Resource<Color>("BlueEvrenix")
            };
            backLayout.TappedBackgroundColor = Resource<Color>("BlueMarineEvrenix");
            backLayout.SetBinding(CustomTappedStackLayout.CommandProperty, new Binding("BackCommand"));

            var backImage = new Image
            {
                Margin = new Thickness(0),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                Scale = 0.8
            };
            backImage.SetValue(Image.SourceProperty, new FileImageExtension { Path = "ic_back.png" }.ProvideValue(null));
            backLayout.Children.Add(backImage);
            backFrame.Content = backLayout;
            titleGrid.Children.Add(backFrame);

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
            titleLabel.SetBinding(Label.TextProperty, new Binding(".", converter: Resource<IValueConverter>("UpperFirstCharConverter"), source: Trad.chgt_compteur_title));
            titleGrid.Children.Add(titleLabel);

            NavigationPage.SetTitleView(this, titleGrid);

            // Page content
            var mainLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0,
                BackgroundColor = Resource<Color>("LightGrayEvrenix")
            };

            var scrollView = new ScrollView
            {
                Orientation = ScrollOrientation.Vertical,
                Padding = new Thickness(10, 0)
            };

            var scrollContent = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            var subtitleLabel = new Label
            {
                FontSize = Resource<double>("TextHeaderSize"),
                FontFamily = Resource<string>("RegularFont"),
                LineHeight = 0.9,
                TextColor = Resource<Color>("BlueMarineEvrenix"),
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(0, 20)
            };
            subtitleLabel.SetBinding(Label.TextProperty, new Binding(".", converter: Resource<IValueConverter>("UpperFirstCharConverter"), source: Trad.chgt_compteur_subtitle));
            scrollContent.Children.Add(subtitleLabel);

            var formFrame = new Frame
            {
                Style = Resource<Style>("roundedFrame"),
                Padding = new Thickness(0),
                Margin = new Thickness(0, 0, 0, 10)
            };

            var formLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Spacing = 0
            };

            // Date of change
            var dateOuverture = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Padding = new Thickness(20, 5),
                BackgroundColor = Color.White
            };

            var dateLegendLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            var dateLegend = new Label
            {
                Style = Resource<Style>("formLegend")
            };
            dateLegend.SetBinding(Label.TextProperty, new Binding(".", converter: Resource<IValueConverter>("ToUpperConverter"), source: Trad.date_changement));
            dateLegendLayout.Children.Add(dateLegend);

            var dateRequired = new Label
            {
                Text = " *",
                Style = Resource<Style>("formLegend")
            };
            var dateRequiredTrigger = new DataTrigger(typeof(Label))
            {
                Binding = new Binding("DateView", converter: Resource<IValueConverter>("DateTimeRequiredConverter")),
                Value = "False"
            };
            dateRequiredTrigger.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = Resource<object>("FormNotValidColor") });
            dateRequired.Triggers.Add(dateRequiredTrigger);
            dateLegendLayout.Children.Add(dateRequired);
            dateOuverture.Children.Add(dateLegendLayout);

            var dateGrid = new Grid
            {
                ColumnDefinitions = new ColumnDefinitionCollection
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };

            var datePicker = new CustomNullableDatePicker
            {
                TextColor = Color.Black,
                FontFamily = Resource<string>("RegularFont"),
                FontSize = Resource<double>("MediumTextSize"),
                HeightRequest = 40
            };
            Grid.SetColumn(datePicker, 1);
            datePicker.SetBinding(CustomNullableDatePicker.NullableDateProperty, new Binding("DateView"));
            dateGrid.Children.Add(datePicker);

            var heurePicker = new CustomTimePicker
            {
                HeightRequest = 40,
                FontFamily = Resource<string>("RegularFont"),
                TextColor = Color.Black,
                FontSize = Resource<double>("MediumTextSize")
            };
            heurePicker.SetBinding(TimePicker.TimeProperty, new Binding("HeureView", BindingMode.TwoWay));
            Grid.SetColumn(heurePicker, 2);
            heurePicker.SetBinding(CustomTimePicker.LinkedDateProperty, new Binding("DateView"));
            dateGrid.Children.Add(heurePicker);

            dateOuverture.Children.Add(dateGrid);
            formLayout.Children.Add(dateOuverture);

            formLayout.Children.Add(new BoxView
            {
                HeightRequest = 1,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Resource<Color>("LightGrayEvrenix"),
                Margin = new Thickness(0)
            });

            // Old meter last reading
            var ancienneValeurGrid = new Grid
            {
                ColumnDefinitions = new ColumnDefinitionCollection
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star }
                },
                RowDefinitions = new RowDefinitionCollection
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                },
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(20, 5),
                BackgroundColor = Color.White
            };

            var ancienneValeurLegend = new Label
            {
                Style = Resource<Style>("formLegend")
            };
            Grid.SetColumn(ancienneValeurLegend, 0);
            Grid.SetRow(ancienneValeurLegend, 0);
            ancienneValeurLegend.SetBinding(Label.TextProperty, new Binding(".", converter: Resource<IValueConverter>("ToUpperConverter"), source: Trad.chgt_compteur_ancienne_valeur));
            ancienneValeurGrid.Children.Add(ancienneValeurLegend);

            var ancienneValeurRequired = new Label
            {
                Text = " *",
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                Style = Resource<Style>("formLegend")
            };
            Grid.SetColumn(ancienneValeurRequired, 1);
            Grid.SetRow(ancienneValeurRequired, 0);
            var ancienneValeurTrigger = new DataTrigger(typeof(Label))
            {
                Binding = new Binding("DerniereValeurLue", converter: Resource<IValueConverter>("NumberRequiredConverter")),
                Value = "False"
            };
            ancienneValeurTrigger.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = Resource<object>("FormNotValidColor") });
            ancienneValeurRequired.Triggers.Add(ancienneValeurTrigger);
            ancienneValeurGrid.Children.Add(ancienneValeurRequired);

            var ancienneValeurEntry = new CustomDecimalEntry
            {
                FontSize = Resource<double>("MediumTextSize"),
                PlaceholderColor = Color.LightGray,
                TextColor = Color.Black,
                AutomationId = "FORMCHANGEMENTCOMPTEURVIEW_AncienneValeurEntry",
                VerticalOptions = LayoutOptions.FillAndExpand,
                FontFamily = Resource<string>("RegularFont"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Keyboard = Keyboard.Numeric
            };
            Grid.SetColumn(ancienneValeurEntry, 0);
            Grid.SetRow(ancienneValeurEntry, 1);
            Grid.SetColumnSpan(ancienneValeurEntry, 2);
            ancienneValeurEntry.SetValue(CustomDecimalEntry.DigitsProperty, 0);
            ancienneValeurEntry.SetValue(CustomDecimalEntry.DecimalDigitsProperty, 3);
            ancienneValeurEntry.SetBinding(CustomDecimalEntry.MaxValueProperty, new Binding("CompteurMesure.LimiteCompteur", BindingMode.OneWay));
            ancienneValeurEntry.SetBinding(CustomDecimalEntry.MinValueProperty, new Binding("DerniereValeurLue"));
            ancienneValeurEntry.SetBinding(Entry.PlaceholderProperty, new Binding(".", converter: Resource<IValueConverter>("UpperFirstCharConverter"), source: Trad.chgt_compteur_ancienne_valeur_placeholder));
            ancienneValeurEntry.SetBinding(CustomDecimalEntry.ValueProperty, new Binding("DerniereValeurLue"));
            ancienneValeurGrid.Children.Add(ancienneValeurEntry);

            formLayout.Children.Add(ancienneValeurGrid);

            formLayout.Children.Add(new BoxView
            {
                HeightRequest = 1,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Resource<Color>("LightGrayEvrenix"),
                Margin = new Thickness(0)
            });

            // New meter initial value
            var valeurInitialeGrid = new Grid
            {
                ColumnDefinitions = new ColumnDefinitionCollection
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star }
                },
                RowDefinitions = new RowDefinitionCollection
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                },
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(20, 5),
                BackgroundColor = Color.White
            };

            var valeurInitialeLegend = new Label
            {
                Style = Resource<Style>("formLegend")
            };
            Grid.SetColumn(valeurInitialeLegend, 0);
            Grid.SetRow(valeurInitialeLegend, 0);
            valeurInitialeLegend.SetBinding(Label.TextProperty, new Binding(".", converter: Resource<IValueConverter>("ToUpperConverter"), source: Trad.chgt_compteur_valeur_initiale));
            valeurInitialeGrid.Children.Add(valeurInitialeLegend);

            var valeurInitialeEntry = new CustomDecimalEntry
            {
                FontSize = Resource<double>("MediumTextSize"),
                PlaceholderColor = Color.LightGray,
                AutomationId = "FORMCHANGEMENTCOMPTEURVIEW_NouvelleValeurEntry",
                TextColor = Color.Black,
                VerticalOptions = LayoutOptions.FillAndExpand,
                FontFamily = Resource<string>("RegularFont"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Keyboard = Keyboard.Numeric
            };
            Grid.SetColumn(valeurInitialeEntry, 0);
            Grid.SetRow(valeurInitialeEntry, 1);
            Grid.SetColumnSpan(valeurInitialeEntry, 2);
            valeurInitialeEntry.SetValue(CustomDecimalEntry.DigitsProperty, 0);
            valeurInitialeEntry.SetValue(CustomDecimalEntry.DecimalDigitsProperty, 3);
            valeurInitialeEntry.SetBinding(CustomDecimalEntry.MaxValueProperty, new Binding("CompteurMesure.LimiteCompteur", BindingMode.OneWay));
            valeurInitialeEntry.SetValue(CustomDecimalEntry.MinValueProperty, 0m);
            valeurInitialeEntry.SetBinding(Entry.PlaceholderProperty, new Binding(".", converter: Resource<IValueConverter>("UpperFirstCharConverter"), source: Trad.chgt_compteur_valeur_initiale_placeholder));
            valeurInitialeEntry.SetBinding(CustomDecimalEntry.ValueProperty, new Binding("ValeurInitiale"));
            valeurInitialeGrid.Children.Add(valeurInitialeEntry);

            formLayout.Children.Add(valeurInitialeGrid);

            formFrame.Content = formLayout;
            scrollContent.Children.Add(formFrame);
            scrollView.Content = scrollContent;
            mainLayout.Children.Add(scrollView);

            // Buttons
            var buttonsLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.EndAndExpand,
                MinimumHeightRequest = 70,
                HeightRequest = 70,
                Padding = new Thickness(10, 0)
            };

            var buttonsGrid = new Grid
            {
                ColumnDefinitions = new ColumnDefinitionCollection
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star }
                },
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Resource<Color>("LightGrayEvrenix"),
                HeightRequest = 50,
                Margin = new Thickness(0, 10)
            };

            var cancelButton = new Button
            {
                Style = Resource<Style>("buttonCancel")
            };
            Grid.SetColumn(cancelButton, 0);
            cancelButton.SetBinding(Button.TextProperty, new Binding(".", converter: Resource<IValueConverter>("UpperFirstCharConverter"), source: Trad.annuler));
            cancelButton.SetBinding(Button.CommandProperty, new Binding("BackCommand"));
            buttonsGrid.Children.Add(cancelButton);

            var saveButton = new Button
            {
                Style = Resource<Style>("buttonOK"),
                AutomationId = "FORMCHANGEMENTCOMPTEURVIEW_SaveButton"
            };
            saveButton.SetBinding(Button.TextProperty, new Binding(".", converter: Resource<IValueConverter>("UpperFirstCharConverter"), source: Trad.enregistrer));
            Grid.SetColumn(saveButton, 1);
            saveButton.SetBinding(Button.CommandProperty, new Binding("SubmitCommand"));
            buttonsGrid.Children.Add(saveButton);

            buttonsLayout.Children.Add(buttonsGrid);
            mainLayout.Children.Add(buttonsLayout);

            var nameScope = NameScope.GetNameScope(this) ?? new NameScope();
            NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("DateOuverture", dateOuverture);
            if (dateOuverture.StyleId == null) dateOuverture.StyleId = "DateOuverture";
            nameScope.RegisterName("timePicker", heurePicker);
            if (heurePicker.StyleId == null) heurePicker.StyleId = "timePicker";
            nameScope.RegisterName("sl_buttons", buttonsLayout);
            if (buttonsLayout.StyleId == null) buttonsLayout.StyleId = "sl_buttons";

            DateOuverture = dateOuverture;
            timePicker = heurePicker;
            sl_buttons = buttonsLayout;

            Content = mainLayout;
        }
    }
}
