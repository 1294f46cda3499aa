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

        public void ApplyOnAppearing()
        {
            OnAppearing();
        }
    }
}
