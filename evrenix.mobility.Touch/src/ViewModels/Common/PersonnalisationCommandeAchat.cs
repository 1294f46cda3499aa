/*
 * Holds one PersonnalisationViewModel per commande achat field, including the six CMDA..._Qui
 * entries. Load rebuilds each one from the first stored entry whose Property equals the property
 * name and applies the object's ReadOnly flag. Fields, properties and lookups all follow one
 * ordinal alphabetical order, and a new field needs all three: a backing field, a property and a
 * lookup in Load.
 */
using System.Collections.Generic;
using System.Linq;

namespace evrenix.mobility.Touch.ViewModels.Common
{
    /// <summary>
    /// Personnalisation des champs de commande achat: one entry per field the form reads.
    /// </summary>
    public class PersonnalisationCommandeAchat : PersonnalisationObject
    {
        /// <summary>
        /// Every backing field starts as a default instance, so all 32 properties can be read
        /// before Load without a null check.
        /// </summary>
        private PersonnalisationViewModel _acheteur = new PersonnalisationViewModel();
        private PersonnalisationViewModel _adresseFacturation = new PersonnalisationViewModel();
        /// <summary>
        /// These six names serve as stored keys exactly as spelled, capitals and underscore
        /// included, because Load looks up "CMDAAR_Qui" through nameof and not through a typed
        /// string.
        /// </summary>
        private PersonnalisationViewModel _cMDAAR_Qui = new PersonnalisationViewModel();
        private PersonnalisationViewModel _cMDACREEE_Qui = new PersonnalisationViewModel();
        private PersonnalisationViewModel _cMDAENCOUR_Qui = new PersonnalisationViewModel();
        private PersonnalisationViewModel _cMDASIGNEE_Qui = new PersonnalisationViewModel();
        private PersonnalisationViewModel _cMDASM_Qui = new PersonnalisationViewModel();
        private PersonnalisationViewModel _cMDASR_Qui = new PersonnalisationViewModel();
        private PersonnalisationViewModel _commentaireDebut = new PersonnalisationViewModel();
        private PersonnalisationViewModel _commentaireFin = new PersonnalisationViewModel();
        private PersonnalisationViewModel _conditionPaiement = new PersonnalisationViewModel();
        /// <summary>
        /// Only the property name matters for matching; the lower-case first letter of the field
        /// names plays no part in the lookup.
        /// </summary>
        private PersonnalisationViewModel _dateDerniereImpression = new PersonnalisationViewModel();
        private PersonnalisationViewModel _dateDerniereSynchro = new PersonnalisationViewModel();
        private PersonnalisationViewModel _dateLivraisonPrevue = new PersonnalisationViewModel();
        private PersonnalisationViewModel _dateLivraisonSouhaite = new PersonnalisationViewModel();
        private PersonnalisationViewModel _dateTransfert = new PersonnalisationViewModel();
        private PersonnalisationViewModel _devise = new PersonnalisationViewModel();
        private PersonnalisationViewModel _fournisseur = new PersonnalisationViewModel();
        private PersonnalisationViewModel _incoterm = new PersonnalisationViewModel();
        private PersonnalisationViewModel _interlocuteur = new PersonnalisationViewModel();
        private PersonnalisationViewModel _libelle = new PersonnalisationViewModel();
        private PersonnalisationViewModel _modeReglement = new PersonnalisationViewModel();
        private PersonnalisationViewModel _modeTransport = new PersonnalisationViewModel();
        private PersonnalisationViewModel _montant = new PersonnalisationViewModel();
        private PersonnalisationViewModel _montantDevise = new PersonnalisationViewModel();
        private PersonnalisationViewModel _note = new PersonnalisationViewModel();
        private PersonnalisationViewModel _refExterne = new PersonnalisationViewModel();
        private PersonnalisationViewModel _signataire = new PersonnalisationViewModel();
        private PersonnalisationViewModel _siteGestionnaire = new PersonnalisationViewModel();
        private PersonnalisationViewModel _sousStatut = new PersonnalisationViewModel();
        private PersonnalisationViewModel _statut = new PersonnalisationViewModel();
        private PersonnalisationViewModel _tauxDevise = new PersonnalisationViewModel();

        /// <summary>
        /// Constructeur
        /// </summary>
        public PersonnalisationCommandeAchat()
        {
        }

        /// <summary>
        /// Each setter passes its backing field to SetProperty from PersonnalisationObject, and
        /// Load always assigns through these setters, never to the fields directly.
        /// </summary>
        public PersonnalisationViewModel Acheteur
        {
            get { return _acheteur; }
            set { SetProperty(ref _acheteur, value); }
        }

        public PersonnalisationViewModel AdresseFacturation
        {
            get { return _adresseFacturation; }
            set { SetProperty(ref _adresseFacturation, value); }
        }

        /// <summary>
        /// Renaming this property changes the key that Load searches for, so entries stored under
        /// the old name would stop matching.
        /// </summary>
        public PersonnalisationViewModel CMDAAR_Qui
        {
            get { return _cMDAAR_Qui; }
            set { SetProperty(ref _cMDAAR_Qui, value); }
        }

        public PersonnalisationViewModel CMDACREEE_Qui
        {
            get { return _cMDACREEE_Qui; }
            set { SetProperty(ref _cMDACREEE_Qui, value); }
        }

        public PersonnalisationViewModel CMDAENCOUR_Qui
        {
            get { return _cMDAENCOUR_Qui; }
            set { SetProperty(ref _cMDAENCOUR_Qui, value); }
        }

        /// <summary>
        /// CMDASIGNEE_Qui has no counterpart in PersonnalisationCommandeVente, which has five
        /// CMDV..._Qui properties against six here.
        /// </summary>
        public PersonnalisationViewModel CMDASIGNEE_Qui
        {
            get { return _cMDASIGNEE_Qui; }
            set { SetProperty(ref _cMDASIGNEE_Qui, value); }
        }

        public PersonnalisationViewModel CMDASM_Qui
        {
            get { return _cMDASM_Qui; }
            set { SetProperty(ref _cMDASM_Qui, value); }
        }

        public PersonnalisationViewModel CMDASR_Qui
        {
            get { return _cMDASR_Qui; }
            set { SetProperty(ref _cMDASR_Qui, value); }
        }

        public PersonnalisationViewModel CommentaireDebut
        {
            get { return _commentaireDebut; }
            set { SetProperty(ref _commentaireDebut, value); }
        }

        public PersonnalisationViewModel CommentaireFin
        {
            get { return _commentaireFin; }
            set { SetProperty(ref _commentaireFin, value); }
        }

        /// <summary>
        /// The name is singular here, while the vente form uses ConditionsPaiement, so an entry
        /// named for one is never picked up by the other's lookup.
        /// </summary>
        public PersonnalisationViewModel ConditionPaiement
        {
            get { return _conditionPaiement; }
            set { SetProperty(ref _conditionPaiement, value); }
        }

        public PersonnalisationViewModel DateDerniereImpression
        {
            get { return _dateDerniereImpression; }
            set { SetProperty(ref _dateDerniereImpression, value); }
        }

        /// <summary>
        /// DateDerniereSynchro appears in all three personnalisation classes shown, and each looks
        /// it up in the list passed to its own Load.
        /// </summary>
        public PersonnalisationViewModel DateDerniereSynchro
        {
            get { return _dateDerniereSynchro; }
            set { SetProperty(ref _dateDerniereSynchro, value); }
        }

        public PersonnalisationViewModel DateLivraisonPrevue
        {
            get { return _dateLivraisonPrevue; }
            set { SetProperty(ref _dateLivraisonPrevue, value); }
        }

        public PersonnalisationViewModel DateLivraisonSouhaite
        {
            get { return _dateLivraisonSouhaite; }
            set { SetProperty(ref _dateLivraisonSouhaite, value); }
        }

        public PersonnalisationViewModel DateTransfert
        {
            get { return _dateTransfert; }
            set { SetProperty(ref _dateTransfert, value); }
        }

        /// <summary>
        /// Devise, MontantDevise and TauxDevise are three separate settings; each is looked up
        /// under its own exact name, and none is derived from another.
        /// </summary>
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

        public PersonnalisationViewModel Incoterm
        {
            get { return _incoterm; }
            set { SetProperty(ref _incoterm, value); }
        }

        /// <summary>
        /// The vente form splits this into InterlocuteurAchat and InterlocuteurTechnique, while
        /// only the single name Interlocuteur is read here.
        /// </summary>
        public PersonnalisationViewModel Interlocuteur
        {
            get { return _interlocuteur; }
            set { SetProperty(ref _interlocuteur, value); }
        }

        public PersonnalisationViewModel Libelle
        {
            get { return _libelle; }
            set { SetProperty(ref _libelle, value); }
        }

        public PersonnalisationViewModel ModeReglement
        {
            get { return _modeReglement; }
            set { SetProperty(ref _modeReglement, value); }
        }

        public PersonnalisationViewModel ModeTransport
        {
            get { return _modeTransport; }
            set { SetProperty(ref _modeTransport, value); }
        }

        /// <summary>
        /// Montant and MontantDevise are matched independently, so a stored entry for one leaves
        /// the other at whatever its own lookup finds.
        /// </summary>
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

        /// <summary>
        /// Signataire, like Acheteur and Fournisseur, exists only on this achat form among the
        /// classes shown.
        /// </summary>
        public PersonnalisationViewModel Signataire
        {
            get { return _signataire; }
            set { SetProperty(ref _signataire, value); }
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

        /// <summary>
        /// Last property; the final lookup in Load must keep this same name, or TauxDevise would be
        /// built from no entry.
        /// </summary>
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
            // Runs first, and ReadOnly is read only after it returns, so every field below is
            // built with the ReadOnly value current at that point.
            base.Load(persos);
            // Reused for each lookup. It is null when no entry matches, and the
            // PersonnalisationViewModel constructor then receives null as it is.
            PersonnalisationModel pModel;

            // Ordinal, case-sensitive equality against the property name; with duplicate entries
            // the first in list order is used, and a null persos makes FirstOrDefault throw.
            pModel = persos.FirstOrDefault(x => x.Property == nameof(Acheteur));
            Acheteur = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(AdresseFacturation));
            AdresseFacturation = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(CMDAAR_Qui));
            // Each lookup scans persos from the start, so 32 lookups over 100 entries make up to
            // 3,200 comparisons.
            CMDAAR_Qui = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(CMDACREEE_Qui));
            CMDACREEE_Qui = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(CMDAENCOUR_Qui));
            CMDAENCOUR_Qui = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(CMDASIGNEE_Qui));
            CMDASIGNEE_Qui = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(CMDASM_Qui));
            CMDASM_Qui = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(CMDASR_Qui));
            // The six CMDA..._Qui lookups are independent, so an entry for one does not fill the
            // others.
            CMDASR_Qui = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(CommentaireDebut));
            CommentaireDebut = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(CommentaireFin));
            CommentaireFin = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(ConditionPaiement));
            ConditionPaiement = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(DateDerniereImpression));
            DateDerniereImpression = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(DateDerniereSynchro));
            // Every field follows the same pattern: find the entry, then assign through the
            // setter. The previous instance is replaced even when the new one is built from a null
            // entry.
            DateDerniereSynchro = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(DateLivraisonPrevue));
            DateLivraisonPrevue = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(DateLivraisonSouhaite));
            DateLivraisonSouhaite = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(DateTransfert));
            DateTransfert = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(Devise));
            Devise = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(Fournisseur));
            Fournisseur = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(Incoterm));
            Incoterm = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(Interlocuteur));
            Interlocuteur = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(Libelle));
            // The order of lookups does not change the result, since each one reads persos without
            // modifying it and writes a different property.
            Libelle = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(ModeReglement));
            ModeReglement = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(ModeTransport));
            ModeTransport = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(Montant));
            Montant = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(MontantDevise));
            MontantDevise = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(Note));
            Note = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(RefExterne));
            RefExterne = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(Signataire));
            // A stored entry whose Property matches no property of this class is simply never
            // read.
            Signataire = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(SiteGestionnaire));
            SiteGestionnaire = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(SousStatut));
            SousStatut = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(Statut));
            Statut = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(TauxDevise));
            // After this line every one of the 32 properties holds an instance built in this call,
            // and none keeps its field-initializer default.
            TauxDevise = new PersonnalisationViewModel(pModel, this.ReadOnly);
        }
    }
}
