/*
 * A content view whose supplier-reference text box marks the purchase-request view model as
 * modified when the typed text differs from its stored reference. It is built with either a
 * purchase-request or a store-exit view model, and a later binding context of either type replaces
 * the matching field without clearing the other.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using evrenix.mobility.Touch.ViewModels.Achat;

namespace evrenix.mobility.Touch.ViewForms.Achat.FormDemandeArticle
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FormDemandeArticleFournisseur : ContentView
    {

        private FormDemandeAchatViewModel _formDemandeAchatVM;
        private FormDemandeSortieMagasinViewModel _formDemandeSortieMagasinVM;
        public FormDemandeArticleFournisseur(FormDemandeAchatViewModel vm)
        {
            InitializeComponent();

            _formDemandeAchatVM = vm;
            _formDemandeSortieMagasinVM = null;

        }

        public FormDemandeArticleFournisseur(FormDemandeSortieMagasinViewModel vm)
        {
            InitializeComponent();

            _formDemandeAchatVM = null;
            _formDemandeSortieMagasinVM = vm;

        }
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // A null binding context, or one of any other type, leaves both fields as they were.
            if (BindingContext != null && BindingContext is FormDemandeAchatViewModel)
            {
                _formDemandeAchatVM = (FormDemandeAchatViewModel)BindingContext;
            }
            else if (BindingContext != null && BindingContext is FormDemandeSortieMagasinViewModel)
            {
                _formDemandeSortieMagasinVM = (FormDemandeSortieMagasinViewModel)BindingContext;
            }
        }

        private void ReferenceFournisseur_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Case is ignored under the current culture, so typing "ABC" over "abc" sets no flag,
            // and store-exit edits are never flagged here.
            if (_formDemandeAchatVM != null && _formDemandeAchatVM.Entity != null
                && !string.Equals(_formDemandeAchatVM.Entity.ReferenceFournisseur, e.NewTextValue, StringComparison.CurrentCultureIgnoreCase))
            {
                _formDemandeAchatVM.HasModificationFormulaire = true;
            }
        }
    }
}
