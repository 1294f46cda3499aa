using evrenix.mobility.Touch.ViewModels.Journal;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Journal
{
    /// <summary>
    /// Release notes and prerequisites of the installed version; bound to the journal's view
    /// model, which builds both lists when the page gets it.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReleaseNoteView : ContentPage, IBasePage
    {
        public ReleaseNoteView()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if (BindingContext is JournalViewModel vm)
            {
                vm.LoadReleaseNotesCommand.Execute(null);
                vm.LoadPrerequisitesCommand.Execute(null);
            }
        }

        public void ApplyOnAppearing()
        {
            OnAppearing();
        }
    }
}
