using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using ZenriVan;

namespace evrenix.mobility.Touch.ViewForms.ReceptionAchat
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListeCommandeAchatView : ContentPage, IBasePage
	{

	}
}
