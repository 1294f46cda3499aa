using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Agenda
{
    /// <summary>
    /// The agenda page: the application menu in the flyout and AgendaViewDetail in a navigation
    /// page; its binding context is the AgendaViewModel.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AgendaView : FlyoutPage
    {
        public AgendaView()
        {
            InitializeComponent();
        }
    }
}
