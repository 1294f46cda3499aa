using evrenix.mobility.Touch.ViewModels.DemandeIntervention.EvrenixTag.FormDemandeInterventionTag;
using dotMorten.Xamarin.Forms;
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
		/// <summary>
		/// Each edit of a field marks the form as modified, so leaving it asks before losing the input.
		/// </summary>
		private void MarquerModification()
		{
			if (BindingContext is FormDemandeInterventionTagViewModel vm)
				vm.HasModificationFormulaire = true;
		}

		private void Libelle_TextModified(object sender, AutoSuggestBoxTextChangedEventArgs e)
		{
			MarquerModification();
		}

		private void Libelle_SuggestionChosen(object sender, AutoSuggestBoxSuggestionChosenEventArgs e)
		{
			// The chosen suggestion's libellé becomes the text, and through its binding the request's Libelle.
			((AutoSuggestBox)sender).Text = (e.SelectedItem as dao.DomainObject)?.Libelle ?? e.SelectedItem?.ToString();
			MarquerModification();
		}

		private void CodeExterne_TextModified(object sender, TextChangedEventArgs e)
		{
			MarquerModification();
		}

		private void DescriptifDemande_TextChanged(object sender, TextChangedEventArgs e)
		{
			MarquerModification();
		}

		private void Reponse_TextChanged(object sender, TextChangedEventArgs e)
		{
			MarquerModification();
		}
	}
}
