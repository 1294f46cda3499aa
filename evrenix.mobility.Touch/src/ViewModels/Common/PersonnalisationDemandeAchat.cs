/*
 * Turns a flat list of PersonnalisationModel records into 25 named PersonnalisationViewModel
 * properties, one for each field name that Load looks up. Load runs the inherited
 * PersonnalisationObject.Load first. Then, for each field, it takes the first record whose
 * Property string equals that field's name, wraps it with the inherited ReadOnly value in a fresh
 * PersonnalisationViewModel, and assigns it through the property setter. Before Load runs, every
 * property already holds a parameterless PersonnalisationViewModel, so the initial state never
 * exposes null. Calling Load again replaces every instance, including those whose record is
 * missing from the new list.
 */
using System.Collections.Generic;
using System.Linq;

namespace evrenix.mobility.Touch.ViewModels.Common
{
    /// <summary>
    /// SetProperty, ReadOnly and the base Load come from PersonnalisationObject. Adding a field
    /// here takes three edits: a backing field, a property, and a lookup in Load whose string
    /// matches the record's Property value exactly.
    /// </summary>
    public class PersonnalisationDemandeAchat : PersonnalisationObject
    {

        #region Construct

        /// <summary>
        /// Leaves all 25 properties at their default-constructed view models; Load must be called
        /// to bind them to personalisation records.
        /// </summary>
        public PersonnalisationDemandeAchat() { }

        #endregion

        #region Property

        /// <summary>
        /// Each backing field starts as a parameterless PersonnalisationViewModel so readers get a
        /// non-null object before Load. Load replaces it through the matching property, never by
        /// writing the field directly.
        /// </summary>
        private PersonnalisationViewModel _designation = new PersonnalisationViewModel();

        private PersonnalisationViewModel _referenceFournisseur = new PersonnalisationViewModel();

        private PersonnalisationViewModel _statut = new PersonnalisationViewModel();

        private PersonnalisationViewModel _typeAchatVente = new PersonnalisationViewModel();

        private PersonnalisationViewModel _quantiteAchatVente = new PersonnalisationViewModel();

        private PersonnalisationViewModel _uniteAchatVente = new PersonnalisationViewModel();

        /// <summary>
        /// PrixUnitaireDevise and PrixUnitaire, like MontantDevise and Montant below, are
        /// independent entries: nothing here derives one from the other, and each is filled from
        /// its own record in Load.
        /// </summary>
        private PersonnalisationViewModel _prixUnitaireDevise = new PersonnalisationViewModel();

        private PersonnalisationViewModel _prixUnitaire = new PersonnalisationViewModel();

        private PersonnalisationViewModel _remise = new PersonnalisationViewModel();

        private PersonnalisationViewModel _montantDevise = new PersonnalisationViewModel();

        private PersonnalisationViewModel _montant = new PersonnalisationViewModel();

        private PersonnalisationViewModel _imputationIntervention = new PersonnalisationViewModel();

        private PersonnalisationViewModel _article = new PersonnalisationViewModel();

        private PersonnalisationViewModel _magasin = new PersonnalisationViewModel();

        private PersonnalisationViewModel _fournisseur = new PersonnalisationViewModel();

        private PersonnalisationViewModel _acheteur = new PersonnalisationViewModel();

        private PersonnalisationViewModel _imputationPersonne = new PersonnalisationViewModel();

        private PersonnalisationViewModel _note = new PersonnalisationViewModel();

        private PersonnalisationViewModel _imputationEtablissement = new PersonnalisationViewModel();

        private PersonnalisationViewModel _dateAchatVente = new PersonnalisationViewModel();

        private PersonnalisationViewModel _adresseLivraison = new PersonnalisationViewModel();

        private PersonnalisationViewModel _refExterne = new PersonnalisationViewModel();

        private PersonnalisationViewModel _dateTransfert = new PersonnalisationViewModel();

        private PersonnalisationViewModel _dateDerniereSynchro = new PersonnalisationViewModel();

        private PersonnalisationViewModel _libelle = new PersonnalisationViewModel();

        /// <summary>
        /// Like every property below, the getter returns the backing field unchanged and the setter
        /// hands the field by ref to the inherited SetProperty, which is what performs the
        /// replacement.
        /// </summary>
        public PersonnalisationViewModel Designation
        {
            get { return _designation; }
            set { SetProperty(ref _designation, value); }
        }

        public PersonnalisationViewModel ReferenceFournisseur
        {
            get { return _referenceFournisseur; }
            set { SetProperty(ref _referenceFournisseur, value); }
        }

        public PersonnalisationViewModel Statut
        {
            get { return _statut; }
            set { SetProperty(ref _statut, value); }
        }

        public PersonnalisationViewModel TypeAchatVente
        {
            get { return _typeAchatVente; }
            set { SetProperty(ref _typeAchatVente, value); }
        }

        public PersonnalisationViewModel QuantiteAchatVente
        {
            get { return _quantiteAchatVente; }
            set { SetProperty(ref _quantiteAchatVente, value); }
        }

        public PersonnalisationViewModel UniteAchatVente
        {
            get { return _uniteAchatVente; }
            set { SetProperty(ref _uniteAchatVente, value); }
        }

        public PersonnalisationViewModel PrixUnitaireDevise
        {
            get { return _prixUnitaireDevise; }
            set { SetProperty(ref _prixUnitaireDevise, value); }
        }

        public PersonnalisationViewModel PrixUnitaire
        {
            get { return _prixUnitaire; }
            set { SetProperty(ref _prixUnitaire, value); }
        }

        public PersonnalisationViewModel Remise
        {
            get { return _remise; }
            set { SetProperty(ref _remise, value); }
        }

        public PersonnalisationViewModel MontantDevise
        {
            get { return _montantDevise; }
            set { SetProperty(ref _montantDevise, value); }
        }

        public PersonnalisationViewModel Montant
        {
            get { return _montant; }
            set { SetProperty(ref _montant, value); }
        }

        public PersonnalisationViewModel ImputationIntervention
        {
            get { return _imputationIntervention; }
            set { SetProperty(ref _imputationIntervention, value); }
        }

        public PersonnalisationViewModel Article
        {
            get { return _article; }
            set { SetProperty(ref _article, value); }
        }

        public PersonnalisationViewModel Magasin
        {
            get { return _magasin; }
            set { SetProperty(ref _magasin, value); }
        }

        public PersonnalisationViewModel Fournisseur
        {
            get { return _fournisseur; }
            set { SetProperty(ref _fournisseur, value); }
        }

        public PersonnalisationViewModel Acheteur
        {
            get { return _acheteur; }
            set { SetProperty(ref _acheteur, value); }
        }

        public PersonnalisationViewModel ImputationPersonne
        {
            get { return _imputationPersonne; }
            set { SetProperty(ref _imputationPersonne, value); }
        }

        public PersonnalisationViewModel Note
        {
            get { return _note; }
            set { SetProperty(ref _note, value); }
        }

        public PersonnalisationViewModel ImputationEtablissement
        {
            get { return _imputationEtablissement; }
            set { SetProperty(ref _imputationEtablissement, value); }
        }

        public PersonnalisationViewModel DateAchatVente
        {
            get { return _dateAchatVente; }
            set { SetProperty(ref _dateAchatVente, value); }
        }

        public PersonnalisationViewModel AdresseLivraison
        {
            get { return _adresseLivraison; }
            set { SetProperty(ref _adresseLivraison, value); }
        }

        public PersonnalisationViewModel RefExterne
        {
            get { return _refExterne; }
            set { SetProperty(ref _refExterne, value); }
        }

        public PersonnalisationViewModel DateTransfert
        {
            get { return _dateTransfert; }
            set { SetProperty(ref _dateTransfert, value); }
        }

        public PersonnalisationViewModel DateDerniereSynchro
        {
            get { return _dateDerniereSynchro; }
            set { SetProperty(ref _dateDerniereSynchro, value); }
        }

        public PersonnalisationViewModel Libelle
        {
            get { return _libelle; }
            set { SetProperty(ref _libelle, value); }
        }

        #endregion

        #region Method

        /// <summary>
        /// persos must not be null, because FirstOrDefault throws ArgumentNullException on a null
        /// source. An empty list, or one lacking some names, still runs to the end. For each
        /// missing name FirstOrDefault yields null, and that null is passed to the
        /// PersonnalisationViewModel constructor.
        /// </summary>
        public override void Load(List<PersonnalisationModel> persos)
        {
            // The base call comes first, so ReadOnly is read only after it returns. All 25 view
            // models built below receive the same ReadOnly value, whatever it holds at that
            // moment.
            base.Load(persos);

            // Matching uses string ==, which is ordinal and case-sensitive, so a record with
            // Property "designation" does not match. With duplicates the earliest in list order
            // wins. For example, given [Note(A), Montant, Note(B)], the Note field is built from A
            // and B is ignored.
            var perso = persos.FirstOrDefault(x => x.Property == "Designation");

            // A new instance is created rather than the old one updated, so code still holding the
            // previous Designation object keeps a stale reference after a reload.
            Designation = new PersonnalisationViewModel(perso, ReadOnly);

            // Each lookup rescans the list from the start. With n records, one Load performs up to
            // 25n comparisons.
            perso = persos.FirstOrDefault(x => x.Property == "ReferenceFournisseur");
            ReferenceFournisseur = new PersonnalisationViewModel(perso, ReadOnly);

            perso = persos.FirstOrDefault(x => x.Property == "Statut");
            Statut = new PersonnalisationViewModel(perso, ReadOnly);

            perso = persos.FirstOrDefault(x => x.Property == "TypeAchatVente");
            TypeAchatVente = new PersonnalisationViewModel(perso, ReadOnly);

            perso = persos.FirstOrDefault(x => x.Property == "QuantiteAchatVente");
            QuantiteAchatVente = new PersonnalisationViewModel(perso, ReadOnly);

            perso = persos.FirstOrDefault(x => x.Property == "UniteAchatVente");
            UniteAchatVente = new PersonnalisationViewModel(perso, ReadOnly);

            // The whole string is compared, so "PrixUnitaireDevise" never matches a "PrixUnitaire"
            // record or the reverse. The order of these two lookups does not matter.
            perso = persos.FirstOrDefault(x => x.Property == "PrixUnitaireDevise");
            PrixUnitaireDevise = new PersonnalisationViewModel(perso, ReadOnly);

            perso = persos.FirstOrDefault(x => x.Property == "PrixUnitaire");
            PrixUnitaire = new PersonnalisationViewModel(perso, ReadOnly);

            perso = persos.FirstOrDefault(x => x.Property == "Remise");
            Remise = new PersonnalisationViewModel(perso, ReadOnly);

            // Same exact-match rule: MontantDevise and Montant cannot pick up each other's record.
            perso = persos.FirstOrDefault(x => x.Property == "MontantDevise");
            MontantDevise = new PersonnalisationViewModel(perso, ReadOnly);

            perso = persos.FirstOrDefault(x => x.Property == "Montant");
            Montant = new PersonnalisationViewModel(perso, ReadOnly);

            perso = persos.FirstOrDefault(x => x.Property == "ImputationIntervention");
            ImputationIntervention = new PersonnalisationViewModel(perso, ReadOnly);

            perso = persos.FirstOrDefault(x => x.Property == "Article");
            Article = new PersonnalisationViewModel(perso, ReadOnly);

            perso = persos.FirstOrDefault(x => x.Property == "Magasin");
            Magasin = new PersonnalisationViewModel(perso, ReadOnly);

            perso = persos.FirstOrDefault(x => x.Property == "Fournisseur");
            Fournisseur = new PersonnalisationViewModel(perso, ReadOnly);

            perso = persos.FirstOrDefault(x => x.Property == "Acheteur");
            Acheteur = new PersonnalisationViewModel(perso, ReadOnly);

            perso = persos.FirstOrDefault(x => x.Property == "ImputationPersonne");
            ImputationPersonne = new PersonnalisationViewModel(perso, ReadOnly);

            perso = persos.FirstOrDefault(x => x.Property == "Note");
            Note = new PersonnalisationViewModel(perso, ReadOnly);

            perso = persos.FirstOrDefault(x => x.Property == "ImputationEtablissement");
            ImputationEtablissement = new PersonnalisationViewModel(perso, ReadOnly);

            perso = persos.FirstOrDefault(x => x.Property == "DateAchatVente");
            DateAchatVente = new PersonnalisationViewModel(perso, ReadOnly);

            perso = persos.FirstOrDefault(x => x.Property == "AdresseLivraison");
            AdresseLivraison = new PersonnalisationViewModel(perso, ReadOnly);

            perso = persos.FirstOrDefault(x => x.Property == "RefExterne");
            RefExterne = new PersonnalisationViewModel(perso, ReadOnly);

            // DateTransfert and DateDerniereSynchro are handled exactly like every other field.
            // This method applies no per-field rule, so any difference between fields comes only
            // from the matched record.
            perso = persos.FirstOrDefault(x => x.Property == "DateTransfert");
            DateTransfert = new PersonnalisationViewModel(perso, ReadOnly);

            perso = persos.FirstOrDefault(x => x.Property == "DateDerniereSynchro");
            DateDerniereSynchro = new PersonnalisationViewModel(perso, ReadOnly);

            // Last lookup. After it, every property has been reassigned during this call, whether
            // or not a record was found for it.
            perso = persos.FirstOrDefault(x => x.Property == "Libelle");
            Libelle = new PersonnalisationViewModel(perso, ReadOnly);

        }

        #endregion

    }
}
