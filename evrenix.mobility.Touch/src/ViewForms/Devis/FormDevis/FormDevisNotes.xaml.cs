using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using evrenix.mobility.Touch.ViewModels.Devis;

namespace evrenix.mobility.Touch.ViewForms.Devis.FormDevis
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FormDevisNotes : ContentView
    {
        private readonly FormDevisViewModel _currentViewModel;

        public FormDevisNotes(FormDevisViewModel vm)
        {
            InitializeComponent();
            _currentViewModel = vm;
        }

        private void OnModificationNote(object sender, TextChangedEventArgs e)
        {
            // The binding's first fill is the quote's own Note, no edit: only a change shows the
            // save and cancel buttons, as FormLigneInfoView does.
            if (_currentViewModel?.Entity != null && _currentViewModel.Entity.Note != e.NewTextValue)
                _currentViewModel.HasModificationFormulaire = true;
        }
    }
}
