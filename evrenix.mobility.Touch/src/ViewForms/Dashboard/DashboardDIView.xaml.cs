/*
 * Code-behind for a Xamarin.Forms flyout page whose layout is declared in build-time-compiled
 * XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using evrenix.mobility.Touch;

namespace evrenix.mobility.Touch.ViewForms.Dashboard
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DashboardDIView : FlyoutPage
    {

        public DashboardDIView()
        {
            // Builds the XAML-declared content, so it must run before any of those elements are
            // used.
            InitializeComponent();
        }
    }
}
