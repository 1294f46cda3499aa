namespace evrenix.mobility.Touch.ViewForms.Templates
{
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    using evrenix.mobility.Touch.Models;

    using Acr.UserDialogs;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListeRapportRelevesTemplates : ResourceDictionary
    {
    }
}
