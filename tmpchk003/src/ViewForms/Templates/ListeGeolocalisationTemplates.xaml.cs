using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Templates {
    public partial class ListeGeolocalisationTemplates : ResourceDictionary {
        public ListeGeolocalisationTemplates() {
            // Loads the XAML-declared templates; without this call the dictionary stays empty.
            this.InitializeComponent();
        }
    }
}
