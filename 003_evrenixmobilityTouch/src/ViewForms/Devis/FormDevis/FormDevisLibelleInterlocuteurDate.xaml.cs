using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using evrenix.mobility.Touch.ViewModels.Devis;

namespace evrenix.mobility.Touch.ViewForms.Devis.FormDevis
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FormDevisLibelleInterlocuteurDate : ContentView
    {
        public FormDevisLibelleInterlocuteurDate(FormDevisViewModel vm)
        {
            InitializeComponent();
        }
    }
}
