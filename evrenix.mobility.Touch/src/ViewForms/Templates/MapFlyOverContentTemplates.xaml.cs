/*
 * Code-behind for a Xamarin.Forms resource dictionary whose XAML is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MapFlyOverContentTemplates : ResourceDictionary
    {
        public MapFlyOverContentTemplates()
        {
            // Loads the entries declared in the paired XAML into this dictionary; without it the
            // dictionary stays empty.
            InitializeComponent();
        }
    }
}
