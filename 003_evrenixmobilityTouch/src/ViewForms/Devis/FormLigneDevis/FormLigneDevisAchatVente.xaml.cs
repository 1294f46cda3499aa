using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using evrenix.mobility.Touch.ViewModels.Devis.FormLigneDevis;

namespace evrenix.mobility.Touch.ViewForms.Devis.FormLigneDevis
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FormLigneDevisAchatVente : ContentView
    {
        public FormLigneDevisAchatVente(FormLigneDevisViewModel vm)
        {
            InitializeComponent();
        }
    }
}
