namespace evrenix.mobility.Touch.ViewForms.Templates {
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class ListeLigneDevisTemplates : global::Xamarin.Forms.ResourceDictionary {
        
        /// <summary>
        /// Loads the XAML-defined templates into this dictionary; omitting InitializeComponent
        /// leaves it empty.
        /// </summary>
        public ListeLigneDevisTemplates() {
            this.InitializeComponent();
        }
    }
}
