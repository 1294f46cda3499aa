namespace evrenix.mobility.Touch.ViewForms.Parc.FormParc
{
    using evrenix.mobility.Touch.CustomControls;
    using evrenix.mobility.Touch.Cultures;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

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
    }
}
