/*
 * Loads this section from its markup only; with no BindingContext set here, its bindings use
 * whatever context the containing element passes down.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using evrenix.mobility.Touch.ViewModels.DemandeIntervention.FormDemandeIntervention;

namespace evrenix.mobility.Touch.ViewForms.DemandeIntervention.FormDemandeIntervention
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FormDemandeInterventionParc : ContentView
    {
        public FormDemandeInterventionParc(FormCreateDemandeInterventionViewModel vm)
        {
            InitializeComponent();
        }
    }
}
