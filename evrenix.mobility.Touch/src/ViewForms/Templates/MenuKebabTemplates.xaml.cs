/*
 * Code-behind for a XAML resource dictionary compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MenuKebabTemplates : ResourceDictionary
    {
        public MenuKebabTemplates()
        {
            // Loads the entries declared in the XAML; without it the dictionary stays empty.
            InitializeComponent();
        }
    }
}
