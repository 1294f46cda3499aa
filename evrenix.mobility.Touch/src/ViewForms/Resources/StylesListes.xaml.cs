/*
 * Code-behind for a resource dictionary whose entries are declared in compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Resources
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StylesListes : ResourceDictionary
    {
        public StylesListes()
        {
            // Loads the XAML-declared resources; without this call the dictionary stays empty.
            InitializeComponent();
        }
    }
}
