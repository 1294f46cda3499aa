/*
 * Ties a FormDemandeInterventionViewModel's complements loading and message subscription to this
 * page's lifecycle, once the binding context is that view model. It subscribes on appearing and
 * unsubscribes on disappearing.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.ViewModels.DemandeIntervention.FormDemandeIntervention;

namespace evrenix.mobility.Touch.ViewForms.DemandeIntervention.FormDemandeIntervention
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FormComplementsDemandeInterventionView : ContentPage ,IBasePage
    {
        /// <summary>
        /// Stays null until a matching binding context arrives, and while null the lifecycle
        /// overrides do nothing.
        /// </summary>
        private FormDemandeInterventionViewModel _currentViewModel;

        public FormComplementsDemandeInterventionView()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if (BindingContext != null && BindingContext is FormDemandeInterventionViewModel)
            {
                _currentViewModel = (FormDemandeInterventionViewModel)BindingContext;
                // The view model's UnsubscribeComplements runs first, then the appearing logic
                // runs directly, so loading and subscribing start when the context is set, not
                // only when the page next appears.
                _currentViewModel.UnsubscribeComplements();
                OnAppearing();
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (_currentViewModel != null)
            {
                _currentViewModel.LoadComplements();
                _currentViewModel.MessageSubscribe();
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            if (_currentViewModel != null)
            {
                _currentViewModel.MessageUnsubscribe();
            }
        }

        /// <summary>
        /// Lets callers rerun the appearing logic, which reloads complements and subscribes again.
        /// </summary>
        public void ApplyOnAppearing()
        {
            OnAppearing();
        }

    }
}
