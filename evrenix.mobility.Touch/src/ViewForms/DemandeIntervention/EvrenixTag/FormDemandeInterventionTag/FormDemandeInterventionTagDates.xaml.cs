/*
 * Code-behind for a XAML content view whose handlers set HasModificationFormulaire on the bound
 * FormDemandeInterventionTagViewModel when a time value changes or a switch is toggled.
 */
using evrenix.mobility.Touch.ViewModels.DemandeIntervention.EvrenixTag.FormDemandeInterventionTag;
using System.ComponentModel;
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
			InitializeComponent ();
		}
		/// <summary>
		/// A new start or end time, or the stop alert switched, marks the form as modified.
		/// </summary>
		private void MarquerModification()
		{
			// If the binding context is null or some other type, the change is ignored.
			if (BindingContext is FormDemandeInterventionTagViewModel vm)
				vm.HasModificationFormulaire = true;
		}

		private void HeureDebutDemande_TimeChanged(object sender, PropertyChangedEventArgs e)
		{
			// PropertyChanged fires for every property of the picker, so only Time changes count
			// as edits.
			if (e.PropertyName == TimePicker.TimeProperty.PropertyName)
				MarquerModification();
		}

		private void HeureFinDemande_TimeChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == TimePicker.TimeProperty.PropertyName)
				MarquerModification();
		}

		private void AlerteArret_ToggleChanged(object sender, ToggledEventArgs e)
		{
			// Both switching on and switching off mark the form.
			MarquerModification();
		}
	}
}
