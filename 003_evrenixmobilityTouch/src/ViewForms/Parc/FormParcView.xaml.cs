using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Parc
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FormParcView : ContentPage, IBasePage
    {
        public FormParcView()
        {
            InitializeComponent();
        }

        public void ApplyOnAppearing()
        {
            OnAppearing();
        }
    }
}
