using System.Threading.Tasks;
using evrenix.mobility.Touch.ViewModels.Journal;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Journal
{
    /// <summary>
    /// Monitoring entries (durations, counts, data sizes) read by the engine's diagnostic; bound to
    /// the log list's view model, which reads them again each time the page appears.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListMonitoringView : ContentPage, IBasePage
    {
        public ListMonitoringView()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // LoadMonitoring reads the csv files off the UI thread and hands the list back on it.
            if (BindingContext is ListLogsViewModel vm)
            {
                Task.Run(() => vm.LoadMonitoring());
            }
        }

        public void ApplyOnAppearing()
        {
            OnAppearing();
        }
    }
}
