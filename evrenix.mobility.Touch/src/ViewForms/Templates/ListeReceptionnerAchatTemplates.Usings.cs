using evrenix.mobility.Engine.IRIS.Extensions;
using evrenix.mobility.Engine.Models.SubModels;
using evrenix.mobility.Engine.Translations;
using evrenix.mobility.Touch.CustomControls;
using evrenix.mobility.Touch.Extensions;
using evrenix.mobility.Touch.Utils;
using Xamarin.CommunityToolkit.Markup;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static Xamarin.CommunityToolkit.Markup.GridRowsColumns;

namespace evrenix.mobility.Touch.ViewForms.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListeReceptionnerAchatTemplates : ResourceDictionary
    {
    }

}
