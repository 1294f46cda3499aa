/*
 * Code-behind for the geolocation list page: loads its compiled XAML and reloads data through the
 * view model on each appearance.
 */
using evrenix.mobility.Touch.ViewModels.Intervention;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Intervention
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListeGeolocalisationView : ContentPage, IBasePage
    {
        public ListeGeolocalisationView()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            // ApplyOnAppearing also reaches this; the load is skipped when the BindingContext is
            // not a ListeGeolocalisationViewModel.
            base.OnAppearing();
            (BindingContext as ListeGeolocalisationViewModel)?.LoadCommand.Execute(false);
        }

        public void ApplyOnAppearing()
        {
            OnAppearing();
        }
    }
}
