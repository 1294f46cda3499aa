using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.CommunityToolkit.Extensions;
using evrenix.mobility.Touch.Extensions;
using evrenix.mobility.Touch.CustomControls;

namespace evrenix.mobility.Touch.ViewForms.Templates
{
    public partial class ListeReceptionnerAchatTemplates : ResourceDictionary
    {

    }
}
