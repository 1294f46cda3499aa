using evrenix.mobility.Touch.ViewModels;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.DemandeIntervention
{
    public partial class ListeDemandeInterventionView : ContentPage, IBasePage
    {
    }
}
