using evrenix.mobility.Core.Models;
using evrenix.mobility.Core.Services;
using evrenix.mobility.Core.UI.Extensions;
using evrenix.mobility.Communs.Enumerations;
using evrenix.mobility.Touch.CustomControls;
using evrenix.mobility.Touch.ResourceStrings.Pages;
using evrenix.mobility.Touch.ViewModels.Parc;
using evrenix.mobility.Touch.ViewModels.Recus;
using evrenix.mobility.Touch.Extensions;
using Acr.UserDialogs;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using evrenix.mobility.Touch.ViewModels.Commandes;
using evrenix.mobility.Core.StandardItems.Extensions;
using evrenix.mobility.Core.StandardItems.Models.Affaire;
using evrenix.mobility.Core.StandardItems.Models.Commande;
using evrenix.mobility.Core.StandardItems.Models.Produits;
using evrenix.mobility.Touch.ViewFormModels.Parc;
namespace evrenix.mobility.Touch.ViewForms.Parc
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [XamlFilePath("ViewForms\\Parc\\FicheParcView.xaml")]
    public partial class FicheParcView : CustomTabbedPage, IBasePage
    {
    }
}
