using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Parc
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ParcSummaryView : ContentPage, IBasePage
    {
        public ParcSummaryView()
        {
            InitializeComponent();
        }

        public void ApplyOnAppearing()
        {
            OnAppearing();
        }
    }
}
