using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Templates
{
    public partial class ListeGeolocalisationTemplates : ResourceDictionary
    {
        /// <summary>
        /// Loads the XAML-defined templates into this dictionary so they can be looked up by key.
        /// </summary>
        public ListeGeolocalisationTemplates()
        {
            // Must run first; the dictionary stays empty until the compiled XAML populates it.
            InitializeComponent();
        }
    }
}
