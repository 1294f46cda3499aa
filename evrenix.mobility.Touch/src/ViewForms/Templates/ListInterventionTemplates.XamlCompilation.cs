using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZXing.Net.Mobile.Forms;

using Acr.UserDialogs;

using evrenix.mobility.Touch.ViewModels.Base;
using evrenix.mobility.Touch.Interactivity.Events;
using evrenix.mobility.Touch.Objects.BindableObjects;
using evrenix.mobility.Touch.ViewModels.Objects.ViewCellModels;
using evrenix.mobility.Touch.ViewModels.Pages.ListViewPages.InterventionsList;

using evrenix.mobility.Engine.Database;

namespace evrenix.mobility.Touch.ViewForms.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListInterventionTemplates : ResourceDictionary
    {
    }
}
