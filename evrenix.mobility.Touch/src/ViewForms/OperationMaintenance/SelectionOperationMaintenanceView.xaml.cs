/*
 * Reloads the bound view model's data each time the page appears, and ApplyOnAppearing lets other
 * code run that same reload on demand.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.OperationMaintenance
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectionOperationMaintenanceView : ContentPage, IBasePage
    {
        public SelectionOperationMaintenanceView()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            // If the binding context is null or of another type, the as-cast yields null and
            // LoadData is skipped.
            base.OnAppearing();
            (BindingContext as ViewModels.OperationMaintenance.SelectionOperationMaintenanceViewModel)?.LoadData();
        }

        public void ApplyOnAppearing()
        {
            OnAppearing();
        }
    }
}
