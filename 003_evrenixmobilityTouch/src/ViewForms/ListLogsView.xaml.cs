using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListLogsView : ContentPage, IBasePage
    {
        public ListLogsView()
        {
            InitializeComponent();
        }

        public void ApplyOnAppearing()
        {
            OnAppearing();
        }
    }
}
