using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Templates {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListeReceptionnerAchatTemplates : ResourceDictionary {
	}
}
