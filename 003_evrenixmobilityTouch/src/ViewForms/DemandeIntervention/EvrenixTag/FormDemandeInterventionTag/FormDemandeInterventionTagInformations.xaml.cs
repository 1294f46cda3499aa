using evrenix.mobility.Touch.ViewModels.DemandeIntervention.EvrenixTag;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.DemandeIntervention.EvrenixTag.FormDemandeInterventionTag
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class FormDemandeInterventionTagInformations : ContentView
	{
		/// <summary>
		/// Sets no BindingContext, so Personnalisation, CreationMode and field bindings resolve
		/// against the context inherited from the parent.
		/// </summary>
		public FormDemandeInterventionTagInformations ()
		{
			// Builds the compiled XAML tree.
			this.InitializeComponent ();
		}
	}
}
