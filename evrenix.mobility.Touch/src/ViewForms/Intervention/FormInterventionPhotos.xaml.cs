/*
 * Xamarin.Forms view that takes an intervention view model as its binding context and keeps a
 * typed reference to it whenever that context changes.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.Extensions;
using evrenix.mobility.Touch.ViewModels.Intervention;

namespace evrenix.mobility.Touch.ViewForms.Intervention
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FormInterventionPhotos : ContentView
    {     
        /// <summary>
        /// Keeps its last value when the context becomes null or another type.
        /// </summary>
        private FormInterventionViewModel currentViewModel = null;

        public FormInterventionPhotos(FormInterventionViewModel vm)
        {
            InitializeComponent();
            // Assigning here raises OnBindingContextChanged, which fills currentViewModel.
            BindingContext = vm;
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            if (this.BindingContext != null)
            {
                if (this.BindingContext is FormInterventionViewModel)
                {
                    this.currentViewModel = (FormInterventionViewModel)this.BindingContext;

                }
            }
        }
    }
}
