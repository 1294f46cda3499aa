/*
 * Flags the shared form view model as modified whenever a change event leaves the chosen criticité
 * different from the value stored on the entity.
 */
using evrenix.mobility.Touch.CustomControls;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using evrenix.mobility.Touch.ViewModels.Parc.FormParc;

namespace evrenix.mobility.Touch.ViewForms.Parc.FormParc
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FormParcCriticite : ContentView
    {
        private readonly FormParcViewModel _currentViewModel;

        public FormParcCriticite(FormParcViewModel formParcViewModel)
        {
            InitializeComponent();
            _currentViewModel = formParcViewModel;
        }

        private void OnModification(object sender, EventArgs e)
        {
            // A view built with a null view model ignores changes.
            if(_currentViewModel == null) return;
            // The flag is only ever set here, never cleared, so reverting the value still counts
            // as a modification.
            if(_currentViewModel.Entity.CriticiteId != _currentViewModel.Criticite)
                _currentViewModel.HasModificationFormulaire = true;
        }   
    }
}
