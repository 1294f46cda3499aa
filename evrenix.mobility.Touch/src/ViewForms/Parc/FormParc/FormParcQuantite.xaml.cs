/*
 * Flags the shared form view model as modified whenever the quantity entry's text parses to a
 * decimal that differs from the entity's stored installed quantity.
 */
using System;
using evrenix.mobility.Touch.ViewModels.Parc.FormParc;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Parc.FormParc
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class FormParcQuantite : ContentView
	{
		private readonly FormParcViewModel _currentViewModel;
		public FormParcQuantite(FormParcViewModel formParcViewModel)
		{
			InitializeComponent();
			_currentViewModel = formParcViewModel;
		}

		private void QuantiteInstallee_TextChanged(object sender, TextChangedEventArgs e)
		{
			if (_currentViewModel != null && _currentViewModel.Entity != null)
			{
				// Unparsable text, such as an empty field, leaves the flag untouched.
				if (Decimal.TryParse(e.NewTextValue, out Decimal quantiteInstalle))
				{
					// The flag is only ever set here, never cleared, even if the original value is
					// typed back.
					if (quantiteInstalle != _currentViewModel.Entity.QuantiteInstallee)
						_currentViewModel.HasModificationFormulaire = true;
				}
			}
		}
	}
}
