namespace evrenix.mobility.Touch.ViewForms.Templates
{
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class ListeRapportRelevesTemplates : global::Xamarin.Forms.ResourceDictionary
    {
    }
}
