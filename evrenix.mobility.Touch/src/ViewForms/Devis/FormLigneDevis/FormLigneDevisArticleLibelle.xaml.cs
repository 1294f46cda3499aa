using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using evrenix.mobility.Touch.ViewModels.Devis.FormLigneDevis;

namespace evrenix.mobility.Touch.ViewForms.Devis.FormLigneDevis
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FormLigneDevisArticleLibelle : ContentView
    {
        private readonly FormLigneDevisViewModel _currentViewModel;

        public FormLigneDevisArticleLibelle(FormLigneDevisViewModel vm)
        {
            InitializeComponent();
            _currentViewModel = vm;
        }

        /// <summary>
        /// The binding's first fill is the line's own label and designation, no edit: only a
        /// change offers Enregistrer.
        /// </summary>
        private void OnModification(object sender, TextChangedEventArgs e)
        {
            if (_currentViewModel?.Entity != null && e.NewTextValue != (sender == libelle ? _currentViewModel.Entity.Libelle : _currentViewModel.Entity.Designation))
                _currentViewModel.HasModificationFormulaire = true;
        }
    }
}
