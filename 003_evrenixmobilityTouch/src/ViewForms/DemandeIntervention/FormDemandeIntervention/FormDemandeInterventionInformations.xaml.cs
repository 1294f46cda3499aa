using Syncfusion.SfAutoComplete.XForms;
using Syncfusion.SfMaps.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using evrenix.mobility.Engine.Model;
using Xamarin.Essentials;
using evrenix.mobility.Engine.DataCollector;
using evrenix.mobility.Engine;
using ZXing.Net.Mobile.Forms;
using evrenix.mobility.Touch.Extensions;
using Xamarin.Forms.Internals;
using AsyncAwaitBestPractices.MVVM;
using evrenix.librairie.Signalisation;
using evrenix.mobility.Touch.ViewForms.Signalisation.FormSignalisation;
using evrenix.mobility.Engine.ViewModelBase;
using evrenix.mobility.Engine.DataCollector.Bo;
using evrenix.mobility.Engine.Services;
using static evrenix.mobility.Touch.Extensions.ValidateFormExtension;
using Syncfusion.SfImageEditor.XForms;
using Xamarin.Essentials.Interfaces;
using evrenix.mobility.Engine.Controller;
using evrenix.mobility.Core.UtilGeo;
using evrenix.librairie.Touch.Control;
using evrenix.mobility.Engine.WebServices;
using evrenix.mobility.Engine.Web.EchangeDemandeServicesService;
using evrenix.mobility.Touch.ViewsFooter.DemandeIntervention.FormDemandeIntervention;

namespace evrenix.mobility.Touch.ViewForms.DemandeIntervention.FormDemandeIntervention
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FormDemandeInterventionInformations : ContentView
    {
        /// <summary>
        /// The binding context is set in the XAML from the FormDemandeInt property of the nearest
        /// FormDemandeIntervention ancestor, so this view shows data only when hosted inside that
        /// form. Outside it, the labels stay empty.
        /// </summary>
        public FormDemandeInterventionInformations()
        {
            // Builds the XAML tree, including that relative binding and the named stack layouts.
            // Nothing that touches those layouts may run before it.
            InitializeComponent();
        }
    }
}
