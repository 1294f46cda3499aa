/*
 * Code-behind for a reading-entry page. It keeps the bound view model, swaps the value area
 * between a numeric template and an on/off state template based on the type code, and shows the
 * gap between the entered value and the last reading. Edit handlers for time, anomaly, instruction
 * text, value and state set HasModifications. Submit and Next ask for confirmation of a zero value
 * on counter or measure types, log an analytics event, then check bounds with CanSubmit before
 * saving. A message subscription made in the constructor and removed on disappearing recomputes
 * the gap when the view model signals a last-value change.
 */
using core;
using Microsoft.AppCenter.Analytics;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using evrenix.mobility.Touch.ViewModels.Releve;
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.CustomControls;
using System.Collections.Generic;
using evrenix.mobility.UIKit.Dialogs;
using dao;
using static data.Referentiel;
using System.Globalization;
using tools;

namespace evrenix.mobility.Touch.ViewForms.Releve
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FormReleveCompteurView : ContentPage
    {
        #region Properties
        /// <summary>
        /// Starts as a fresh instance and is replaced only when a FormReleveCompteurViewModel is
        /// set as binding context, so handlers firing before binding act on this placeholder.
        /// </summary>
        FormReleveCompteurViewModel _currentViewModel = new FormReleveCompteurViewModel();
        #endregion

        #region Constructor
        public FormReleveCompteurView()
        {
            SetExperimentalFlags();
            InitializeComponent();
            // Runs only here, not in OnAppearing, while OnDisappearing unsubscribes, so a page
            // shown again after disappearing no longer receives the message.
            MessageSubscribing();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            if (this.BindingContext != null && this.BindingContext is FormReleveCompteurViewModel)
            {
                _currentViewModel = (FormReleveCompteurViewModel)this.BindingContext;
            }
            // Called for any binding context; it returns early while the entity or its
            // CompteurMesure is missing.
            ToggleEtatCompteurContainer();

        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Parses with the current culture, unlike ValeurLue_TypedValueChanged; when the text
            // does not parse, the gap is left as it was.
            if (Decimal.TryParse(this.valeurLue_entry.Text, out decimal valeurLue))
                CalculateDelta(valeurLue);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            MessageUnsubscribing();
        }
        #endregion

        #region Events
        private void DateHeure_TimeChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (_currentViewModel?.Entity != default)
            {
                var timePickedTime = timePicker.Time;
                // Only the time of day is compared, so a change to the date part alone is not
                // flagged.
                if (!timePickedTime.Equals(_currentViewModel.Entity.DateHeure.TimeOfDay))
                {
                    _currentViewModel.HasModifications = true;
                }
            }
        }

        private void Anomalie_SelectedIndexChanged(object sender, EventArgs e)
        {
            var picker = sender as Xamarin.Forms.Picker;
            if ((picker.ItemsSource?.Count ?? 0) > 0 && picker.SelectedIndex >= 0)
            {
                if (picker.ItemsSource[picker.SelectedIndex] is AnomalieReleve item && item?.Id != _currentViewModel?.Entity?.AnomalieReleveId)
                {
                    // Picking "aucuneAnomalie" while the entity has no anomaly id yet is not a
                    // change, so the picker's initial default selection leaves the form clean.
                    if (!string.IsNullOrEmpty(_currentViewModel?.Entity?.AnomalieReleveId) || item?.Id != "aucuneAnomalie")
                    {
                        _currentViewModel.HasModifications = true;
                    }
                }
            }
        }

        private void ConsigneProchainRelevage_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The flag is only ever set here, never cleared, so typing the original text back
            // still leaves the form modified.
            if (_currentViewModel?.Entity != default && _currentViewModel.Entity.ConsigneProchainReleve != e.NewTextValue)
            {
                _currentViewModel.HasModifications = true;
            }
        }


        private async void SubmitButton_Clicked(object sender, EventArgs e)
        {
            // Zero confirmation applies only to counter and measure codes; state types skip it.
            if ((_currentViewModel.Entity?.CompteurMesure?.TypeCompteur?.Code == CodeLibelles.TypeCompteur.CodeCompteur ||
                _currentViewModel.Entity?.CompteurMesure?.TypeCompteur?.Code == CodeLibelles.TypeCompteur.CodeMesure) &&
                _currentViewModel.ValeurLue == decimal.Zero)
            {
                var response = await Dialog.ShowQuestionAsync(Trad.attention.UpperFirstChar(), Trad.confirm_releve_valeur_zero.UpperFirstChar(), Trad.ok, Trad.annuler);

                // The event is tracked whether the user confirms or cancels, before the early
                // return.
                Analytics.TrackEvent("formReleveCompteur.saisieAZero", new Dictionary<string, string>
                {
                    { "ValeurLue", _currentViewModel.ValeurLue.ToString() },
                    { "Entry_Text", valeurLue_entry?.Text ?? "NA" },
                    { "TypeCompteur", _currentViewModel.Entity?.CompteurMesure?.TypeCompteurId ?? "NA" },
                    { "CodeCompteur", _currentViewModel.Entity?.CompteurMesureCode ?? "NA" },
                    { "LibelleCompteur", _currentViewModel.CompteurMesureLibelle ?? "NA" }
                });

                if (!response) { return; }
            }
            if (await CanSubmit())
            {
                _currentViewModel.SubmitCommand.Execute(default);
            }
        }

        private void ValeurLue_TypedValueChanged(object sender, EventArgs e)
        {
            var entry = (CustomDecimalEntry)sender;
            // Spaces are removed and commas become dots before an invariant parse, e.g. "1 234,5"
            // becomes "1234.5" and parses as 1234.5.
            var valeurText = entry.Text.Replace(" ", "").Replace(",", ".");
            if (decimal.TryParse(valeurText, NumberStyles.Any, CultureInfo.InvariantCulture, out decimal valeurLue))
            {
                _currentViewModel.HasModifications = true;
            }
            else
            {
                // On a failed parse the stored entity value is used and no modification is
                // flagged, yet the gap is still shown below.
                valeurLue = _currentViewModel.Entity.ValeurLue;
            }

            CalculateDelta(valeurLue);
            _currentViewModel.IsEcartVisible = true;
        }

        private void ValeurLue_RoundedValueChanged(object sender, EventArgs e)
        {
            _currentViewModel.LoadAnomalies();
        }

        private void ValeurLue_OnEtatSwitched(object sender, ToggledEventArgs e)
        {
            if (_currentViewModel?.Entity != default)
            {
                // A stored value of 1 or more counts as on; toggling writes exactly 1 or 0, e.g.
                // stored 0 and switched on gives ValeurLue = 1.
                var boolValue = _currentViewModel.Entity.ValeurLue >= decimal.One;
                if (e.Value != boolValue)
                {
                    _currentViewModel.ValeurLue = e.Value ? 1 : 0;
                    _currentViewModel.HasModifications = true;
                }
            }
        }

        private async void NextButton_Clicked(object sender, EventArgs e)
        {
            // With no following reading the button is disabled and nothing is saved.
            if (_currentViewModel.ReleveSuivant == default)
            {
                nextButton.IsEnabled = false;
                return;
            }

            if ((_currentViewModel.Entity?.CompteurMesure?.TypeCompteur?.Code == CodeLibelles.TypeCompteur.CodeCompteur ||
                _currentViewModel.Entity?.CompteurMesure?.TypeCompteur?.Code == CodeLibelles.TypeCompteur.CodeMesure) &&
                _currentViewModel.ValeurLue == decimal.Zero)
            {
                var response = await Dialog.ShowQuestionAsync(Trad.attention.UpperFirstChar(), Trad.confirm_releve_valeur_zero.UpperFirstChar(), Trad.ok, Trad.annuler);

                Analytics.TrackEvent("formReleveCompteur.nextButton.saisieAZero", new Dictionary<string, string>
                {
                    { "ValeurLue", _currentViewModel.ValeurLue.ToString() },
                    { "Entry_Text", valeurLue_entry?.Text ?? "NA" },
                    { "TypeCompteur", _currentViewModel.Entity?.CompteurMesure?.TypeCompteurId ?? "NA" },
                    { "CodeCompteur", _currentViewModel.Entity?.CompteurMesureCode ?? "NA" },
                    { "LibelleCompteur", _currentViewModel.CompteurMesureLibelle ?? "NA" }
                });

                if (!response) { return; }
            }

            if (await CanSubmit())
            {
                // Submit(false) must succeed before moving on; a failed save keeps the current
                // reading on screen.
                if (_currentViewModel.Submit(false))
                {
                    // A following reading with ProprieteDesc set is opened through the view model;
                    // otherwise the same page is reused and animated to it.
                    if (_currentViewModel.ReleveSuivant.ProprieteDesc != default)
                    {
                        _currentViewModel.OpenReleveSuivant();
                    }
                    else
                    {
                        AnimateNext();
                    }
                }
            }
        }

        #endregion

        #region Methods
        void CalculateDelta(decimal valeurSaisie)
        {
            try
            {

                // For counters the gap is clamped to [BorneMin - last, BorneMax - last]; e.g. last
                // 100, bounds 100 to 150, typed 200 gives a raw gap of 100 shown as "+50". Other
                // types show the raw gap.
                var deltaInfMax = _currentViewModel?.IsCompteur ?? false ? _currentViewModel.BorneMin - _currentViewModel.ValeurDernierReleve : -0.1M;
                var deltaSupMax = _currentViewModel?.IsCompteur ?? false ? _currentViewModel.BorneMax - _currentViewModel.ValeurDernierReleve : 0.1M;
                // Rounded to three decimals; G29 formatting then drops trailing zeros, so 1.500
                // displays as "1.5".
                var deltaVal = Math.Round(Decimal.Subtract(valeurSaisie, _currentViewModel.ValeurDernierReleve), 3);
                var deltaFinal = _currentViewModel?.IsCompteur ?? false ? Math.Max(Math.Min(deltaVal, deltaSupMax), deltaInfMax) : deltaVal;
                // A zero gap is shown with a "+" sign.
                var sign = deltaFinal >= 0 ? "+" : string.Empty;

                this.deltaInner.Text = $"{sign}{deltaFinal:G29} {_currentViewModel?.Entity?.CompteurMesure?.UniteComptageMesure?.Libelle ?? string.Empty}";
                // The colour follows the unclamped gap, so a clamped value keeps the colour of its
                // real direction.
                this.deltaOuter.BackgroundColor = deltaVal >= 0 ? (Color)App.GetResourceValue("Green") : (Color)App.GetResourceValue("Candy2");
            }
            catch (OverflowException ex)
            {
                // Only an overflow from the decimal arithmetic is caught; the gap label then keeps
                // its previous text.
                Diagnostic.Log(Diagnostic.ELevelLog.Error, nameof(CalculateDelta), $" valeur saisie : {valeurSaisie} \n {ex.Message}", ex, true);
            }
        }

        async Task<bool> CanSubmit()
        {
            // Read before the switch, so it is the picker's current choice that decides whether
            // out-of-range values pass.
            var anomalie = (dao.AnomalieReleve)anomaliesPicker.SelectedItem;

            switch (_currentViewModel?.Entity?.CompteurMesure?.TypeCompteur?.Code)
            {
                case string code when code == CodeLibelles.TypeCompteur.CodeCompteur || code == CodeLibelles.TypeCompteur.CodeMesure:

                    // A value below BorneMin or above BorneMax is rejected unless the out-of-range
                    // anomaly code is selected; a missing CompteurMesure makes both bounds 0.
                    if ((_currentViewModel.ValeurLue < (_currentViewModel.Entity?.CompteurMesure?.BorneMin ?? default) || _currentViewModel.ValeurLue > (_currentViewModel.Entity?.CompteurMesure?.BorneMax ?? default))
                        && anomalie.Code != CodeLibelles.AnomalieReleve.CodeValeurHorsBornes)
                    {
                        base.OnAppearing();
                        // Both buttons then do nothing, with no message shown.
                        return false;
                    }
                    break;

                // State types, unknown codes and a null code all fall through to true.
                case string code when code == CodeLibelles.TypeCompteur.CodeEtat:
                    break;
            }

            return true;
        }

        private void ToggleEtatCompteurContainer()
        {
            // si pas d'objet , on ne déclenche pas la méthode
            if (_currentViewModel?.Entity?.CompteurMesure == default)
                return;

            if (_currentViewModel?.Entity?.CompteurMesure?.TypeCompteur?.Code != CodeLibelles.TypeCompteur.CodeEtat)
            {
                // The template is a single page resource, so the same ContentView instance is
                // moved back into the container on every call.
                if (this.Resources["zoneValeur_CompteurMesure"] is ContentView contentView && contentView != default)
                {
                    // The binding context is set only once; AnimateNext reinitialises the same
                    // view model instance, so the binding stays valid.
                    if (contentView.BindingContext == null)
                        contentView.BindingContext = _currentViewModel;

                    // Clearing first keeps exactly one template in the container.
                    valeurLue_container.Children?.Clear();
                    valeurLue_container.Children?.Add(contentView);
                }
            }
            else if (_currentViewModel?.Entity?.CompteurMesure?.TypeCompteur?.Code == CodeLibelles.TypeCompteur.CodeEtat)
            {
                if (this.Resources["zoneValeur_Etat"] is ContentView contentView && contentView != default)
                {
                    if (contentView.BindingContext == null)
                        contentView.BindingContext = _currentViewModel;

                    valeurLue_container.Children?.Clear();
                    valeurLue_container.Children?.Add(contentView);
                }
            }
        }

        void AnimateNext()
        {
            //https://docs.microsoft.com/en-us/xamarin/xamarin-forms/user-interface/animation/simple

            var removeOldContentPage = new Animation();
            // The old content slides left by its width over the first half of the 300 ms run while
            // fading out over the whole run.
            removeOldContentPage.Add(0, 0.5, new Animation(v => contentPage.TranslationX = v, 0, -1 * contentPage.Width, null, null));
            removeOldContentPage.Add(0, 1, new Animation(v => contentPage.Opacity = v, 1, 0, null, null));

            var addNewContentPage = new Animation();
            addNewContentPage.Add(0, 0.5, new Animation(v => contentPage.TranslationX = v, contentPage.Width, 0, null, null));
            addNewContentPage.Add(0, 1, new Animation(v => contentPage.Opacity = v, 0, 1, null, null));

            //Commit animations
            removeOldContentPage.Commit(this, "removeOldContentPage", 16, 300, Easing.CubicIn, (x, y) =>
            {
                // Moves the content off the right edge before the view model loads the next
                // reading, so the slide-in starts hidden.
                contentPage.TranslationX = contentPage.Width;

                _currentViewModel.Init(_currentViewModel.ReleveSuivant);

                // The template is chosen again after the slide-in, since the next reading may have
                // a different type code.
                addNewContentPage.Commit(this, "addNewContentPage", 16, 500, Easing.CubicInOut, (a, b) => ToggleEtatCompteurContainer());
            });
        }


        void MessageSubscribing()
        {
            MainThread.BeginInvokeOnMainThread(() =>
            {
                MessagingCenter.Subscribe<FormReleveCompteurViewModel>(this, "MSG_DERNIERE_VALEUR_CHANGED", (sender) =>
                {
                    // Uses the view model value rounded to three decimals rather than the entry
                    // text.
                    CalculateDelta(Math.Round(this._currentViewModel.ValeurLue, 3));
                });
            });
        }

        void MessageUnsubscribing()
        {
            // Runs on the main thread like the subscription.
            MainThread.BeginInvokeOnMainThread(() => MessagingCenter.Unsubscribe<FormReleveCompteurViewModel>(this, "MSG_DERNIERE_VALEUR_CHANGED"));
        }
        #endregion
    }
}
