/*
 * Holds one PersonnalisationViewModel per delivery-sale field and rebuilds them all when Load is
 * called with a list of PersonnalisationModel entries. Before Load, every property returns the
 * parameterless instance from its field initializer, so readers never get null. Load first runs
 * the base class Load. Then, for each property, it searches the list for the entry whose Property
 * string equals that property's own name and wraps it, with this object's ReadOnly flag, in a
 * fresh view model assigned through the setter. Each property is tied to its lookup key by nameof,
 * so the identifier and the stored key must stay identical.
 */
using System.Collections.Generic;
using System.Linq;

namespace evrenix.mobility.Touch.ViewModels.Common
{
    /// <summary>
    /// Personnalisation des champs de livraison vente: one entry per field the form reads.
    /// </summary>
    public class PersonnalisationLivraisonVente : PersonnalisationObject
    {
        /// <summary>
        /// The seventeen backing fields start as parameterless instances, so each getter returns an
        /// object even if Load never runs. Load later swaps each instance for a new one rather than
        /// changing it in place.
        /// </summary>
        private PersonnalisationViewModel _dateDerniereSynchro = new PersonnalisationViewModel();
        private PersonnalisationViewModel _dateLivraison = new PersonnalisationViewModel();
        private PersonnalisationViewModel _dateTransfert = new PersonnalisationViewModel();
        private PersonnalisationViewModel _devise = new PersonnalisationViewModel();
        private PersonnalisationViewModel _lIVVCREEE_Qui = new PersonnalisationViewModel();
        private PersonnalisationViewModel _lIVVSOLDM_Qui = new PersonnalisationViewModel();
        private PersonnalisationViewModel _lIVVVALIDEE_Qui = new PersonnalisationViewModel();
        private PersonnalisationViewModel _libelle = new PersonnalisationViewModel();
        private PersonnalisationViewModel _montant = new PersonnalisationViewModel();
        private PersonnalisationViewModel _montantDevise = new PersonnalisationViewModel();
        private PersonnalisationViewModel _note = new PersonnalisationViewModel();
        private PersonnalisationViewModel _refExterne = new PersonnalisationViewModel();
        private PersonnalisationViewModel _referenceBL = new PersonnalisationViewModel();
        private PersonnalisationViewModel _siteGestionnaire = new PersonnalisationViewModel();
        private PersonnalisationViewModel _sousStatut = new PersonnalisationViewModel();
        private PersonnalisationViewModel _statut = new PersonnalisationViewModel();
        private PersonnalisationViewModel _tauxDevise = new PersonnalisationViewModel();

        /// <summary>
        /// Constructeur
        /// </summary>
        public PersonnalisationLivraisonVente()
        {
        }

        /// <summary>
        /// Every property has the same shape: the getter returns the backing field, and the setter
        /// routes the value through the base class SetProperty. Load assigns through these setters
        /// rather than writing the fields directly.
        /// </summary>
        public PersonnalisationViewModel DateDerniereSynchro
        {
            get { return _dateDerniereSynchro; }
            set { SetProperty(ref _dateDerniereSynchro, value); }
        }

        public PersonnalisationViewModel DateLivraison
        {
            get { return _dateLivraison; }
            set { SetProperty(ref _dateLivraison, value); }
        }

        public PersonnalisationViewModel DateTransfert
        {
            get { return _dateTransfert; }
            set { SetProperty(ref _dateTransfert, value); }
        }

        public PersonnalisationViewModel Devise
        {
            get { return _devise; }
            set { SetProperty(ref _devise, value); }
        }

        /// <summary>
        /// LIVVCREEE_Qui, LIVVSOLDM_Qui and LIVVVALIDEE_Qui are searched for under these exact
        /// spellings, including case and underscores, because nameof yields the identifier
        /// unchanged.
        /// </summary>
        public PersonnalisationViewModel LIVVCREEE_Qui
        {
            get { return _lIVVCREEE_Qui; }
            set { SetProperty(ref _lIVVCREEE_Qui, value); }
        }

        public PersonnalisationViewModel LIVVSOLDM_Qui
        {
            get { return _lIVVSOLDM_Qui; }
            set { SetProperty(ref _lIVVSOLDM_Qui, value); }
        }

        public PersonnalisationViewModel LIVVVALIDEE_Qui
        {
            get { return _lIVVVALIDEE_Qui; }
            set { SetProperty(ref _lIVVVALIDEE_Qui, value); }
        }

        public PersonnalisationViewModel Libelle
        {
            get { return _libelle; }
            set { SetProperty(ref _libelle, value); }
        }

        public PersonnalisationViewModel Montant
        {
            get { return _montant; }
            set { SetProperty(ref _montant, value); }
        }

        public PersonnalisationViewModel MontantDevise
        {
            get { return _montantDevise; }
            set { SetProperty(ref _montantDevise, value); }
        }

        public PersonnalisationViewModel Note
        {
            get { return _note; }
            set { SetProperty(ref _note, value); }
        }

        public PersonnalisationViewModel RefExterne
        {
            get { return _refExterne; }
            set { SetProperty(ref _refExterne, value); }
        }

        public PersonnalisationViewModel ReferenceBL
        {
            get { return _referenceBL; }
            set { SetProperty(ref _referenceBL, value); }
        }

        public PersonnalisationViewModel SiteGestionnaire
        {
            get { return _siteGestionnaire; }
            set { SetProperty(ref _siteGestionnaire, value); }
        }

        public PersonnalisationViewModel SousStatut
        {
            get { return _sousStatut; }
            set { SetProperty(ref _sousStatut, value); }
        }

        public PersonnalisationViewModel Statut
        {
            get { return _statut; }
            set { SetProperty(ref _statut, value); }
        }

        public PersonnalisationViewModel TauxDevise
        {
            get { return _tauxDevise; }
            set { SetProperty(ref _tauxDevise, value); }
        }

        /// <summary>
        /// Initialise la personnalisation: each field takes the first stored entry of its name
        /// (defaults when there is none), read-only when the whole object is.
        /// </summary>
        public override void Load(List<PersonnalisationModel> persos)
        {
            // The base Load runs before any field is rebuilt. As a result, this.ReadOnly is read
            // only after it returns, and all seventeen fields below receive the same flag value.
            base.Load(persos);
            // One variable is reused for all seventeen lookups, and each search scans the whole
            // list. With 40 entries, that is up to 17 × 40 = 680 comparisons per Load.
            PersonnalisationModel pModel;

            // FirstOrDefault returns the first entry whose Property exactly equals
            // "DateDerniereSynchro" (case-sensitive), or null when none matches. For a list
            // [Montant, Note, Montant], the Montant lookup takes the entry at index 0 and never
            // reads the one at index 2, and this field gets null. A null element in persos makes
            // x.Property throw, and a null list makes FirstOrDefault throw ArgumentNullException.
            pModel = persos.FirstOrDefault(x => x.Property == nameof(DateDerniereSynchro));
            // The null from a failed lookup goes straight to the constructor, so how a missing
            // entry is handled is decided there, not here.
            DateDerniereSynchro = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(DateLivraison));
            DateLivraison = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(DateTransfert));
            DateTransfert = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(Devise));
            Devise = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(LIVVCREEE_Qui));
            LIVVCREEE_Qui = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(LIVVSOLDM_Qui));
            LIVVSOLDM_Qui = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(LIVVVALIDEE_Qui));
            LIVVVALIDEE_Qui = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(Libelle));
            Libelle = new PersonnalisationViewModel(pModel, this.ReadOnly);

            // Montant and MontantDevise are separate keys. The comparison is on the whole string,
            // so an entry named "Montant" never fills MontantDevise.
            pModel = persos.FirstOrDefault(x => x.Property == nameof(Montant));
            Montant = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(MontantDevise));
            MontantDevise = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(Note));
            Note = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(RefExterne));
            RefExterne = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(ReferenceBL));
            ReferenceBL = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(SiteGestionnaire));
            SiteGestionnaire = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(SousStatut));
            SousStatut = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(Statut));
            Statut = new PersonnalisationViewModel(pModel, this.ReadOnly);

            // This is the last lookup. Afterwards all seventeen properties hold new instances, and
            // any caller that kept a reference to an earlier instance still holds the old one.
            pModel = persos.FirstOrDefault(x => x.Property == nameof(TauxDevise));
            TauxDevise = new PersonnalisationViewModel(pModel, this.ReadOnly);
        }
    }
}
