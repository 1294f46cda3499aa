using evrenix.mobility.Engine.SearchOnlineContratsService;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using evrenix.mobility.Engine;
using System.Net.NetworkInformation;
using System.Runtime.CompilerServices;
using Syncfusion.XForms.Buttons;
using evrenix.mobility.Touch.CustomControls;
using System.Windows.Input;

namespace evrenix.mobility.Touch.ViewForms.SearchOnline
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListeSearchOnlineView : ContentPage
    {
    }
}
