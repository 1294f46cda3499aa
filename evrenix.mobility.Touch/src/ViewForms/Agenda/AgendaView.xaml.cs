using System.Linq;
using evrenix.mobility.Touch.ViewForms.Dashboard;
using evrenix.mobility.Touch.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Agenda
{
    /// <summary>
    /// The agenda page: the application menu in the flyout and AgendaViewDetail in a navigation
    /// page; its binding context is the AgendaViewModel, the menu's is the home page's.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AgendaView : FlyoutPage
    {
        public AgendaView()
        {
            InitializeComponent();
            // The menu shows the home page's user, summary, Information and log-out, none of which the agenda's view model has.
            MasterPage.BindingContext = Application.Current.MainPage.Navigation.NavigationStack.OfType<DashboardView>().FirstOrDefault()?.BindingContext;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The day is read again each time the page shows, so a row edited in its form shows its new values.
            (BindingContext as AgendaViewModel)?.LoadPage();
        }
    }
}
