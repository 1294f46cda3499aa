using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Parc
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HistoriqueParcView : ContentPage, IBasePage
    {
        public HistoriqueParcView()
        {
            InitializeComponent();
        }

        public void ApplyOnAppearing()
        {
            OnAppearing();
        }
    }
}
