using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using evrenix.mobility.Touch.ViewModels.DemandeIntervention.FormDemandeIntervention;

namespace evrenix.mobility.Touch.ViewForms.DemandeIntervention.FormDemandeIntervention
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FormEditDemandeInterventionView : ContentPage, IBasePage
    {
        public FormEditDemandeInterventionView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The sheet hands the form its view model when the tab is first shown; the maintenance
        /// types are loaded then (the priority is chosen through SelectPrioriteCommand).
        /// </summary>
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            (BindingContext as FormEditDemandeInterventionViewModel)?.LoadTypesMaintenanceCommand.Execute(null);
        }

        public void ApplyOnAppearing()
        {
            OnAppearing();
        }
    }
}
