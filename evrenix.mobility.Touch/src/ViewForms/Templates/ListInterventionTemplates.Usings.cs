using Xamarin.Forms.Xaml;
using AsyncAwaitBestPractices.MVVM;
using evrenix.mobility.Touch.ViewForms;
using Acr.UserDialogs;
using ZenriVan;
using evrenix.mobility.Engine;
using evrenix.mobility.Touch.Util;
using Xamarin.Forms;

namespace evrenix.mobility.Touch.ViewForms.Templates
{
    public partial class ListInterventionTemplates : ResourceDictionary
    {
    }
}
