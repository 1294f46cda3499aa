/*
 * Runs the quantity, unit and note part of an article request form, working with either a
 * purchase-request view model or a store-exit request view model. The constructor that is called
 * decides which view model the handlers act on, and a later binding context of the purchase type
 * replaces the purchase one. Each handler compares the edited value with the stored entity and, if
 * they differ, sets HasModificationFormulaire to true; nothing here sets it back to false.
 */
using System;
using Xamarin.Essentials;
using evrenix.mobility.Touch.CustomControls;
using evrenix.mobility.Touch.ViewModels.Achat;
using dao;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Vm = evrenix.mobility.Touch.ViewModels;

namespace evrenix.mobility.Touch.ViewForms.Achat.FormDemandeArticle
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FormDemandeArticleQuantiteUniteNote : ContentView
    {
        /// <summary>
        /// Each constructor sets one of these and nulls the other. OnBindingContextChanged can set
        /// the purchase one later without clearing the store-exit one.
        /// </summary>
        FormDemandeAchatViewModel _formDemandeAchatVM = null;
        FormDemandeSortieMagasinViewModel _formDemandeSortieMagasinVM = null;

        public FormDemandeArticleQuantiteUniteNote(FormDemandeAchatViewModel vm)
        {
            InitializeComponent();
            _formDemandeAchatVM = vm;
            _formDemandeSortieMagasinVM = null;
        }

        public FormDemandeArticleQuantiteUniteNote(FormDemandeSortieMagasinViewModel vm)
        {
            InitializeComponent();
            _formDemandeAchatVM = null;
            _formDemandeSortieMagasinVM = vm;
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            if (this.BindingContext != null)
            {
                // Any other binding context type, including the store-exit view model, leaves both
                // fields unchanged.
                if (BindingContext is FormDemandeAchatViewModel) { _formDemandeAchatVM = (FormDemandeAchatViewModel)BindingContext; }
            }
        }

        /// <summary>
        /// Unit picker change: it flags only for a purchase request, and only when an item is
        /// selected (index above -1) whose Id differs from the entity's saved unit.
        /// </summary>
        void OnModification(object sender, EventArgs e)
        {
            if ((_formDemandeAchatVM != null) && (_formDemandeAchatVM.Entity != null))
            {
                if ((_formDemandeAchatVM.UniteAchatVenteIndex > -1) && (_formDemandeAchatVM.UniteAchatVenteDataSource[_formDemandeAchatVM.UniteAchatVenteIndex].Id != _formDemandeAchatVM.Entity.UniteAchatVenteId))
                { _formDemandeAchatVM.HasModificationFormulaire = true; };
            }

        }

        void Note_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The purchase view model is checked first. The comparison ignores case, so changing
            // "abc" to "ABC" does not flag.
            if ((_formDemandeAchatVM?.Entity != null) && (!string.Equals(_formDemandeAchatVM.Entity.Note, e.NewTextValue, StringComparison.CurrentCultureIgnoreCase))) { _formDemandeAchatVM.HasModificationFormulaire = true; }
            else if ((_formDemandeSortieMagasinVM?.Entity != null) && (!string.Equals(_formDemandeSortieMagasinVM.Entity.Note, e.NewTextValue, StringComparison.CurrentCultureIgnoreCase))) { _formDemandeSortieMagasinVM.HasModificationFormulaire = true; }
        }

        void Quantite_Changed(object sender, TextChangedEventArgs e)
        {
            if ((_formDemandeAchatVM != null) && (_formDemandeAchatVM.Entity != null)) 
            { 
                // Text that does not parse, such as an empty entry, never flags. Parsing uses the
                // current culture.
                if (decimal.TryParse(e.NewTextValue, out decimal resultat)) 
                { 
                    if (resultat != _formDemandeAchatVM.Entity.QuantiteAchatVente) { _formDemandeAchatVM.HasModificationFormulaire = true; }
                } 
            }
            else if ((_formDemandeSortieMagasinVM != null) && (_formDemandeSortieMagasinVM.Entity != null)) 
            { 
                if (decimal.TryParse(e.NewTextValue, out decimal resultat)) 
                { 
                    if (resultat != _formDemandeSortieMagasinVM.Entity.QuantiteAchatVente) { _formDemandeSortieMagasinVM.HasModificationFormulaire = true; }
                } 
            }
        }

        /// <summary>
        /// The served quantity applies to store-exit requests only.
        /// </summary>
        void QuantiteServie_Changed(object sender, TextChangedEventArgs e)
        {
            if ((_formDemandeSortieMagasinVM != null) && (_formDemandeSortieMagasinVM.Entity != null))
            {
                if (decimal.TryParse(e.NewTextValue, out decimal resultat))
                {
                    if (resultat != _formDemandeSortieMagasinVM.Entity.QuantiteServieTotale) { _formDemandeSortieMagasinVM.HasModificationFormulaire = true; }
                }
            }
        }
    }
}
