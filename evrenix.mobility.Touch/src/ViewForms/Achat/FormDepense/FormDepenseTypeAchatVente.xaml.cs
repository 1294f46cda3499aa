/*
 * Code-behind for a content view whose XAML is compiled at build time; construction does nothing
 * beyond InitializeComponent.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using evrenix.mobility.Touch.ViewModels.Achat;

namespace evrenix.mobility.Touch.ViewForms.Achat.FormDepense
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FormDepenseTypeAchatVente : ContentView
    {
        public FormDepenseTypeAchatVente(FormDepenseViewModel vm)
        {
            InitializeComponent();
        }
    }
}
