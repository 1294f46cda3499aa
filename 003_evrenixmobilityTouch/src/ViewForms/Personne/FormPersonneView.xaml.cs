using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Personne
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FormPersonneView : ContentPage, IBasePage
    {
        public FormPersonneView()
        {
            InitializeComponent();
        }

        public void ApplyOnAppearing()
        {
            OnAppearing();
        }
    }
}
