using evrenix.mobility.Interfaces.ViewModel;
using evrenix.mobility.Touch.ViewForms;
using IME.Model;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class DomainObjectTemplates : ResourceDictionary
    {
    }
}
