/*
 * A Xamarin.Forms view for an article's label and designation. It marks the owning form view model
 * as modified when typed text differs, ignoring case, from the stored entity value. The
 * constructor decides which of two view models is held, and a purchase-request view model set as
 * binding context replaces the held one.
 */
using evrenix.mobility.Touch.ViewModels.Achat;
using dao;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Achat.FormDemandeArticle
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FormDemandeArticleLibelleMagasin : ContentView
    {
        /// <summary>
        /// Only one of these two fields is non-null after construction, and each handler reaches
        /// them through null-conditional access so the unset one is skipped.
        /// </summary>
        private FormDemandeAchatViewModel _formDemandeAchatVM = null;
        private FormDemandeSortieMagasinViewModel _formDemandeSortieMagasinVM = null;

        public FormDemandeArticleLibelleMagasin(FormDemandeAchatViewModel vm)
        {
            InitializeComponent();
            _formDemandeAchatVM = vm;
            _formDemandeSortieMagasinVM = null;
        }

        public FormDemandeArticleLibelleMagasin(FormDemandeSortieMagasinViewModel vm)
        {
            InitializeComponent();
            _formDemandeAchatVM = null;
            _formDemandeSortieMagasinVM = vm;
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if (BindingContext != null)
            {
                // Only a purchase-request context is adopted. The store-exit field is left as it
                // was, so both fields may then be set.
                if (BindingContext is FormDemandeAchatViewModel)
                {
                    _formDemandeAchatVM = (FormDemandeAchatViewModel)BindingContext;
                }
            }
        }

        private void OnLibelleChanged(object sender, TextChangedEventArgs e)
        {
            // Case is ignored under the current culture, so typing "abc" over a stored "ABC"
            // leaves the flag untouched. The flag is only ever set here, never cleared.
            if (_formDemandeAchatVM?.Entity != null && !string.Equals(_formDemandeAchatVM.Entity.Libelle, e.NewTextValue, StringComparison.CurrentCultureIgnoreCase))
            {
                _formDemandeAchatVM.HasModificationFormulaire = true;
            }
            if (_formDemandeSortieMagasinVM?.Entity != null && !string.Equals(_formDemandeSortieMagasinVM.Entity.Libelle, e.NewTextValue, StringComparison.CurrentCultureIgnoreCase))
            {
                _formDemandeSortieMagasinVM.HasModificationFormulaire = true;
            }
        }

        /// <summary>
        /// Designation changes are tracked only for the purchase-request view model.
        /// </summary>
        private void Designation_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (_formDemandeAchatVM?.Entity != null && !string.Equals(_formDemandeAchatVM.Entity.Designation, e.NewTextValue, StringComparison.CurrentCultureIgnoreCase))
            {
                _formDemandeAchatVM.HasModificationFormulaire = true;
            }
        }
    }
}
