/*
 * A content page whose layout and controls come from its compiled XAML, with no added code-behind
 * logic.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using evrenix.mobility.Touch.Cultures;

namespace evrenix.mobility.Touch.ViewForms.Dashboard
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DashboardDIViewMaster : ContentPage
    {
        public DashboardDIViewMaster()
        {
            // Builds the XAML-declared controls; named elements stay null until this call runs.
            InitializeComponent();
         

        }
    }
}
