/*
 * A Xamarin.Forms view that marks the parc view model's form as modified when either note field's
 * new text differs, ignoring case, from the stored entity value; the flag is only ever set to true
 * here.
 */
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.ViewModels.Parc;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Parc.FormPieceDeRechange
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FormPieceDeRechangeNote : ContentView
    {
        /// <summary>
        /// Stays null when the parameterless constructor is used, in which case both handlers do
        /// nothing.
        /// </summary>
        private FichePieceDeRechangeViewModel _currentViewModel;
        
        public FormPieceDeRechangeNote()
        {
            InitializeComponent();
        }

        public FormPieceDeRechangeNote(FichePieceDeRechangeViewModel formParcViewModel)
        {
            InitializeComponent();
            _currentViewModel = formParcViewModel;
        }

        private void Note_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (_currentViewModel != null && _currentViewModel.Entity != null)
            {
                // Comparison ignores case, so "ABC" to "abc" is no change, but a null note against
                // new text "" counts as a change.
                if (_currentViewModel.Entity?.Note?.ToLower() != e.NewTextValue?.ToLower())
                {
                    _currentViewModel.HasModificationFormulaire = true;
                }
            }
        }

        private void NoteModele_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (_currentViewModel != null && _currentViewModel.Entity != null)
            {
                // Same case-insensitive rule, applied to the model note.
                if (_currentViewModel.Entity?.NoteModele?.ToLower() != e.NewTextValue?.ToLower())
                {
                    _currentViewModel.HasModificationFormulaire = true;
                }
            }
        }
    }
}
