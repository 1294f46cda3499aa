/*
 * Marks the passed-in view model's form as modified whenever its Criticite value stops matching
 * the entity's stored CriticiteId.
 */
using evrenix.mobility.Touch.ViewModels.Parc;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Parc.FormPieceDeRechange {

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FormPieceDeRechangeCriticite : ContentView {

        private readonly FichePieceDeRechangeViewModel _currentViewModel;

        public FormPieceDeRechangeCriticite(FichePieceDeRechangeViewModel fichePieceDeRechangeViewModel) {
            InitializeComponent();
            _currentViewModel = fichePieceDeRechangeViewModel;
        }

        /// <summary>
        /// Change handler that does nothing when the constructor received a null view model.
        /// </summary>
        private void OnModification(object sender, EventArgs e) {
            if (_currentViewModel == null) return;
            // Only ever sets the flag and never clears it, so choosing the stored value again
            // leaves the form still marked as modified.
            if (_currentViewModel.Entity.CriticiteId != _currentViewModel.Criticite)
                _currentViewModel.HasModificationFormulaire = true;
        }
    }
}
