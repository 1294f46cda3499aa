namespace evrenix.mobility.Touch.ViewForms.Templates {
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class ListeLigneDevisTemplates : global::Xamarin.Forms.ResourceDictionary {
    }
}
