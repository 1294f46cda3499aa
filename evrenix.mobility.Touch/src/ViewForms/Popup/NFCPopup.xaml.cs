/*
 * Popup page that shows caller-supplied text in its title label.
 */
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Popup
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NFCPopup : PopupPage
    {
        public NFCPopup(string txtNFC)
        {
            // Creates lblTitre from XAML, so it must precede the assignment.
            InitializeComponent();

            lblTitre.Text = txtNFC;
        }
    }
}
