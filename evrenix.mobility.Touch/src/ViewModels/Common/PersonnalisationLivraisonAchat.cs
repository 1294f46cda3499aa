/*
 * Holds one PersonnalisationViewModel per field of a livraison achat and refills them from a list
 * of stored PersonnalisationModel entries. Load calls the base Load first, then looks up each
 * field by its property name. It wraps the first matching entry, or null when there is none, in a
 * new view model that carries the object's ReadOnly flag. The property names act as the keys
 * shared with the stored data.
 */
using System.Collections.Generic;
using System.Linq;

namespace evrenix.mobility.Touch.ViewModels.Common
{
    /// <summary>
    /// Personnalisation des champs de livraison achat: one entry per field the form reads.
    /// </summary>
    public class PersonnalisationLivraisonAchat : PersonnalisationObject
    {
        /// <summary>
        /// Each field starts as a parameterless instance, so the getters return a view model before
        /// Load has run. Load replaces every one of them with a freshly built instance.
        /// </summary>
        private PersonnalisationViewModel _dateDerniereSynchro = new PersonnalisationViewModel();
        private PersonnalisationViewModel _dateLivraison = new PersonnalisationViewModel();
        private PersonnalisationViewModel _dateTransfert = new PersonnalisationViewModel();
        private PersonnalisationViewModel _devise = new PersonnalisationViewModel();
        private PersonnalisationViewModel _fournisseur = new PersonnalisationViewModel();
        private PersonnalisationViewModel _lIVACREEE_Qui = new PersonnalisationViewModel();
        private PersonnalisationViewModel _lIVASOLDF_Qui = new PersonnalisationViewModel();
        private PersonnalisationViewModel _lIVASOLDM_Qui = new PersonnalisationViewModel();
        private PersonnalisationViewModel _lIVAVALIDEE_Qui = new PersonnalisationViewModel();
        private PersonnalisationViewModel _libelle = new PersonnalisationViewModel();
        private PersonnalisationViewModel _montant = new PersonnalisationViewModel();
        private PersonnalisationViewModel _montantDevise = new PersonnalisationViewModel();
        private PersonnalisationViewModel _note = new PersonnalisationViewModel();
        private PersonnalisationViewModel _receptionneur = new PersonnalisationViewModel();
        private PersonnalisationViewModel _refExterne = new PersonnalisationViewModel();
        private PersonnalisationViewModel _referenceBL = new PersonnalisationViewModel();
        private PersonnalisationViewModel _siteGestionnaire = new PersonnalisationViewModel();
        private PersonnalisationViewModel _sousStatut = new PersonnalisationViewModel();
        private PersonnalisationViewModel _statut = new PersonnalisationViewModel();
        private PersonnalisationViewModel _tauxDevise = new PersonnalisationViewModel();

        /// <summary>
        /// Constructeur
        /// </summary>
        public PersonnalisationLivraisonAchat()
        {
        }

        public PersonnalisationViewModel DateDerniereSynchro
        {
            get { return _dateDerniereSynchro; }
            // Like every property here, the setter delegates to the base SetProperty. Load assigns
            // through it, once per field.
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

        public PersonnalisationViewModel Fournisseur
        {
            get { return _fournisseur; }
            set { SetProperty(ref _fournisseur, value); }
        }

        /// <summary>
        /// These four names keep their exact spelling, capitals and underscore, because nameof
        /// copies them verbatim into the key Load compares against.
        /// </summary>
        public PersonnalisationViewModel LIVACREEE_Qui
        {
            get { return _lIVACREEE_Qui; }
            set { SetProperty(ref _lIVACREEE_Qui, value); }
        }

        public PersonnalisationViewModel LIVASOLDF_Qui
        {
            get { return _lIVASOLDF_Qui; }
            set { SetProperty(ref _lIVASOLDF_Qui, value); }
        }

        public PersonnalisationViewModel LIVASOLDM_Qui
        {
            get { return _lIVASOLDM_Qui; }
            set { SetProperty(ref _lIVASOLDM_Qui, value); }
        }

        public PersonnalisationViewModel LIVAVALIDEE_Qui
        {
            get { return _lIVAVALIDEE_Qui; }
            set { SetProperty(ref _lIVAVALIDEE_Qui, value); }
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

        public PersonnalisationViewModel Receptionneur
        {
            get { return _receptionneur; }
            set { SetProperty(ref _receptionneur, value); }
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
            // This is the last property. A field added here also needs its own lookup in Load, or
            // it keeps its parameterless instance after Load.
            set { SetProperty(ref _tauxDevise, value); }
        }

        /// <summary>
        /// Initialise la personnalisation: each field takes the first stored entry of its name
        /// (defaults when there is none), read-only when the whole object is.
        /// </summary>
        public override void Load(List<PersonnalisationModel> persos)
        {
            // ReadOnly is read only after the base Load has returned, so every field gets the flag
            // as that call leaves it. Reordering would let the lookups read it first.
            base.Load(persos);
            // The variable is overwritten by each lookup, so each assignment must follow its own
            // lookup directly.
            PersonnalisationModel pModel;

            // The first entry with an equal Property wins, so a duplicate later in the list is
            // ignored. When nothing matches, the constructor receives null. The comparison is
            // ordinal and case-sensitive. A null persos throws ArgumentNullException from
            // FirstOrDefault if nothing earlier has thrown.
            pModel = persos.FirstOrDefault(x => x.Property == nameof(DateDerniereSynchro));
            // Every field receives the same object-wide ReadOnly value.
            DateDerniereSynchro = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(DateLivraison));
            DateLivraison = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(DateTransfert));
            DateTransfert = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(Devise));
            Devise = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(Fournisseur));
            Fournisseur = new PersonnalisationViewModel(pModel, this.ReadOnly);

            // nameof(LIVACREEE_Qui) yields LIVACREEE_Qui, so only a stored Property with exactly
            // those capitals and underscore matches. An entry differing only in case stays unused.
            pModel = persos.FirstOrDefault(x => x.Property == nameof(LIVACREEE_Qui));
            LIVACREEE_Qui = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(LIVASOLDF_Qui));
            LIVASOLDF_Qui = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(LIVASOLDM_Qui));
            LIVASOLDM_Qui = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(LIVAVALIDEE_Qui));
            LIVAVALIDEE_Qui = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(Libelle));
            Libelle = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(Montant));
            Montant = new PersonnalisationViewModel(pModel, this.ReadOnly);

            // MontantDevise is its own key: an entry stored as Montant is taken by the previous
            // lookup and never by this one.
            pModel = persos.FirstOrDefault(x => x.Property == nameof(MontantDevise));
            MontantDevise = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(Note));
            Note = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(Receptionneur));
            Receptionneur = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(RefExterne));
            RefExterne = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(ReferenceBL));
            ReferenceBL = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(SiteGestionnaire));
            SiteGestionnaire = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(SousStatut));
            SousStatut = new PersonnalisationViewModel(pModel, this.ReadOnly);

            // Statut and SousStatut are compared whole, so neither lookup picks up the other's
            // entry.
            pModel = persos.FirstOrDefault(x => x.Property == nameof(Statut));
            Statut = new PersonnalisationViewModel(pModel, this.ReadOnly);

            // This is the last of 20 separate scans over the list: with 30 entries that is at most
            // 20 × 30 = 600 comparisons. Entries whose Property matches none of these names are
            // simply never read.
            pModel = persos.FirstOrDefault(x => x.Property == nameof(TauxDevise));
            TauxDevise = new PersonnalisationViewModel(pModel, this.ReadOnly);
        }
    }
}
