/*
 * Marks the supplied parc view model as modified whenever the text of either note field no longer
 * matches, ignoring case, the value stored on its entity.
 */
using evrenix.mobility.Touch.ViewModels.Parc.FormParc;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Parc.FormParc
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FormParcNote : ContentView
    {
        /// <summary>
        /// May be null, in which case both handlers do nothing.
        /// </summary>
        private FormParcViewModel _currentViewModel;

        public FormParcNote(FormParcViewModel formParcViewModel)
        {
            InitializeComponent();
            _currentViewModel = formParcViewModel;
        }

        #region TextChanged
        private void Note_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (_currentViewModel != null && _currentViewModel.Entity != null)
            {
                // Lowercasing both sides makes case-only edits such as "Abc" to "abc" count as
                // unchanged, and two null values also compare equal; the flag is only ever raised
                // here, never cleared.
                if (_currentViewModel.Entity?.Note?.ToLower() != e.NewTextValue?.ToLower())
                {
                    this._currentViewModel.HasModificationFormulaire = true;
                }
            }
        }

        private void NoteModele_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (_currentViewModel != null && _currentViewModel.Entity != null)
            {
                // Same rule as above, applied to the model note field.
                if (_currentViewModel.Entity?.NoteModele?.ToLower() != e.NewTextValue?.ToLower())
                {
                    this._currentViewModel.HasModificationFormulaire = true;
                }
            }
        }
        #endregion
    }
}
