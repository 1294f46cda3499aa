using System.Resources;
using evrenix.mobility.Engine;
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.DemandeIntervention.EvrenixTag.FormDemandeInterventionTag
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class FormDemandeInterventionTagDates : ContentView
	{
		public FormDemandeInterventionTagDates ()
		{
			// Builds the XAML tree; bindings resolve against the inherited BindingContext, and the
			// frame hides only when all three Personnalisation Visible flags are false.
			InitializeComponent ();
		}
	}
}
