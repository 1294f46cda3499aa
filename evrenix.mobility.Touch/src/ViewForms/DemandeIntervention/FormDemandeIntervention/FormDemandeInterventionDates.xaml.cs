/*
 * Builds, in code, a form section for an intervention request with three blocks: the request start
 * date and time, the end date and time, and a stoppage alert switch with its own date and time.
 * Every binding resolves against the BindingContext the view ends up with, reading
 * Personnalisation entries and view-model properties by path. Factory helpers create the labels,
 * pickers, grids and separators, and each one reads styles, fonts and colors from application
 * resources, so those keys must exist before the view is built.
 */
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.CustomControls;
using System;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.Xaml;
using Touch = evrenix.mobility.Touch;
using evrenix.mobility.Touch.ViewModels.DemandeIntervention.FormDemandeIntervention;

namespace evrenix.mobility.Touch.ViewForms.DemandeIntervention.FormDemandeIntervention {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FormDemandeInterventionDates : ContentView {
        /// <summary>
        /// Null until InitializeComponent runs, as are the other three fields; it holds the start
        /// block.
        /// </summary>
        private StackLayout DateOuverture;
        private CustomTimePicker HeureDebutDemande;
        private StackLayout ALire;
        private Switch AlerteArret;

        public FormDemandeInterventionDates(FormCreateDemandeInterventionViewModel vm) {
            // Calls the hand-written builder below, which creates the whole tree and assigns the
            // four fields.
            InitializeComponent();
        }

        /// <summary>
        /// Builds the section in code; each field block binds visibility, read-only state and
        /// required marker to its own Personnalisation entry. The outer frame hides only when all
        /// three blocks are configured invisible.
        /// </summary>
        private void InitializeComponent() {
            var roundedFrame = new Frame {
                Style = Resource<Style>("roundedFrame"),
                Padding = new Thickness(0),
                Margin = new Thickness(0, 0, 0, 10)
            };
            var hiddenTrigger = new MultiTrigger(typeof(Frame));
            hiddenTrigger.Conditions.Add(new BindingCondition { Binding = new Binding("Personnalisation.DebutDemande.Visible"), Value = "False" });
            hiddenTrigger.Conditions.Add(new BindingCondition { Binding = new Binding("Personnalisation.FinDemande.Visible"), Value = "False" });
            hiddenTrigger.Conditions.Add(new BindingCondition { Binding = new Binding("Personnalisation.AlerteArret.Visible"), Value = "False" });
            hiddenTrigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = false });
            roundedFrame.Triggers.Add(hiddenTrigger);

            var mainLayout = new StackLayout { Orientation = StackOrientation.Vertical };

            // Start of the request
            DateOuverture = new StackLayout {
                Orientation = StackOrientation.Vertical,
                Padding = new Thickness(20, 5),
                BackgroundColor = Color.White
            };
            DateOuverture.SetBinding(VisualElement.IsVisibleProperty, "Personnalisation.DebutDemande.Visible");

            var debutLegend = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.FillAndExpand };
            debutLegend.Children.Add(CreateTitleLabel(Trad.date_debut_demande));
            debutLegend.Children.Add(CreateRequiredMarker(" *", "Personnalisation.DebutDemande.Required", "DateDebutDemandeView", "DateTimeRequiredConverter"));
            DateOuverture.Children.Add(debutLegend);

            var debutGrid = CreateDateTimeGrid();
            debutGrid.Children.Add(CreateDatePicker("DateDebutDemandeView", "Personnalisation.DebutDemande.ReadOnly"));
            HeureDebutDemande = CreateTimePicker("HeureDebutDemandeView", "DateDebutDemandeView", "Personnalisation.DebutDemande.ReadOnly");
            HeureDebutDemande.PropertyChanged += HeureDebutDemande_TimeChanged;
            debutGrid.Children.Add(HeureDebutDemande);
            DateOuverture.Children.Add(debutGrid);

            mainLayout.Children.Add(DateOuverture);
            mainLayout.Children.Add(CreateSeparator("Personnalisation.DebutDemande.Visible"));

            // End of the request
            var dateFin = new StackLayout {
                Orientation = StackOrientation.Vertical,
                Padding = new Thickness(20, 5),
                BackgroundColor = Color.White
            };
            dateFin.SetBinding(VisualElement.IsVisibleProperty, "Personnalisation.FinDemande.Visible");

            var finLegend = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.FillAndExpand };
            finLegend.Children.Add(CreateTitleLabel(Trad.date_fin_demande));
            finLegend.Children.Add(CreateRequiredMarker(" *", "Personnalisation.FinDemande.Required", "DateFinDemandeView", "DateTimeRequiredConverter"));
            dateFin.Children.Add(finLegend);

            var finGrid = CreateDateTimeGrid();
            finGrid.Children.Add(CreateDatePicker("DateFinDemandeView", "Personnalisation.FinDemande.ReadOnly"));
            var heureFinDemande = CreateTimePicker("HeureFinDemandeView", "DateFinDemandeView", "Personnalisation.FinDemande.ReadOnly");
            heureFinDemande.PropertyChanged += HeureFinDemande_TimeChanged;
            finGrid.Children.Add(heureFinDemande);
            dateFin.Children.Add(finGrid);

            mainLayout.Children.Add(dateFin);
            mainLayout.Children.Add(CreateSeparator("Personnalisation.FinDemande.Visible"));

            // Stoppage alert
            ALire = new StackLayout {
                Orientation = StackOrientation.Vertical,
                Padding = new Thickness(20, 10),
                BackgroundColor = Color.White
            };
            ALire.SetBinding(VisualElement.IsVisibleProperty, "IsAlerteArretVisible");

            var alerteLegend = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.FillAndExpand };
            var alerteTitle = CreateTitleLabel(Trad.alerte_arret);
            alerteTitle.HorizontalOptions = LayoutOptions.FillAndExpand;
            alerteLegend.Children.Add(alerteTitle);
            alerteLegend.Children.Add(CreateRequiredMarker("* ", "Personnalisation.AlerteArret.Required", "AlerteArret", "BoolRequiredConverter"));

            AlerteArret = new Switch {
                Style = Resource<Style>("style_Switch"),
                Margin = new Thickness(0, -5, 0, 0),
                IsTabStop = true
            };
            AlerteArret.SetBinding(VisualElement.IsEnabledProperty, new Binding("Personnalisation.AlerteArret.ReadOnly", converter: Resource<IValueConverter>("NegateBooleanConverter")));
            AlerteArret.SetBinding(Switch.IsToggledProperty, "AlerteArret");
            AlerteArret.Toggled += AlerteArret_ToggleChanged;
            alerteLegend.Children.Add(AlerteArret);
            ALire.Children.Add(alerteLegend);

            var arretGrid = CreateDateTimeGrid();
            arretGrid.SetBinding(VisualElement.IsVisibleProperty, "IsAlerteArretDateHeureVisible");
            arretGrid.SetBinding(VisualElement.IsEnabledProperty, "IsAlerteArretDateHeureEnabled");

            var dateArret = CreateDatePicker("DateArretView", "Personnalisation.AlerteArret.ReadOnly");
            dateArret.Triggers.Add(CreateDisabledColorTrigger(typeof(CustomNullableDatePicker), DatePicker.TextColorProperty));
            arretGrid.Children.Add(dateArret);

            var heureArret = CreateTimePicker("HeureArretView", "DateArretView", "Personnalisation.AlerteArret.ReadOnly");
            heureArret.Triggers.Add(CreateDisabledColorTrigger(typeof(CustomTimePicker), TimePicker.TextColorProperty));
            arretGrid.Children.Add(heureArret);
            ALire.Children.Add(arretGrid);

            mainLayout.Children.Add(ALire);

            roundedFrame.Content = mainLayout;
            Content = roundedFrame;
        }

        /// <summary>
        /// Throws when the key is missing from application resources or holds another type, so
        /// every key used here must be defined.
        /// </summary>
        private static T Resource<T>(string key) {
            // Value types are unboxed, so the stored object must be exactly that type: a
            // MediumTextSize stored as an int would throw when read as double.
            return (T)Application.Current.Resources[key];
        }

        private static Label CreateTitleLabel(string text) {
            var label = new Label { Style = Resource<Style>("formLegend") };
            // Binds to the text itself as source so the ToUpperConverter can render it in
            // capitals.
            label.SetBinding(Label.TextProperty, new Binding(".", converter: Resource<IValueConverter>("ToUpperConverter"), source: text));
            return label;
        }

        private static Label CreateRequiredMarker(string text, string requiredPath, string validationPath, string converterKey) {
            var label = new Label {
                Text = text,
                Style = Resource<Style>("formLegend")
            };
            // The marker shows only when the field is required, so the color trigger matters only
            // then.
            label.SetBinding(VisualElement.IsVisibleProperty, requiredPath);

            // Turns the marker the invalid color when the converter yields "False" for the bound
            // value; the comparison is with the string "False", not the boolean.
            var notValidTrigger = new DataTrigger(typeof(Label)) {
                Binding = new Binding(validationPath, converter: Resource<IValueConverter>(converterKey)),
                Value = "False"
            };
            // The color is read once here, so later edits to FormNotValidColor in the resources do
            // not reach markers already built.
            notValidTrigger.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = Resource<Color>("FormNotValidColor") });
            label.Triggers.Add(notValidTrigger);
            return label;
        }

        /// <summary>
        /// Three columns: an auto-sized first column with no child here, then date in column 1 and
        /// time in column 2, each taking half the remaining width.
        /// </summary>
        private static Grid CreateDateTimeGrid() {
            var grid = new Grid();
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            return grid;
        }

        private static CustomNullableDatePicker CreateDatePicker(string datePath, string readOnlyPath) {
            var picker = new CustomNullableDatePicker {
                TextColor = Color.Black,
                FontFamily = Resource<string>("RegularFont"),
                FontSize = Resource<double>("MediumTextSize"),
                HeightRequest = 40d
            };
            // Column 1 is the first star column, so the date takes the left half of the width left
            // over after the empty auto column.
            Grid.SetColumn(picker, 1);
            picker.SetBinding(CustomNullableDatePicker.NullableDateProperty, datePath);
            // Every date picker binds to the same HasModificationFormulaire flag, whichever date
            // it edits.
            picker.SetBinding(CustomNullableDatePicker.IsModificatedProperty, "HasModificationFormulaire");
            picker.SetBinding(CustomNullableDatePicker.ReadOnlyProperty, readOnlyPath);
            return picker;
        }

        private static CustomTimePicker CreateTimePicker(string timePath, string linkedDatePath, string readOnlyPath) {
            var picker = new CustomTimePicker {
                TextColor = Color.Black,
                FontFamily = Resource<string>("RegularFont"),
                FontSize = Resource<double>("MediumTextSize"),
                HeightRequest = 40d
            };
            // Column 2 puts the time to the right of its date, which sits in column 1.
            Grid.SetColumn(picker, 2);
            // TwoWay so a time chosen in the picker is written back to the view model.
            picker.SetBinding(TimePicker.TimeProperty, new Binding(timePath, BindingMode.TwoWay));
            // Ties the time picker to the date bound at the given path, so start, end and stoppage
            // times each follow their own date.
            picker.SetBinding(CustomTimePicker.LinkedDateProperty, linkedDatePath);
            picker.SetBinding(CustomTimePicker.ReadOnlyProperty, readOnlyPath);
            return picker;
        }

        /// <summary>
        /// Grays the stoppage date and time text while IsAlerteArretDateHeureEnabled converts to
        /// "False", so a locked picker looks different from an editable one.
        /// </summary>
        private static DataTrigger CreateDisabledColorTrigger(Type targetType, BindableProperty textColorProperty) {
            // The grid's IsEnabled binding disables the pickers, and this trigger only recolors
            // their text, firing only when the converter's output equals the string False.
            var trigger = new DataTrigger(targetType) {
                Binding = new Binding("IsAlerteArretDateHeureEnabled", converter: Resource<IValueConverter>("BoolRequiredConverter")),
                Value = "False"
            };
            // Like the marker color, GrayEvrenix is captured when the trigger is built.
            trigger.Setters.Add(new Setter { Property = textColorProperty, Value = Resource<Color>("GrayEvrenix") });
            return trigger;
        }

        private static BoxView CreateSeparator(string visiblePath) {
            var separator = new BoxView {
                HeightRequest = 1d,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Resource<Color>("LightGrayEvrenix")
            };
            // The separator follows its block's visibility, so a hidden block leaves no stray
            // line; the stoppage block is last and gets none.
            separator.SetBinding(VisualElement.IsVisibleProperty, visiblePath);
            return separator;
        }

        /// <summary>
        /// PropertyChanged is raised for any property of the picker, not only Time, so
        /// e.PropertyName tells which one changed.
        /// </summary>
        private void HeureDebutDemande_TimeChanged(object sender, PropertyChangedEventArgs e) {

        }

        private void HeureFinDemande_TimeChanged(object sender, PropertyChangedEventArgs e) {

        }

        /// <summary>
        /// Toggled is raised when IsToggled changes, whether the user flips the switch or the
        /// AlerteArret binding updates it; Switch.IsToggled binds two-way by default.
        /// </summary>
        private void AlerteArret_ToggleChanged(object sender, ToggledEventArgs e) {

        }
    }
}
