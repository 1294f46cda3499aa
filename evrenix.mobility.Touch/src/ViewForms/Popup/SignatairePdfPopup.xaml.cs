/*
 * Popup that shows an editable signatory name and returns it through a callback. The constructor
 * fills the title and the entry with the given default. Confirming passes the entry text to the
 * callback, then closes the popup.
 */
using System;
using System.Threading.Tasks;
using evrenix.mobility.Touch.Cultures;
using core;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Popup
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SignatairePdfPopup : PopupPage
    {
        /// <summary>
        /// May be null; confirming then just closes the popup.
        /// </summary>
        readonly Action<string> setResultAction;

        public void ConfirmClicked(object sender, EventArgs e)
        {
            this.setResultAction?.Invoke(entry_signataire.Text);
            // The close is started but not awaited, so the handler returns before the popup is
            // gone.
            this.Navigation.PopPopupAsync().ConfigureAwait(false);
        }

        public SignatairePdfPopup(Action<string> setResultAction, string defaultSignataire)
        {
            InitializeComponent();
            this.setResultAction = setResultAction;
            lblTitre.Text = Trad.signataire.UpperFirstChar();
            entry_signataire.Text = defaultSignataire;
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the back press as handled, so the back button does not close
            // the popup.
            return true;
        }
    }
}
