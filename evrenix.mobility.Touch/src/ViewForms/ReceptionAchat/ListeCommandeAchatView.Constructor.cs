/*
 * Builds the ListeCommandeAchatView page, whose XAML is compiled at build time; construction does
 * nothing but load that markup.
 */
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.ViewModels.ReceptionAchat;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.ReceptionAchat
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListeCommandeAchatView : ContentPage, IBasePage
    {
        public ListeCommandeAchatView()
        {
            // Creates the controls declared in XAML, which would otherwise not exist on the page.
            InitializeComponent();

        }
    }
}
