/*
 * Backs a XAML resource dictionary whose markup is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Resources
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class StylesInputs : ResourceDictionary
	{
		public StylesInputs()
		{
			// Fills this dictionary with the resources declared in its XAML.
			InitializeComponent();
		}
	}
}
