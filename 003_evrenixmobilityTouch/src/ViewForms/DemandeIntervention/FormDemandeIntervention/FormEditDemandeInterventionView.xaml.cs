using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.DemandeIntervention.FormDemandeIntervention
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FormEditDemandeInterventionView : ContentPage, IBasePage
    {
        public FormEditDemandeInterventionView()
        {
            InitializeComponent();
        }

        public void ApplyOnAppearing()
        {
            OnAppearing();
        }
    }
}
