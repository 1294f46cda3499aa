/*
 * Tracks edits in an article request form section that is used with either a purchase or a
 * store-withdrawal view model. Each constructor stores its view model in the matching field, and a
 * later binding context of either type replaces that field. Only the purchase view model is ever
 * marked as modified: both handlers compare the new value with its entity and set
 * HasModificationFormulaire when they differ.
 */
using evrenix.mobility.Touch.CustomControls;
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.ViewModels.Achat;
using dao;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Achat.FormDemandeArticle
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FormDemandeArticleAdresseLivraison : ContentView
    {
        // ViewModels (soit FormDemandeAchatViewModel, soit FormDemandeSortieMagasinViewModel)
        private FormDemandeAchatViewModel _formDemandeAchatVM;
        private FormDemandeSortieMagasinViewModel _formDemandeSortieMagasinVM;

        public FormDemandeArticleAdresseLivraison(FormDemandeAchatViewModel vm)
        {
            InitializeComponent();

            _formDemandeAchatVM = vm;
            _formDemandeSortieMagasinVM = null;
        }

        public FormDemandeArticleAdresseLivraison(FormDemandeSortieMagasinViewModel vm)
        {
            InitializeComponent();

            _formDemandeAchatVM = null;
            _formDemandeSortieMagasinVM = vm;
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // Only the field of the matching type is replaced; the other field keeps its previous
            // value.
            if (BindingContext != null && BindingContext is FormDemandeAchatViewModel)
            {
                _formDemandeAchatVM = (FormDemandeAchatViewModel)BindingContext;
            }
            else if (BindingContext != null && BindingContext is FormDemandeSortieMagasinViewModel)
            {
                _formDemandeSortieMagasinVM = (FormDemandeSortieMagasinViewModel)BindingContext;
            }
        }

        /// <summary>
        /// Runs on every text change; nothing is flagged while the entity is null or the text
        /// equals the stored reference.
        /// </summary>
        private void ReferenceFournisseur_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (_formDemandeAchatVM?.Entity != null && _formDemandeAchatVM.Entity.ReferenceFournisseur != e.NewTextValue)
            {
                _formDemandeAchatVM.HasModificationFormulaire = true;
            }
        }

        /// <summary>
        /// PropertyChanged fires for any TimePicker property, so only a real change of Time counts,
        /// compared with the time-of-day part of DateAchatVente.
        /// </summary>
        private void OnModificationTime(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (_formDemandeAchatVM != null && _formDemandeAchatVM.Entity != null)
            {
                TimeSpan newTime = ((TimePicker)sender).Time;
                if (!newTime.Equals(_formDemandeAchatVM.Entity.DateAchatVente.TimeOfDay))
                {
                    _formDemandeAchatVM.HasModificationFormulaire = true;
                }
            }
        }
    }

}
