/*
 * Builds a reusable Xamarin.Forms view whose layout comes from XAML that is compiled at build
 * time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.DemandeIntervention.EvrenixTag.FormDemandeInterventionTag
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FormDemandeInterventionTagDates : ContentView
    {
        public FormDemandeInterventionTagDates()
        {
            // Loads the XAML layout; named elements stay null until this call runs.
            InitializeComponent();
        }
    }
}
