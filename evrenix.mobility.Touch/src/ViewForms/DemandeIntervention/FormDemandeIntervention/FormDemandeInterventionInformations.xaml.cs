/*
 * A Xamarin.Forms content view for the intervention request form's information section, whose
 * layout comes from its compiled XAML.
 */
using Syncfusion.SfMaps.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using evrenix.mobility.Engine;
using ZXing.Net.Mobile.Forms;
using evrenix.mobility.Touch.Extensions;
using Xamarin.Forms.Internals;
using AsyncAwaitBestPractices.MVVM;
using Syncfusion.SfImageEditor.XForms;
using evrenix.librairie.Touch.Control;
using evrenix.mobility.Touch.ViewModels.DemandeIntervention.FormDemandeIntervention;

namespace evrenix.mobility.Touch.ViewForms.DemandeIntervention.FormDemandeIntervention
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FormDemandeInterventionInformations : ContentView
    {
        public FormDemandeInterventionInformations()
        {
            // Builds the controls declared in the matching XAML; named elements are null until
            // this runs.
            InitializeComponent();
        }

        /// <summary>
        /// Chaining to this() runs InitializeComponent before this body.
        /// </summary>
        public FormDemandeInterventionInformations(FormCreateDemandeInterventionViewModel vm) : this()
        {
        }
    }
}
