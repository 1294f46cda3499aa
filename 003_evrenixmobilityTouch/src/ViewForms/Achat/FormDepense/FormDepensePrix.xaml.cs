using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using evrenix.mobility.Touch.ViewModels.Achat;

namespace evrenix.mobility.Touch.ViewForms.Achat.FormDepense
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FormDepensePrix : ContentView
    {
        public FormDepensePrix(FormDepenseViewModel vm)
        {
            InitializeComponent();
        }
    }
}
