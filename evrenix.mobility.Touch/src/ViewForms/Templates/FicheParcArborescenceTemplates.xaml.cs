/*
 * A resource dictionary whose entries come from its XAML, compiled ahead of time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Templates
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class FicheParcArborescenceTemplates : ResourceDictionary
	{
		public FicheParcArborescenceTemplates()
		{
			// Loads the XAML-defined entries into this dictionary when it is constructed.
			InitializeComponent();
		}
	}
}
