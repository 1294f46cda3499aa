using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Parc
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewTrfDeclarationView : ContentPage, IBasePage
    {
        public NewTrfDeclarationView()
        {
            InitializeComponent();
        }

        public void ApplyOnAppearing()
        {
            OnAppearing();
        }
    }
}
