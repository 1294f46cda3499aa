/*
 * Gives the page a helper that hides the navigation bar's back button for this page.
 */
using evrenix.mobility.Touch.Cultures;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.ReceptionAchat
{
    public partial class ListeReceptionnerAchatView : ContentPage, IBasePage
    {
        #region CONSTRUCTEUR
        private void HideBackButton()
        {
            // Setting this attached property to false only takes effect while the page is shown
            // inside a NavigationPage.
            NavigationPage.SetHasBackButton(this, false);
        }


        #endregion
    }
}
