/*
 * Connects this Xamarin.Forms page's lifecycle to the intervention-request view model's
 * complements. Binding a matching view model stores it, calls UnsubscribeComplements, then runs
 * the appearing steps. Appearing loads complements and subscribes to messages, and disappearing
 * unsubscribes.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.DemandeIntervention.EvrenixTag.FormDemandeInterventionTag
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FormComplementsDemandeInterventionTagView : ContentPage, IBasePage
    {
        #region ViewModel
        ViewModels.DemandeIntervention.EvrenixTag.FormDemandeInterventionTag.FormDemandeInterventionTagViewModel _currentViewModel;
        #endregion
        public FormComplementsDemandeInterventionTagView()
        {
            InitializeComponent();

        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // A binding context of any other type leaves the previously stored view model in
            // place.
            if (BindingContext != null && BindingContext is ViewModels.DemandeIntervention.EvrenixTag.FormDemandeInterventionTag.FormDemandeInterventionTagViewModel formDIVM)
            {
                _currentViewModel = (ViewModels.DemandeIntervention.EvrenixTag.FormDemandeInterventionTag.FormDemandeInterventionTagViewModel)BindingContext;
                _currentViewModel.UnsubscribeComplements();
                // Called directly so complements load as soon as binding happens, in addition to
                // the platform's own appearing call.
                OnAppearing();
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Until a matching view model is bound, appearing and disappearing do nothing.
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
                // Pairs with MessageSubscribe in OnAppearing.
                _currentViewModel.MessageUnsubscribe();
            }
        }

        /// <summary>
        /// Lets outside code rerun the appearing steps.
        /// </summary>
        public void ApplyOnAppearing()
        {
            OnAppearing();
        }
    }
}
