using evrenix.mobility.Engine;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Templates
{
    public partial class ListeLigneDevisTemplates : ResourceDictionary
    {
    }
}
