/*
 * Code-behind for a resource dictionary whose XAML is compiled at build time and loaded when an
 * instance is constructed.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Resources
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StylesAccordion : ResourceDictionary
    {
        public StylesAccordion()
        {
            // Fills this dictionary with the resources declared in its XAML; without this call it
            // stays empty.
            InitializeComponent();
        }
    }
}
