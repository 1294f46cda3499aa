using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using evrenix.mobility.Touch.ViewModels.Devis.FormLigneDevis;

namespace evrenix.mobility.Touch.ViewForms.Devis.FormLigneDevis
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FormLigneDevisPrix : ContentView
    {
        private readonly FormLigneDevisViewModel _currentViewModel;

        public FormLigneDevisPrix(FormLigneDevisViewModel vm)
        {
            InitializeComponent();
            _currentViewModel = vm;
        }

        /// <summary>
        /// A quantity, price or discount taken by its field (on leaving it or on the keyboard's
        /// action key) recomputes the line's amount; the binding's first fill is the line's own
        /// price and discount, no edit: only a change offers Enregistrer.
        /// </summary>
        private void OnValeurModifiee(object sender, System.EventArgs e)
        {
            _currentViewModel?.CalculateMontantCommand.Execute(null);
            if (_currentViewModel?.Entity != null && (_currentViewModel.PrixUnitaire != _currentViewModel.Entity.PrixUnitaire || _currentViewModel.Remise != _currentViewModel.Entity.Remise * 100))
                _currentViewModel.HasModificationFormulaire = true;
        }
    }
}
