using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Parc
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DocumentsParcView : ContentPage, IBasePage
    {
        public DocumentsParcView()
        {
            InitializeComponent();
        }

        public void ApplyOnAppearing()
        {
            OnAppearing();
        }
    }
}
