namespace evrenix.mobility.Touch.ViewForms.Parc.FormParc
{
    using evrenix.mobility.Touch.CustomControls;
    using evrenix.mobility.Touch.Cultures;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    using evrenix.mobility.Touch.ViewModels.Parc.FormParc;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FormParcFournisseurFabricant : ContentView
    {
        /// <summary>
        /// Bindings resolve against the inherited BindingContext, whose Personnalisation settings
        /// drive each field's visibility, required mark and read-only state.
        /// </summary>
        public FormParcFournisseurFabricant()
        {
            InitializeComponent();
        }

        public FormParcFournisseurFabricant(FormParcViewModel vm) : this()
        {
        }
        private void ReferenceFabricant_TextChanged(object sender, TextChangedEventArgs e)
        {
            // As ReferenceFournisseur_TextChanged does for a request: only a text that differs from the
            // stored reference, ignoring case, marks the form as modified.
            if (BindingContext is FormParcViewModel vm && vm.Entity != null
                && !string.Equals(vm.Entity.ReferenceFabricant, e.NewTextValue, System.StringComparison.CurrentCultureIgnoreCase))
            {
                vm.HasModificationFormulaire = true;
            }
        }
    }
}
