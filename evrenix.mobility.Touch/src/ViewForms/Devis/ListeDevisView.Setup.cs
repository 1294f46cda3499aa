using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Devis
{
    public partial class ListeDevisView : ContentPage, IBasePage
    {
        /// <summary>
        /// constructeur  par défaut de la classe ListeDevis (code généré automatiquement)
        /// il permet de charger tous les composant de l'interface Xaml
        /// </summary>
        public ListeDevisView()
        {
            InitializeComponent();
            
            
        }

#if COMPTOIR // another variant's loading: DevisDataStore, ProviderBaseUtilities and ListeComptoirDevisViewModel stand nowhere in the tree
        /// <summary>
        /// méthode de chargement de données appelé automatiquement par le systéme pour charger l'ensemble
        /// des éléments nécessaires à l'affichage de la fonctionnalité
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // A new store and view model are built on every appearance, so the list is reloaded
            // each time the page opens.
            var dataStrore = new DevisDataStore(ProviderBaseUtilities.GetConfigurator());
            var viewModel = new ListeComptoirDevisViewModel(dataStrore);
            // The load is awaited so the UI thread stays free while the quotes are loaded; the
            // binding below runs once it completes.
            await viewModel.Load("0",false);
            // The binding context is assigned only after loading completes, so the bindings first
            // see the filled view model.
            BindingContext = viewModel;
        }
#endif

        public async Task Setup()
        {
            
        }
    }
}
