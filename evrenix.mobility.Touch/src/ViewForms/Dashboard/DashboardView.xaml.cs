using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Dashboard
{
    /// <summary>
    /// Home page after sign-in: the menu (DashboardViewMaster) in the flyout and the tiles
    /// (DashboardViewDetail) in a navigation page, as DashboardDIView does for the DI application.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DashboardView : FlyoutPage
    {
        public DashboardView()
        {
            InitializeComponent();
        }
    }
}
