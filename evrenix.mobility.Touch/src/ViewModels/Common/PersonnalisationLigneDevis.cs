/*
 * Holds one PersonnalisationViewModel per field of a devis line and rebuilds them all from a flat
 * list of stored PersonnalisationModel entries. Load first runs the base Load. Then, for each
 * field, it finds the first entry whose Property equals that field's property name and wraps it,
 * with the object's ReadOnly flag, in a new view model assigned through the property setter. The
 * property names are therefore the lookup keys, so the class and the stored data must agree on
 * them exactly. Before Load runs, every field holds a view model built by the parameterless
 * constructor.
 */
using System.Collections.Generic;
using System.Linq;

namespace evrenix.mobility.Touch.ViewModels.Common
{
    /// <summary>
    /// Personnalisation des champs de ligne devis: one entry per field the form reads.
    /// </summary>
    public class PersonnalisationLigneDevis : PersonnalisationObject
    {
        /// <summary>
        /// Every field starts as a parameterless instance, so each getter returns a non-null view
        /// model even if Load is never called. Load later replaces each one with a new instance
        /// instead of changing this one.
        /// </summary>
        private PersonnalisationViewModel _article = new PersonnalisationViewModel();
        private PersonnalisationViewModel _codeImputationParc = new PersonnalisationViewModel();
        private PersonnalisationViewModel _contrat = new PersonnalisationViewModel();
        private PersonnalisationViewModel _dateDerniereSynchro = new PersonnalisationViewModel();
        private PersonnalisationViewModel _delai = new PersonnalisationViewModel();
        private PersonnalisationViewModel _designation = new PersonnalisationViewModel();
        private PersonnalisationViewModel _devise = new PersonnalisationViewModel();
        private PersonnalisationViewModel _entete = new PersonnalisationViewModel();
        private PersonnalisationViewModel _imputationParc = new PersonnalisationViewModel();
        private PersonnalisationViewModel _libelle = new PersonnalisationViewModel();
        private PersonnalisationViewModel _mere = new PersonnalisationViewModel();
        private PersonnalisationViewModel _montant = new PersonnalisationViewModel();
        private PersonnalisationViewModel _montantDevise = new PersonnalisationViewModel();
        private PersonnalisationViewModel _niveau = new PersonnalisationViewModel();
        private PersonnalisationViewModel _noteCalculPrix = new PersonnalisationViewModel();
        private PersonnalisationViewModel _numeroOrdre = new PersonnalisationViewModel();
        private PersonnalisationViewModel _prixUnitaire = new PersonnalisationViewModel();
        private PersonnalisationViewModel _prixUnitaireDevise = new PersonnalisationViewModel();
        private PersonnalisationViewModel _quantiteAchatVente = new PersonnalisationViewModel();
        private PersonnalisationViewModel _remise = new PersonnalisationViewModel();
        private PersonnalisationViewModel _sousStatut = new PersonnalisationViewModel();
        private PersonnalisationViewModel _statut = new PersonnalisationViewModel();
        private PersonnalisationViewModel _tauxDevise = new PersonnalisationViewModel();
        private PersonnalisationViewModel _typeAchatVente = new PersonnalisationViewModel();
        private PersonnalisationViewModel _typeLigne = new PersonnalisationViewModel();
        private PersonnalisationViewModel _uniteAchatVente = new PersonnalisationViewModel();

        /// <summary>
        /// Constructeur
        /// </summary>
        public PersonnalisationLigneDevis()
        {
        }

        /// <summary>
        /// The property name is also the key Load looks for: nameof(Article) yields the string
        /// Article, so renaming this property silently changes which stored entry it picks up.
        /// </summary>
        public PersonnalisationViewModel Article
        {
            get { return _article; }
            // Assignment goes through the base SetProperty instead of writing the field directly,
            // and every property below does the same. Load assigns through these setters, so
            // whatever SetProperty does on a change happens once per field on each Load.
            set { SetProperty(ref _article, value); }
        }

        /// <summary>
        /// CodeImputationParc and ImputationParc are distinct keys, and the exact string comparison
        /// in Load never lets one pick up the other's entry.
        /// </summary>
        public PersonnalisationViewModel CodeImputationParc
        {
            get { return _codeImputationParc; }
            set { SetProperty(ref _codeImputationParc, value); }
        }

        public PersonnalisationViewModel Contrat
        {
            get { return _contrat; }
            set { SetProperty(ref _contrat, value); }
        }

        public PersonnalisationViewModel DateDerniereSynchro
        {
            get { return _dateDerniereSynchro; }
            set { SetProperty(ref _dateDerniereSynchro, value); }
        }

        public PersonnalisationViewModel Delai
        {
            get { return _delai; }
            set { SetProperty(ref _delai, value); }
        }

        public PersonnalisationViewModel Designation
        {
            get { return _designation; }
            set { SetProperty(ref _designation, value); }
        }

        public PersonnalisationViewModel Devise
        {
            get { return _devise; }
            set { SetProperty(ref _devise, value); }
        }

        public PersonnalisationViewModel Entete
        {
            get { return _entete; }
            set { SetProperty(ref _entete, value); }
        }

        public PersonnalisationViewModel ImputationParc
        {
            get { return _imputationParc; }
            set { SetProperty(ref _imputationParc, value); }
        }

        public PersonnalisationViewModel Libelle
        {
            get { return _libelle; }
            set { SetProperty(ref _libelle, value); }
        }

        public PersonnalisationViewModel Mere
        {
            get { return _mere; }
            set { SetProperty(ref _mere, value); }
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

        public PersonnalisationViewModel Niveau
        {
            get { return _niveau; }
            set { SetProperty(ref _niveau, value); }
        }

        public PersonnalisationViewModel NoteCalculPrix
        {
            get { return _noteCalculPrix; }
            set { SetProperty(ref _noteCalculPrix, value); }
        }

        public PersonnalisationViewModel NumeroOrdre
        {
            get { return _numeroOrdre; }
            set { SetProperty(ref _numeroOrdre, value); }
        }

        public PersonnalisationViewModel PrixUnitaire
        {
            get { return _prixUnitaire; }
            set { SetProperty(ref _prixUnitaire, value); }
        }

        public PersonnalisationViewModel PrixUnitaireDevise
        {
            get { return _prixUnitaireDevise; }
            set { SetProperty(ref _prixUnitaireDevise, value); }
        }

        public PersonnalisationViewModel QuantiteAchatVente
        {
            get { return _quantiteAchatVente; }
            set { SetProperty(ref _quantiteAchatVente, value); }
        }

        public PersonnalisationViewModel Remise
        {
            get { return _remise; }
            set { SetProperty(ref _remise, value); }
        }

        /// <summary>
        /// SousStatut and Statut are separate keys, each with its own lookup, so a stored Statut
        /// entry has no effect on SousStatut.
        /// </summary>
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

        public PersonnalisationViewModel TypeAchatVente
        {
            get { return _typeAchatVente; }
            set { SetProperty(ref _typeAchatVente, value); }
        }

        public PersonnalisationViewModel TypeLigne
        {
            get { return _typeLigne; }
            set { SetProperty(ref _typeLigne, value); }
        }

        public PersonnalisationViewModel UniteAchatVente
        {
            get { return _uniteAchatVente; }
            // This is the last property. A new field needs a backing field initialised like those
            // above, a property here and a matching lookup in Load; without the lookup it keeps
            // its parameterless instance after Load.
            set { SetProperty(ref _uniteAchatVente, value); }
        }

        /// <summary>
        /// Initialise la personnalisation: each field takes the first stored entry of its name
        /// (defaults when there is none), read-only when the whole object is.
        /// </summary>
        public override void Load(List<PersonnalisationModel> persos)
        {
            // The base Load runs before any lookup, and this.ReadOnly is only read afterwards, so
            // every field receives the flag as the base call leaves it. Moving this call below the
            // lookups would let the fields read ReadOnly before the base call has run.
            base.Load(persos);
            // One variable is reused for every lookup. Each result is consumed by the very next
            // line before being overwritten, so each lookup and its assignment must stay together
            // in that order.
            PersonnalisationModel pModel;

            // FirstOrDefault scans persos in order and stops at the first entry whose Property
            // equals the name. With two Article entries the earlier one wins and the later is
            // ignored; with none it yields null, which is passed to the constructor. String == is
            // ordinal and case-sensitive, so an entry named article does not match. A null persos
            // list throws ArgumentNullException here at the latest.
            pModel = persos.FirstOrDefault(x => x.Property == nameof(Article));
            // Every field gets the same ReadOnly value; nothing in this method makes a single
            // field read-only on its own.
            Article = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(CodeImputationParc));
            CodeImputationParc = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(Contrat));
            Contrat = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(DateDerniereSynchro));
            DateDerniereSynchro = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(Delai));
            Delai = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(Designation));
            Designation = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(Devise));
            Devise = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(Entete));
            Entete = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(ImputationParc));
            ImputationParc = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(Libelle));
            Libelle = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(Mere));
            Mere = new PersonnalisationViewModel(pModel, this.ReadOnly);

            // Montant and MontantDevise are looked up separately, so a stored Montant entry has no
            // effect on MontantDevise, and the reverse.
            pModel = persos.FirstOrDefault(x => x.Property == nameof(Montant));
            Montant = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(MontantDevise));
            MontantDevise = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(Niveau));
            Niveau = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(NoteCalculPrix));
            NoteCalculPrix = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(NumeroOrdre));
            NumeroOrdre = new PersonnalisationViewModel(pModel, this.ReadOnly);

            // A key is matched whole, never by prefix, so PrixUnitaire does not catch an entry
            // stored as PrixUnitaireDevise.
            pModel = persos.FirstOrDefault(x => x.Property == nameof(PrixUnitaire));
            PrixUnitaire = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(PrixUnitaireDevise));
            PrixUnitaireDevise = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(QuantiteAchatVente));
            QuantiteAchatVente = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(Remise));
            Remise = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(SousStatut));
            SousStatut = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(Statut));
            Statut = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(TauxDevise));
            TauxDevise = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(TypeAchatVente));
            TypeAchatVente = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(TypeLigne));
            TypeLigne = new PersonnalisationViewModel(pModel, this.ReadOnly);

            // This is the last of 26 independent scans, and each may walk the whole list: a list
            // of 40 entries costs up to 26 × 40 = 1040 comparisons. Entries whose Property matches
            // none of these names are never read here.
            pModel = persos.FirstOrDefault(x => x.Property == nameof(UniteAchatVente));
            UniteAchatVente = new PersonnalisationViewModel(pModel, this.ReadOnly);
        }
    }
}
