/*
 * Shows a Xamarin.Forms section bound to a FormInterventionViewModel. The constructor sets the
 * binding context, the change handler caches that view model, and the constructor then loads it.
 */
using evrenix.mobility.Touch.ViewModels.Intervention;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Intervention
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FormInterventionSectionAffaire : ContentView
    {
        #region VARIABLE
        /// <summary>
        /// Set only by OnBindingContextChanged, and only when the new context is a
        /// FormInterventionViewModel.
        /// </summary>
        private FormInterventionViewModel currentViewModel = null;
        #endregion

        #region CONSTRUCTEUR
        public FormInterventionSectionAffaire(FormInterventionViewModel vm)
        {
            InitializeComponent();
            BindingContext = vm;
            // Works only because assigning BindingContext above has already run
            // OnBindingContextChanged and filled currentViewModel.
            currentViewModel.Load(false);
        }
        #endregion

        #region BINDING CONTEXT

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // Any other context type leaves the previously cached view model in place.
            if (BindingContext != null && BindingContext is FormInterventionViewModel)
            {
                currentViewModel = (FormInterventionViewModel)BindingContext;
            }
        }
        #endregion
    }
}
