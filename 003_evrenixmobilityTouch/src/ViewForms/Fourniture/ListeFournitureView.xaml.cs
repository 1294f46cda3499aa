using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Fourniture
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListeFournitureView : ContentPage, IBasePage
    {
        public ListeFournitureView()
        {
            InitializeComponent();
        }

        public void ApplyOnAppearing()
        {
            OnAppearing();
        }
    }
}
