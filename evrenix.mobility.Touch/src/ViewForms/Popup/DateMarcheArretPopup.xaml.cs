/*
 * Shows a date and time picker popup whose result goes to the callback passed at construction.
 * Confirm checks the picked moment against the stored reference date and rate; a failed check
 * shows a message and leaves the popup open. Confirm on success passes the value, cancel passes
 * null, and both then close the popup.
 */
using System;
using evrenix.mobility.Touch.Cultures;
using core;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Popup
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DateMarcheArretPopup : PopupPage
    {
        private readonly Action<DateTime?> setResultAction;
        private DateTime DateTauxMarche;
        private decimal TauxMarche;

        #region EVENTS
        public void ConfirmClicked(System.Object sender, EventArgs e)
        {
            // The picker's date is combined with the time picker's time of day.
            DateTime value = datePickerParc.Date + timePickerParc.Time;

            // DateTime.MinValue skips the lower-bound check.
            if (DateTauxMarche != DateTime.MinValue && value < DateTauxMarche)
            {
                lblMessage.Text = Trad.warn_date_tauxmarche_inf.UpperFirstChar() + " " + DateTauxMarche.ToString();
            }
            else if (TauxMarche == 100 && value > DateTime.Now)
            {
                // With a rate of exactly 100, a moment later than now is rejected.
                lblMessage.Text = Trad.warn_date_arret_futur.UpperFirstChar();
            }
            else
            {
                setResultAction?.Invoke(value);
                // The close is not awaited, so this handler returns before the popup is gone.
                Navigation.PopPopupAsync().ConfigureAwait(false);
            }
        }

        public void CancelClicked(System.Object sender, EventArgs e)
        {
            setResultAction?.Invoke(null);
            Navigation.PopPopupAsync().ConfigureAwait(false);
        }
        #endregion

        #region CONSTRUCTEURS
        public DateMarcheArretPopup(Action<DateTime?> setResultAction, decimal tauxMarche, DateTime dateTauxMarche)
        {
            InitializeComponent();
            this.setResultAction = setResultAction;
            // The title text differs only for a rate of exactly 100.
            lblTitre.Text = (tauxMarche == 100 ? Trad.saisir_date_arret.UpperFirstChar() : Trad.saisir_date_demarrage.UpperFirstChar());
            timePickerParc.Time = DateTime.Now.TimeOfDay;
            DateTauxMarche = dateTauxMarche;
            TauxMarche = tauxMarche;
        }
        #endregion


        // Method to Override the Back Button Press
        protected override bool OnBackButtonPressed()
        {
            // Returning true ignores the hardware back button.
            return true;
        }

    }
}
