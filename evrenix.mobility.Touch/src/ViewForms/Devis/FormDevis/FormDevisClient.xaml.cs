/*
 * Loads this form section from markup; its bindings rely on the context inherited from the parent,
 * since none is assigned here.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using evrenix.mobility.Touch.ViewModels.Devis;

namespace evrenix.mobility.Touch.ViewForms.Devis.FormDevis
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FormDevisClient : ContentView
    {
        public FormDevisClient(FormDevisViewModel vm)
        {
            InitializeComponent();
        }
    }
}
