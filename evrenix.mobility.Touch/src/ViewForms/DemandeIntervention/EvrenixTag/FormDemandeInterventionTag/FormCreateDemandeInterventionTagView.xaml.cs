using evrenix.mobility.Touch.ViewModels.DemandeIntervention.EvrenixTag;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.DemandeIntervention.EvrenixTag.FormDemandeInterventionTag
{
    /// <summary>
    /// New request form of the tag app: equipment, nature and priority, the information and dates
    /// sections, the photos, and the send/save button.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FormCreateDemandeInterventionTagView : ContentPage, IBasePage
    {
        private FormCreateDemandeInterventionTagViewModel _currentViewModel;

        public FormCreateDemandeInterventionTagView()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // The field settings and the data are loaded once, for the first view model the page
            // gets.
            if (_currentViewModel == null && BindingContext is FormCreateDemandeInterventionTagViewModel vm)
            {
                _currentViewModel = vm;
                _currentViewModel.LoadData();
            }
        }

        public void ApplyOnAppearing()
        {
            OnAppearing();
        }
    }
}
