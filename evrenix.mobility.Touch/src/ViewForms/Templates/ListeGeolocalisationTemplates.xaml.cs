using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Templates {
    public partial class ListeGeolocalisationTemplates : ResourceDictionary {
        public ListeGeolocalisationTemplates() {
            // Loads the XAML-declared templates; without this call the dictionary stays empty.
            this.InitializeComponent();
            // The rows are built in code: a place of the user's own can be deleted, the intervention's origin only routed to.
            ((IDataTemplate)this["listGeopositionnement-template-default"]).LoadTemplate = new GeopositionnementItemTemplate { parentValues = new object[] { this } }.LoadDataTemplate;
            ((IDataTemplate)this["listGeopositionnement-template-origine-intervention"]).LoadTemplate = new GeolocalisationItemTemplate().LoadDataTemplate;
        }
    }
}
