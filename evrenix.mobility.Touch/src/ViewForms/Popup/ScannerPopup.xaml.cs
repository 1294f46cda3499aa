/*
 * Asks the user to pick a scan type: the constructor fills the labels with localized texts, and
 * each button handler reports the choice through ScanTypeSelected as a fixed string.
 */
using System;
using core;
using evrenix.mobility.Touch.Cultures;
using Rg.Plugins.Popup.Pages;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Popup
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ScannerPopup : PopupPage
    {

        /// <summary>
        /// Carries "NFC" or "ScanClassic", so subscribers must match those exact literals.
        /// </summary>
        public event EventHandler<string> ScanTypeSelected;
        public ScannerPopup()
        {
            // Must run first so the labels exist before their texts are set.
            InitializeComponent();

            lblTitre.Text = Trad.intervention.UpperFirstChar();
            lblTexteQuestion.Text = Trad.select_scan_type.UpperFirstChar();

            lblTexteGauche.Text = Trad.libelle_codes_barres_qr;
            lblTexteDroit.Text = Trad.libelle_nfc;
        }

        //gestion des clicks sur :
        // - le bouton NFC
        private void ButtonNFCClicked(object sender, EventArgs e)
        {
            // With no subscriber the click does nothing, and this handler does not close the
            // popup.
            ScanTypeSelected?.Invoke(this, "NFC");
        }
        // - le bouton scan classique
        private void ButtonScanClassicClicked(object sender, EventArgs e)
        {
            ScanTypeSelected?.Invoke(this, "ScanClassic");
        }
    }
}
