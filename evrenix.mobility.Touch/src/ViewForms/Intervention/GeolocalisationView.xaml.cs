/*
 * Page that keeps a typed reference to its GeolocalisationViewModel binding context and, on
 * leaving, cancels the model's GeoToken and turns off RefreshData.
 */
using evrenix.mobility.Touch.ViewModels.Intervention;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Intervention
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GeolocalisationView : Xamarin.Forms.ContentPage
    {
        /// <summary>
        /// Assigned only when the binding context is a GeolocalisationViewModel.
        /// </summary>
        GeolocalisationViewModel currentViewModel = null;
        public GeolocalisationView(GeolocalisationViewModel vm)
        {
            InitializeComponent();
            // Assigning BindingContext raises OnBindingContextChanged, which sets
            // currentViewModel.
            BindingContext = vm;
        }
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            if (BindingContext != null && BindingContext is GeolocalisationViewModel)
            {
                currentViewModel = (BindingContext as GeolocalisationViewModel);
            }
        }

        protected override void OnDisappearing()
        {
            // Expects currentViewModel to have been set through the binding context.
            this.currentViewModel.GeoToken.Cancel();
            currentViewModel.RefreshData = false;
            base.OnDisappearing();
        }
    }
}
