using System.Runtime.CompilerServices;
using evrenix.mobility.Engine;
using evrenix.mobility.Touch.Helpers;
using evrenix.mobility.Touch.ViewForms.CompteurIndex;
using evrenix.mobility.Touch.ViewForms.PointageTemps;
using evrenix.mobility.Touch.ViewModels.AtelierTache;
using Xamarin.Forms.Xaml;
using Xamarin.Forms;
using Xamarin.Essentials;
using evrenix.mobility.Touch.Extensions;
using evrenix.mobility.Touch.Class;
using Rg.Plugins.Popup.Extensions;
using evrenix.mobility.Touch.CustomControls.Popup;
using evrenix.mobility.Touch.Interfaces;

namespace evrenix.mobility.Touch.ViewForms.CompteurMesure
{
    /// <summary>
    /// Liste de l'historique des index des comptuers
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListeHistoriqueReleveLibreView : ContentPage, IBasePage
    {
    }
}
