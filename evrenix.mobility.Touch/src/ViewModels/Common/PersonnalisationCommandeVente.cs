/*
 * Holds one PersonnalisationViewModel per commande vente field, including the five CMDV..._Qui
 * entries. Load rebuilds each one from the first stored entry whose Property equals the property
 * name and applies the object's ReadOnly flag. Fields, properties and lookups share one ordinal
 * alphabetical order, and a new field needs a backing field, a property and a lookup in Load.
 */
using System.Collections.Generic;
using System.Linq;

namespace evrenix.mobility.Touch.ViewModels.Common
{
    /// <summary>
    /// Personnalisation des champs de commande vente: one entry per field the form reads.
    /// </summary>
    public class PersonnalisationCommandeVente : PersonnalisationObject
    {
        /// <summary>
        /// Backing fields start as default instances, so each of the 31 properties is non-null
        /// before Load and keeps that default if Load never assigns it.
        /// </summary>
        private PersonnalisationViewModel _adresseLivraison = new PersonnalisationViewModel();
        /// <summary>
        /// The five CMDV..._Qui names are matched exactly as written; there is no CMDVSIGNEE_Qui
        /// here, so this class reads no entry of that name.
        /// </summary>
        private PersonnalisationViewModel _cMDVARE_Qui = new PersonnalisationViewModel();
        private PersonnalisationViewModel _cMDVCREEE_Qui = new PersonnalisationViewModel();
        private PersonnalisationViewModel _cMDVENCOUR_Qui = new PersonnalisationViewModel();
        private PersonnalisationViewModel _cMDVSM_Qui = new PersonnalisationViewModel();
        private PersonnalisationViewModel _cMDVSR_Qui = new PersonnalisationViewModel();
        /// <summary>
        /// Client, Commercial, ResponsableAffaire and NumeroCommandeClient have no counterpart in
        /// the achat class, so their keys are read only here.
        /// </summary>
        private PersonnalisationViewModel _client = new PersonnalisationViewModel();
        private PersonnalisationViewModel _commentaireDebut = new PersonnalisationViewModel();
        private PersonnalisationViewModel _commentaireFin = new PersonnalisationViewModel();
        private PersonnalisationViewModel _commercial = new PersonnalisationViewModel();
        private PersonnalisationViewModel _conditionsPaiement = new PersonnalisationViewModel();
        private PersonnalisationViewModel _dateDerniereImpression = new PersonnalisationViewModel();
        private PersonnalisationViewModel _dateDerniereSynchro = new PersonnalisationViewModel();
        private PersonnalisationViewModel _dateLivraisonPrevue = new PersonnalisationViewModel();
        private PersonnalisationViewModel _dateLivraisonSouhaite = new PersonnalisationViewModel();
        private PersonnalisationViewModel _dateTransfert = new PersonnalisationViewModel();
        private PersonnalisationViewModel _devise = new PersonnalisationViewModel();
        private PersonnalisationViewModel _incoterm = new PersonnalisationViewModel();
        private PersonnalisationViewModel _interlocuteurAchat = new PersonnalisationViewModel();
        private PersonnalisationViewModel _interlocuteurTechnique = new PersonnalisationViewModel();
        private PersonnalisationViewModel _libelle = new PersonnalisationViewModel();
        private PersonnalisationViewModel _montant = new PersonnalisationViewModel();
        private PersonnalisationViewModel _montantDevise = new PersonnalisationViewModel();
        private PersonnalisationViewModel _note = new PersonnalisationViewModel();
        private PersonnalisationViewModel _numeroCommandeClient = new PersonnalisationViewModel();
        private PersonnalisationViewModel _refExterne = new PersonnalisationViewModel();
        private PersonnalisationViewModel _responsableAffaire = new PersonnalisationViewModel();
        private PersonnalisationViewModel _siteGestionnaire = new PersonnalisationViewModel();
        private PersonnalisationViewModel _sousStatut = new PersonnalisationViewModel();
        private PersonnalisationViewModel _statut = new PersonnalisationViewModel();
        private PersonnalisationViewModel _tauxDevise = new PersonnalisationViewModel();

        /// <summary>
        /// Constructeur
        /// </summary>
        public PersonnalisationCommandeVente()
        {
        }

        /// <summary>
        /// Setters hand the backing field to SetProperty from PersonnalisationObject, and Load
        /// assigns through them, never to the fields directly.
        /// </summary>
        public PersonnalisationViewModel AdresseLivraison
        {
            get { return _adresseLivraison; }
            set { SetProperty(ref _adresseLivraison, value); }
        }

        public PersonnalisationViewModel CMDVARE_Qui
        {
            get { return _cMDVARE_Qui; }
            set { SetProperty(ref _cMDVARE_Qui, value); }
        }

        public PersonnalisationViewModel CMDVCREEE_Qui
        {
            get { return _cMDVCREEE_Qui; }
            set { SetProperty(ref _cMDVCREEE_Qui, value); }
        }

        public PersonnalisationViewModel CMDVENCOUR_Qui
        {
            get { return _cMDVENCOUR_Qui; }
            set { SetProperty(ref _cMDVENCOUR_Qui, value); }
        }

        public PersonnalisationViewModel CMDVSM_Qui
        {
            get { return _cMDVSM_Qui; }
            set { SetProperty(ref _cMDVSM_Qui, value); }
        }

        public PersonnalisationViewModel CMDVSR_Qui
        {
            get { return _cMDVSR_Qui; }
            set { SetProperty(ref _cMDVSR_Qui, value); }
        }

        public PersonnalisationViewModel Client
        {
            get { return _client; }
            set { SetProperty(ref _client, value); }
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

        public PersonnalisationViewModel Commercial
        {
            get { return _commercial; }
            set { SetProperty(ref _commercial, value); }
        }

        /// <summary>
        /// The name is plural here, while the achat form uses ConditionPaiement, so stored entries
        /// under one spelling are not seen by the other class.
        /// </summary>
        public PersonnalisationViewModel ConditionsPaiement
        {
            get { return _conditionsPaiement; }
            set { SetProperty(ref _conditionsPaiement, value); }
        }

        public PersonnalisationViewModel DateDerniereImpression
        {
            get { return _dateDerniereImpression; }
            set { SetProperty(ref _dateDerniereImpression, value); }
        }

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

        public PersonnalisationViewModel Devise
        {
            get { return _devise; }
            set { SetProperty(ref _devise, value); }
        }

        public PersonnalisationViewModel Incoterm
        {
            get { return _incoterm; }
            set { SetProperty(ref _incoterm, value); }
        }

        /// <summary>
        /// These are two settings where the achat form has a single Interlocuteur, and each is
        /// looked up under its own full name.
        /// </summary>
        public PersonnalisationViewModel InterlocuteurAchat
        {
            get { return _interlocuteurAchat; }
            set { SetProperty(ref _interlocuteurAchat, value); }
        }

        public PersonnalisationViewModel InterlocuteurTechnique
        {
            get { return _interlocuteurTechnique; }
            set { SetProperty(ref _interlocuteurTechnique, value); }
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

        /// <summary>
        /// Renaming a property changes its nameof key, so entries stored under the former name stop
        /// matching and its lookup returns null.
        /// </summary>
        public PersonnalisationViewModel NumeroCommandeClient
        {
            get { return _numeroCommandeClient; }
            set { SetProperty(ref _numeroCommandeClient, value); }
        }

        public PersonnalisationViewModel RefExterne
        {
            get { return _refExterne; }
            set { SetProperty(ref _refExterne, value); }
        }

        public PersonnalisationViewModel ResponsableAffaire
        {
            get { return _responsableAffaire; }
            set { SetProperty(ref _responsableAffaire, value); }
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
        /// Last property; keep its name in step with the final lookup in Load, or it would be built
        /// from no entry.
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
            // Runs before ReadOnly is read, so whatever ReadOnly holds after it returns is passed
            // to all 31 constructors below.
            base.Load(persos);
            // Holds null whenever no entry carries the searched name, and the constructor below
            // receives it unchanged.
            PersonnalisationModel pModel;

            // The comparison is ordinal and case-sensitive, so "adresseLivraison" would not match;
            // the first of several entries with one name wins, and persos must not be null.
            pModel = persos.FirstOrDefault(x => x.Property == nameof(AdresseLivraison));
            AdresseLivraison = new PersonnalisationViewModel(pModel, this.ReadOnly);

            // Each lookup walks persos from the start, so 31 lookups over 50 entries make up to
            // 1,550 comparisons.
            pModel = persos.FirstOrDefault(x => x.Property == nameof(CMDVARE_Qui));
            CMDVARE_Qui = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(CMDVCREEE_Qui));
            CMDVCREEE_Qui = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(CMDVENCOUR_Qui));
            CMDVENCOUR_Qui = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(CMDVSM_Qui));
            CMDVSM_Qui = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(CMDVSR_Qui));
            // The five CMDV..._Qui lookups do not depend on each other, so a missing entry for one
            // leaves the rest unaffected.
            CMDVSR_Qui = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(Client));
            Client = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(CommentaireDebut));
            CommentaireDebut = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(CommentaireFin));
            CommentaireFin = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(Commercial));
            Commercial = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(ConditionsPaiement));
            ConditionsPaiement = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(DateDerniereImpression));
            DateDerniereImpression = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(DateDerniereSynchro));
            // The key matches the achat and activité classes, but each class reads only the list
            // passed to its own Load.
            DateDerniereSynchro = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(DateLivraisonPrevue));
            DateLivraisonPrevue = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(DateLivraisonSouhaite));
            DateLivraisonSouhaite = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(DateTransfert));
            DateTransfert = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(Devise));
            Devise = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(Incoterm));
            Incoterm = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(InterlocuteurAchat));
            InterlocuteurAchat = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(InterlocuteurTechnique));
            InterlocuteurTechnique = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(Libelle));
            // Libelle is another name shared by all three classes; its entry is found here only if
            // it is in this object's persos.
            Libelle = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(Montant));
            Montant = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(MontantDevise));
            MontantDevise = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(Note));
            Note = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(NumeroCommandeClient));
            NumeroCommandeClient = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(RefExterne));
            RefExterne = new PersonnalisationViewModel(pModel, this.ReadOnly);

            // Lookups only read persos and each writes a different property, so reordering them
            // does not change the outcome.
            pModel = persos.FirstOrDefault(x => x.Property == nameof(ResponsableAffaire));
            ResponsableAffaire = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(SiteGestionnaire));
            SiteGestionnaire = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(SousStatut));
            SousStatut = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(Statut));
            Statut = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(TauxDevise));
            // Once this runs, all 31 properties hold instances created in this call, and code that
            // kept references to the old ones sees the old settings.
            TauxDevise = new PersonnalisationViewModel(pModel, this.ReadOnly);
        }
    }
}
