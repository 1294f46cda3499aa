namespace evrenix.mobility.Touch.ViewForms.Templates {
    public partial class ListeLigneDevisTemplates : global::Xamarin.Forms.ResourceDictionary {
    }
}
