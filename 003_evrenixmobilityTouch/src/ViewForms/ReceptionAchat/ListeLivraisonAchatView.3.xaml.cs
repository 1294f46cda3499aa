using evrenix.mobility.Touch.CustomControls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZenriVan;
using evrenix.mobility.Touch.Services;

namespace evrenix.mobility.Touch.ViewForms.ReceptionAchat
{
    public partial class ListeLivraisonAchatView : ContentPage, IBasePage
    {
        /// <summary>
        /// Page constructor: loads the XAML layout, then replaces the navigation bar's default
        /// title with the custom bar.
        /// </summary>
        private void InitialiserPiece3()
        {

            // Title must already be set when this runs, so it relies on InitializeComponent having
            // applied the XAML title first; swapping these lines would pass an unset title to the
            // bar.
            NavigationPage.SetTitleView(this, new CustomTileBarLayout(Title));
        }

    }



}
