/*
 * Content view whose constructor only loads its compiled XAML; the view model argument is taken at
 * construction but not stored here.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using evrenix.mobility.Touch.ViewModels.Intervention;

namespace evrenix.mobility.Touch.ViewForms.Intervention.FormIntervention
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FormInterventionDemandeurResponsableView : ContentView
    {
        public FormInterventionDemandeurResponsableView(FormInterventionViewModel vm)
        {
            InitializeComponent();
        }
    }
}
