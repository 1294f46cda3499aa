using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.DemandeIntervention.EvrenixTag.FormDemandeInterventionTag
{
    public partial class FormDemandeInterventionTagInformations : ContentView
    {
        /// <summary>
        /// Code-behind for the request information section; fields and bindings are declared in the
        /// paired XAML.
        /// </summary>
        public FormDemandeInterventionTagInformations()
        {
            // Must run first: it builds the XAML-declared children, which stay null until then.
            InitializeComponent();
        }
    }
}
