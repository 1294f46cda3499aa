/*
 * Code-behind for a dashboard detail page that loads its markup and lets callers run its appearing
 * logic on demand.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Dashboard
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DashboardDIViewDetail : ContentPage, IBasePage
    {
        public DashboardDIViewDetail()
        {
            InitializeComponent();
        }

        public void ApplyOnAppearing()
        {
            OnAppearing();
        }
    }
}
