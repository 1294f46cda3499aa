/*
 * Loads the page's XAML-defined content, then puts a custom title bar built from the page title in
 * the navigation bar.
 */
using evrenix.mobility.Services;
using evrenix.mobility.Services.Commun;
using evrenix.mobility.Touch.CustomControls;
using evrenix.mobility.Touch.Images;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZenriVan;
using evrenix.mobility.Touch.Enums;
using evrenix.mobility.Touch.Commun;
using evrenix.mobility.Touch.Resources.Strings;
using evrenix.mobility.Touch.Tools;
using evrenix.mobility.Touch.Services;

namespace evrenix.mobility.Touch.ViewForms.ReceptionAchat
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListeLivraisonAchatView : ContentPage, IBasePage
    {
        public ListeLivraisonAchatView()
        {
            // Runs first so that any Title set in the XAML is already in place when read below.
            InitializeComponent();

            // The title view only takes effect while this page is hosted in a NavigationPage.
            NavigationPage.SetTitleView(this, new CustomTileBarLayout(Title));
        }

    }



}
