/*
 * Code-behind for the Xamarin.Forms page where a free reading is entered. It keeps one
 * FormReleveLibreViewModel, replaced whenever a view model of that type becomes the binding
 * context, and ties the view model's message subscription to the page appearing and disappearing.
 * The picker and entry handlers compare the chosen or typed value with the loaded entity and set
 * HasModifications only when they differ. Changing the reading type reloads the dependent lists
 * and swaps the control template that shows the read value. The next and submit buttons ask for
 * confirmation when an int or decimal value is zero, then either save and open the following
 * reading or run the submit command.
 */
using core;
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.CustomControls;
using evrenix.mobility.Touch.ViewModels.Releve;
using static ZenriVan.Data.Referentiel;
using Microsoft.AppCenter.Analytics;
using Syncfusion.SfImageEditor.XForms;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using evrenix.mobility.Touch.Converters.Required_Converters;

namespace evrenix.mobility.Touch.ViewForms.Releve
{
    /// <summary>
    /// Formulaire de saisie d'un relevé libre
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FormReleveLibreView : ContentPage, IBasePage
    {
        /// <summary>
        /// Shortcut to the table of property type codes, read again on each access;
        /// GetControlTemplate and both zero checks compare against it.
        /// </summary>
        private static data.Referentiel.CCodeLibelle.CTypePropriete TypePropriete => data.Referentiel.CodeLibelles.TypePropriete;
        // Ce qui permet d'être sûr que le ViewModel existe
        FormReleveLibreViewModel _currentViewModel = new FormReleveLibreViewModel();

        public FormReleveLibreView()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // Any other binding context type leaves the previous view model in place.
            if (this.BindingContext != null
                && this.BindingContext is FormReleveLibreViewModel currentViewModel)
            {
                _currentViewModel = currentViewModel;
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Paired with MessageUnsubscribe in OnDisappearing, so each appearance adds one
            // subscription that the next disappearance removes.
            _currentViewModel.MessageSubscribe();
        }

        protected override void OnDisappearing()
        {
            _currentViewModel.MessageUnsubscribe();
            base.OnDisappearing();
        }

        /// <summary>
        /// Déclencé à la modification du type de relevé
        /// </summary>
        /// <param name="sender">Picker</param>
        /// <param name="e">Paramètres de l'evenement</param>
        void OnModificationTypeReleve(object sender, EventArgs e)
        {
            // TypeReleveIndex is -1 while nothing is selected, which skips the block; picking the
            // type already stored in NatureReleve also skips it, so the four load commands run
            // only on a real change.
            if (_currentViewModel?.Entity != null
                && _currentViewModel.TypeReleveIndex >= 0
                && !string.Equals(_currentViewModel.NatureReleve, _currentViewModel.TypesReleveDataSource[_currentViewModel.TypeReleveIndex]?.NatureReleveId))
            {
                _currentViewModel.NatureReleve = _currentViewModel.TypesReleveDataSource[_currentViewModel.TypeReleveIndex]?.NatureReleveId;
                _currentViewModel.NatureReleveLibelle = _currentViewModel.TypesReleveDataSource[_currentViewModel.TypeReleveIndex]?.NatureReleve?.Libelle ?? string.Empty;

                // The commands run after NatureReleve and its label are updated.
                _currentViewModel.LoadAnomaliesCommand.Execute(null);
                _currentViewModel.LoadMatriculeAppareilCommand.Execute(null);
                _currentViewModel.LoadValeurReleveCommand.Execute(null);
                _currentViewModel.LoadPersonnalisationCommand.Execute(null);
            }

            // Runs even when the guard above failed, so the first display and an unchanged type
            // still get their value control.
            LoadValeurLueTemplate();
        }

        /// <summary>
        /// Charge le template de la valeur à afficher
        /// </summary>
        private void LoadValeurLueTemplate()
        {
            // A null or empty ProprieteDesc leaves the current template in place.
            if (!string.IsNullOrEmpty(_currentViewModel?.ProprieteDesc))
            {
                // Reads the property description from the offline store by its id; a missing
                // TypePropriete is passed on as an empty code.
                var proprieteDesc = data.DataManager.Offline.GetObject<dao.ProprieteDesc>("ProprieteDesc", _currentViewModel.ProprieteDesc);
                var proprieteDataTemplate = GetControlTemplate(proprieteDesc.TypePropriete?.Code ?? string.Empty);
                // An unrecognised type code returns null, so the previous template is kept instead
                // of being cleared.
                if (proprieteDataTemplate != null)
                {
                    this.valeurLue_container.ControlTemplate = proprieteDataTemplate;
                }
            }
        }

        /// <summary>
        /// Retourne le template en fonction du type de propriété
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        private ControlTemplate GetControlTemplate(string code)
        {
            // Maps each property type code to a ControlTemplate resource key, the first matching
            // code winning; for example CodeDecimal gives "proprieteDesc-decimal-template".
            if (code == TypePropriete.CodeBool)
            {
                return (ControlTemplate)App.GetResourceValue("proprieteDesc-bool-template");
            }
            else if (code == TypePropriete.CodeDecimal)
            {
                return (ControlTemplate)App.GetResourceValue("proprieteDesc-decimal-template");
            }
            else if (code == TypePropriete.CodeInt)
            {
                return (ControlTemplate)App.GetResourceValue("proprieteDesc-int-template");
            }
            else if (code == TypePropriete.CodeString)
            {
                return (ControlTemplate)App.GetResourceValue("proprieteDesc-string-template");
            }
            else if (code == TypePropriete.CodeText)
            {
                return (ControlTemplate)App.GetResourceValue("proprieteDesc-text-template");
            }
            else if (code == TypePropriete.CodeDate)
            {
                return (ControlTemplate)App.GetResourceValue("proprieteDesc-datetime-template");
            }
            else if (code == TypePropriete.CodeEnum)
            {
                return (ControlTemplate)App.GetResourceValue("proprieteDesc-enum-template");
            }

            // Reached for any code not listed above; LoadValeurLueTemplate then keeps the old
            // template.
            return null;
        }

        void OnModificationAnomalie(object sender, EventArgs e)
        {
            // Example: with no anomaly on the entity, selecting "aucuneAnomalie" makes the last
            // clause false and nothing is flagged, while selecting any other anomaly sets
            // HasModifications.
            if (sender is Picker picker
                && picker.ItemsSource?.Count > 0
                && picker.SelectedIndex >= 0
                && picker.ItemsSource[picker.SelectedIndex] is dao.AnomalieReleve anomalieReleve
                && anomalieReleve?.Id != _currentViewModel?.Entity?.AnomalieReleveId
                && (!string.IsNullOrEmpty(_currentViewModel?.Entity?.AnomalieReleveId) || anomalieReleve?.Id != "aucuneAnomalie")) // Sélectionner "Aucune" trigger un modification par erreur lors du chargement
            {
                _currentViewModel.HasModifications = true;
            }
        }

        void OnModificationRapport(object sender, EventArgs e)
        {
            // A selected item that is not a RapportReleveModel gives a null Id, which still counts
            // as a change when the entity has a RapportId.
            if (sender is Picker picker
                && picker.ItemsSource?.Count > 0
                && picker.SelectedIndex >= 0
                && (picker.ItemsSource[picker.SelectedIndex] as RapportReleveModel)?.Id != _currentViewModel?.Entity?.RapportId)
            {
                _currentViewModel.HasModifications = true;
            }
        }

        void OnModificationTime(object sender, PropertyChangedEventArgs e)
        {
            // Only the time of day is compared; when there is no entity the picker time is
            // compared with itself, so nothing is flagged.
            if (sender is TimePicker timepicker && 
                !timepicker.Time.Equals(_currentViewModel?.Entity?.DateHeure.TimeOfDay ?? timepicker.Time))
            {
                _currentViewModel.HasModifications = true;
            }
        }

        void MatriculeAppareil_TextChanged(object sender, TextChangedEventArgs e)
        {
            // A null matricule counts as empty and case is ignored, so "ab12" against a stored
            // "AB12" is not a change.
            if (_currentViewModel.Entity != null 
                && !string.Equals(_currentViewModel.Entity?.MatriculeAppareil ?? string.Empty, e.NewTextValue, StringComparison.InvariantCultureIgnoreCase))
            {
                _currentViewModel.HasModifications = true;
            }
        }

        void OnModificationConformite(object sender, EventArgs e)
        {
            // The item Id must parse as an int; a non-numeric Id never flags, and an entity whose
            // Conforme is null is flagged for any parsed value.
            if (sender is Picker picker && 
                picker.ItemsSource?.Count > 0 && 
                picker.SelectedIndex >= 0 && 
                picker.ItemsSource[picker.SelectedIndex] is dao.CodeLibelle codeLibelle &&
                int.TryParse(codeLibelle?.Id, out int c) && c != _currentViewModel?.Entity?.Conforme)
            {
                _currentViewModel.HasModifications = true;
            }
        }

        void OnModificationLieu(object sender, EventArgs e)
        {
            if (sender is Picker picker &&
                picker.ItemsSource?.Count > 0 &&
                picker.SelectedIndex >= 0 &&
                picker.ItemsSource[picker.SelectedIndex] is dao.CodeLibelle codeLibelle)
            {
                // The Lieu change is flagged before the colour logic, which runs whether or not
                // the value changed.
                if (codeLibelle.Id != _currentViewModel?.Entity?.Lieu)
                {
                    _currentViewModel.HasModifications = true;
                }

                // Gestion de la couleur de l'indicateur de validité du lieu
                if (_currentViewModel.Personnalisation.Lieu.Required)
                {
                    var selectedCodeLabelle = picker.SelectedItem as dao.CodeLibelle;
                    // Choosing the free-place entry turns the indicator red; LieuLibre_TextChanged
                    // turns it gray once text is typed.
                    if (selectedCodeLabelle?.Id == FormReleveLibreViewModel.KEY_LIEULIBRE)
                    {
                        lieuValidIndicator.TextColor = Color.Red;
                    }
                    else
                    {
                        var validationConverter = new PickerRequiredConverter();
                        // The converter receives the selected index; true gives the GrayEvrenix
                        // resource colour and false gives red.
                        lieuValidIndicator.TextColor = (bool)validationConverter.Convert(picker.SelectedIndex, typeof(bool), null, null) ? (Color)App.GetResourceValue("GrayEvrenix") : Color.Red;
                    }
                }
            }
        }

        void LieuLibre_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Compares with the view model's LieuLibre, not the entity, and sets the indicator
            // colour on every change without checking the Required setting.
            if (e.NewTextValue != _currentViewModel.LieuLibre)
            {
                _currentViewModel.HasModifications = true;
            }

            // Gestion de la couleur de l'indicateur de validité du lieu libre
            lieuValidIndicator.TextColor = string.IsNullOrEmpty(e.NewTextValue) ? Color.Red : (Color)App.GetResourceValue("GrayEvrenix");
        }

        /// <summary>
        /// Action du bouton suivant
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <returns></returns>
        async void NextButton_Clicked(object sender, EventArgs e)
        {
            // With no following reading the button is disabled and nothing is saved.
            if (_currentViewModel.ReleveSuivant == null)
            {
                this.nextButton.IsEnabled = false;
                return;
            }

            // Si l'utilisateur n'a pas changé le compteur à afficher et qu'il est à zero
            if (_currentViewModel.Entity?.ProprieteDesc?.TypePropriete?.Code == TypePropriete.CodeInt && _currentViewModel.ValeurInt == 0
                        || _currentViewModel.Entity?.ProprieteDesc?.TypePropriete?.Code == TypePropriete.CodeDecimal && _currentViewModel.ValeurDecimal == 0)
            {
                // && binds tighter than ||, so the question is asked for an int property at 0 or a
                // decimal property at 0, and not for other types.
                var response = await UIKit.Dialogs.Dialog.ShowQuestionAsync(StringExtensions.UpperFirstChar(Trad.attention), StringExtensions.UpperFirstChar(Trad.confirm_releve_valeur_zero), Trad.ok, Trad.annuler);
                // The event is logged once the dialog closes, whichever answer was given.
                Analytics.TrackEvent("formReleveLibre.nextButton.saisieAZero", new Dictionary<string, string>
                {
                    {"ValeurInt",       _currentViewModel.ValeurInt.ToString()},
                    {"ValeurDecimal",   _currentViewModel.ValeurDecimal.ToString() ?? "NA"},
                    {"TypePropriete",   _currentViewModel.Entity?.ProprieteDesc?.TypePropriete?.Code ?? "NA"},
                    {"CodeCompteur",    _currentViewModel.Entity?.ProprieteDesc?.Code ?? "NA"},
                    {"LibelleCompteur", _currentViewModel.ProprieteDescLibelle ?? "NA"},
                });
                // Cancelling stops here, before anything is saved.
                if (!response) return;
            }

            // Sauvegarde les relevés dans le service de récupération  
            if (_currentViewModel.Submit(false))
            {
                // Only runs when Submit(false) returned true; a next reading with a CompteurMesure
                // is opened by the view model, and one without reuses this page, reinitialised in
                // place behind an animation.
                switch (_currentViewModel.ReleveSuivant.CompteurMesure != null)
                {
                    case true:
                        _currentViewModel.OpenReleveSuivant();
                        break;
                    case false:
                        // Animation permettant de masquer l'ancienne form
                        var removeOldContentPage = new Animation();
                        // The old form slides left by its width over the first half of the run
                        // while fading out over the whole run.
                        removeOldContentPage.Add(
                            0, 0.5,
                            new Animation(v => contentPage.TranslationX = v, 0, -contentPage.Width));
                        removeOldContentPage.Add(
                            0, 1,
                            new Animation(v => contentPage.Opacity = v, 1, 0));

                        // Animation permettant de d'afficher la prochaine form
                        var addNewContentPage = new Animation();
                        // The entry animation slides in from the right over its first half and
                        // fades in over its whole run.
                        addNewContentPage.Add(
                            0, 0.5,
                            new Animation(v => contentPage.TranslationX = v, contentPage.Width, 0));
                        addNewContentPage.Add(
                            0, 1,
                            new Animation(v => contentPage.Opacity = v, 0, 1));

                        // Frames every 16 ms for 300 ms; the entry animation is committed only
                        // from the finished callback, so the two never overlap.
                        removeOldContentPage.Commit(
                            this,
                            nameof(removeOldContentPage),
                            rate: 16,
                            length: 300,
                            easing: Easing.CubicIn,
                            finished: (x, v) =>
                            {
                                contentPage.TranslationX = contentPage.Width; // On replace l'ancienne form à droite sur l'écran sans bouger la nouvelle form
                                // Init runs while the form is off screen and at zero opacity, so
                                // the new data is not seen until the 500 ms entry animation plays.
                                _currentViewModel.Init(_currentViewModel.ReleveSuivant);
                                addNewContentPage.Commit(this, nameof(addNewContentPage), rate: 16, length: 500, easing: Easing.CubicInOut);
                            });

                        break;
                }
            }
        }

        /// <summary>
        /// Public entry point that runs the same appearing logic, including MessageSubscribe.
        /// </summary>
        public void ApplyOnAppearing()
        {
            OnAppearing();
        }

        /// <summary>
        /// Check s'il le compteur est égal à zero avant de soumettre le relevé
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <returns></returns>
        private async void SubmitButton_Clicked(object sender, EventArgs e)
        {
            // Same zero-value confirmation as the next button, but logged under a different event
            // name.
            if (_currentViewModel.Entity?.ProprieteDesc?.TypePropriete?.Code == TypePropriete.CodeInt && _currentViewModel.ValeurInt == 0
                        || _currentViewModel.Entity?.ProprieteDesc?.TypePropriete?.Code == TypePropriete.CodeDecimal && _currentViewModel.ValeurDecimal == 0)
            {
                var response = await UIKit.Dialogs.Dialog.ShowQuestionAsync(StringExtensions.UpperFirstChar(Trad.attention), StringExtensions.UpperFirstChar(Trad.confirm_releve_valeur_zero), Trad.ok, Trad.annuler);
                Analytics.TrackEvent("formReleveLibre.saisieAZero", new Dictionary<string, string>
                {
                    {"ValeurInt",       _currentViewModel.ValeurInt.ToString()},
                    {"ValeurDecimal",   _currentViewModel.ValeurDecimal.ToString() ?? "NA"},
                    {"TypePropriete",   _currentViewModel.Entity?.ProprieteDesc?.TypePropriete?.Code ?? "NA"},
                    {"CodeCompteur",    _currentViewModel.Entity?.ProprieteDesc?.Code ?? "NA"},
                    {"LibelleCompteur", _currentViewModel.ProprieteDescLibelle ?? "NA"},
                });
                if (!response) return;
            }

            // Unlike the next button, the result of the submit is not checked here.
            _currentViewModel.SubmitCommand.Execute(null);
        }
    }
}
