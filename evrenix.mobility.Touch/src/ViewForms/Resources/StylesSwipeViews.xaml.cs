/*
 * Code-behind for a ResourceDictionary whose XAML is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Resources
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StylesSwipeViews : ResourceDictionary
    {
        public StylesSwipeViews()
        {
			// Loads the resources declared in the paired XAML into this dictionary.
			InitializeComponent();
		}
    }
}
