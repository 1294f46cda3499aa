using evrenix.mobility.Touch.CustomControls;
using evrenix.mobility.Touch.Services;
using evrenix.mobility.Touch.ViewForms.Parc.FormParc;
using Microsoft.AppCenter.Analytics;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Parc
{
    public partial class FicheParcView : CustomTabbedPage, IBasePage
    {

    }
}
