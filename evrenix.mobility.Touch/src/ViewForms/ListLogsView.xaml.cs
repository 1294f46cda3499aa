using System.Threading.Tasks;
using evrenix.mobility.Touch.ViewModels.Journal;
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

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // LoadLogs reads the log file off the UI thread and hands the list back on it.
            if (BindingContext is ListLogsViewModel vm)
                Task.Run(() => vm.LoadLogs());
        }

        public void ApplyOnAppearing()
        {
            OnAppearing();
        }
    }
}
