/*
 * Holds one PersonnalisationViewModel for each of 34 named fields and rebuilds them from a list of
 * PersonnalisationModel entries. Every backing field starts as a parameterless instance, so each
 * property returns an object before Load runs. Load lets the base class handle the list, then
 * looks up, for every field, the first entry whose Property equals the property's nameof string.
 * It assigns through the property setter a new PersonnalisationViewModel built from that entry and
 * the object's ReadOnly flag. Fields, properties and Load steps come in different orders, but each
 * step stands alone, so only the order of setter calls depends on it.
 */
using System.Collections.Generic;
using System.Linq;

namespace evrenix.mobility.Touch.ViewModels.Common
{
    /// <summary>
    /// Personnalisation des champs de ligne depense: one entry per field the form reads.
    /// </summary>
    public class PersonnalisationLigneDepense : PersonnalisationObject
    {
        /// <summary>
        /// Declaration order here differs from both the property order and the Load order; it
        /// carries no meaning, and Load reassigns every one of these 34 fields.
        /// </summary>
        private PersonnalisationViewModel _article = new PersonnalisationViewModel();
        private PersonnalisationViewModel _note = new PersonnalisationViewModel();
        private PersonnalisationViewModel _realise = new PersonnalisationViewModel();
        /// <summary>
        /// Backs SousLigneDepenseDB; the Load key keeps the "DB" suffix, so an entry named
        /// "SousLigneDepense" does not match.
        /// </summary>
        private PersonnalisationViewModel _sousLigneDepenseDB = new PersonnalisationViewModel();
        /// <summary>
        /// The field name is _dSM but the lookup key comes from the property, so a stored entry
        /// must be named "DSM" exactly; "dSM" or "Dsm" matches nothing.
        /// </summary>
        private PersonnalisationViewModel _dSM = new PersonnalisationViewModel();
        private PersonnalisationViewModel _dateAchatVente = new PersonnalisationViewModel();
        private PersonnalisationViewModel _dateDerniereSynchro = new PersonnalisationViewModel();
        private PersonnalisationViewModel _dateTransfert = new PersonnalisationViewModel();
        private PersonnalisationViewModel _elementPaye = new PersonnalisationViewModel();
        private PersonnalisationViewModel _etat = new PersonnalisationViewModel();
        private PersonnalisationViewModel _imputationActivite = new PersonnalisationViewModel();
        private PersonnalisationViewModel _imputationAdresseItv = new PersonnalisationViewModel();
        private PersonnalisationViewModel _imputationClient = new PersonnalisationViewModel();
        private PersonnalisationViewModel _imputationEtablissement = new PersonnalisationViewModel();
        private PersonnalisationViewModel _imputationIntervention = new PersonnalisationViewModel();
        private PersonnalisationViewModel _imputationParc = new PersonnalisationViewModel();
        private PersonnalisationViewModel _imputationPersonne = new PersonnalisationViewModel();
        private PersonnalisationViewModel _imputationSectionBudgetaire = new PersonnalisationViewModel();
        private PersonnalisationViewModel _imputationSociete = new PersonnalisationViewModel();
        private PersonnalisationViewModel _libelle = new PersonnalisationViewModel();
        private PersonnalisationViewModel _lot = new PersonnalisationViewModel();
        private PersonnalisationViewModel _magasin = new PersonnalisationViewModel();
        private PersonnalisationViewModel _montant = new PersonnalisationViewModel();
        private PersonnalisationViewModel _prixUnitaire = new PersonnalisationViewModel();
        private PersonnalisationViewModel _quantiteAchatVente = new PersonnalisationViewModel();
        private PersonnalisationViewModel _quantiteReintegree = new PersonnalisationViewModel();
        private PersonnalisationViewModel _refExterne = new PersonnalisationViewModel();
        private PersonnalisationViewModel _remise = new PersonnalisationViewModel();
        private PersonnalisationViewModel _ressource = new PersonnalisationViewModel();
        private PersonnalisationViewModel _sensStock = new PersonnalisationViewModel();
        private PersonnalisationViewModel _tauxHoraire = new PersonnalisationViewModel();
        private PersonnalisationViewModel _typeAchatVente = new PersonnalisationViewModel();
        private PersonnalisationViewModel _typeMouvement = new PersonnalisationViewModel();
        /// <summary>
        /// Until Load runs, this field and the ones above hold the parameterless instances created
        /// here; the constructor adds nothing.
        /// </summary>
        private PersonnalisationViewModel _uniteAchatVente = new PersonnalisationViewModel();

        /// <summary>
        /// Constructeur
        /// </summary>
        public PersonnalisationLigneDepense()
        {
        }

        /// <summary>
        /// Declared first among the properties yet looked up near the end of Load, together with
        /// Realise and SousLigneDepenseDB; moving either the declaration or the step has no effect
        /// on matching.
        /// </summary>
        public PersonnalisationViewModel Note
        {
            get { return _note; }
            // Writes go through SetProperty with the field passed by reference, and Load assigns
            // through this setter, never through the field.
            set { SetProperty(ref _note, value); }
        }

        public PersonnalisationViewModel Realise
        {
            get { return _realise; }
            set { SetProperty(ref _realise, value); }
        }

        public PersonnalisationViewModel SousLigneDepenseDB
        {
            get { return _sousLigneDepenseDB; }
            set { SetProperty(ref _sousLigneDepenseDB, value); }
        }

        public PersonnalisationViewModel Article
        {
            get { return _article; }
            set { SetProperty(ref _article, value); }
        }

        /// <summary>
        /// Keyed by the literal "DSM"; as with every property here, renaming it renames the key and
        /// leaves stored entries under the old name unmatched.
        /// </summary>
        public PersonnalisationViewModel DSM
        {
            get { return _dSM; }
            set { SetProperty(ref _dSM, value); }
        }

        public PersonnalisationViewModel DateAchatVente
        {
            get { return _dateAchatVente; }
            set { SetProperty(ref _dateAchatVente, value); }
        }

        public PersonnalisationViewModel DateDerniereSynchro
        {
            get { return _dateDerniereSynchro; }
            set { SetProperty(ref _dateDerniereSynchro, value); }
        }

        public PersonnalisationViewModel DateTransfert
        {
            get { return _dateTransfert; }
            set { SetProperty(ref _dateTransfert, value); }
        }

        public PersonnalisationViewModel ElementPaye
        {
            get { return _elementPaye; }
            set { SetProperty(ref _elementPaye, value); }
        }

        public PersonnalisationViewModel Etat
        {
            get { return _etat; }
            set { SetProperty(ref _etat, value); }
        }

        /// <summary>
        /// The nine Imputation properties are nine separate keys; equality is on the whole string,
        /// so an entry named "Imputation" fills none of them and each needs its own entry.
        /// </summary>
        public PersonnalisationViewModel ImputationActivite
        {
            get { return _imputationActivite; }
            set { SetProperty(ref _imputationActivite, value); }
        }

        public PersonnalisationViewModel ImputationAdresseItv
        {
            get { return _imputationAdresseItv; }
            set { SetProperty(ref _imputationAdresseItv, value); }
        }

        public PersonnalisationViewModel ImputationClient
        {
            get { return _imputationClient; }
            set { SetProperty(ref _imputationClient, value); }
        }

        public PersonnalisationViewModel ImputationEtablissement
        {
            get { return _imputationEtablissement; }
            set { SetProperty(ref _imputationEtablissement, value); }
        }

        public PersonnalisationViewModel ImputationIntervention
        {
            get { return _imputationIntervention; }
            set { SetProperty(ref _imputationIntervention, value); }
        }

        public PersonnalisationViewModel ImputationParc
        {
            get { return _imputationParc; }
            set { SetProperty(ref _imputationParc, value); }
        }

        public PersonnalisationViewModel ImputationPersonne
        {
            get { return _imputationPersonne; }
            set { SetProperty(ref _imputationPersonne, value); }
        }

        /// <summary>
        /// Looked up as "ImputationSectionBudgetaire", which differs from the "SectionBudgetaire"
        /// key of PersonnalisationIntervention, so the two never share a stored entry.
        /// </summary>
        public PersonnalisationViewModel ImputationSectionBudgetaire
        {
            get { return _imputationSectionBudgetaire; }
            set { SetProperty(ref _imputationSectionBudgetaire, value); }
        }

        public PersonnalisationViewModel ImputationSociete
        {
            get { return _imputationSociete; }
            set { SetProperty(ref _imputationSociete, value); }
        }

        /// <summary>
        /// The key "Libelle" carries no prefix naming this class; the other personalisation classes
        /// read the same key from the lists given to their own Load.
        /// </summary>
        public PersonnalisationViewModel Libelle
        {
            get { return _libelle; }
            set { SetProperty(ref _libelle, value); }
        }

        public PersonnalisationViewModel Lot
        {
            get { return _lot; }
            set { SetProperty(ref _lot, value); }
        }

        public PersonnalisationViewModel Magasin
        {
            get { return _magasin; }
            set { SetProperty(ref _magasin, value); }
        }

        public PersonnalisationViewModel Montant
        {
            get { return _montant; }
            set { SetProperty(ref _montant, value); }
        }

        public PersonnalisationViewModel PrixUnitaire
        {
            get { return _prixUnitaire; }
            set { SetProperty(ref _prixUnitaire, value); }
        }

        public PersonnalisationViewModel QuantiteAchatVente
        {
            get { return _quantiteAchatVente; }
            set { SetProperty(ref _quantiteAchatVente, value); }
        }

        public PersonnalisationViewModel QuantiteReintegree
        {
            get { return _quantiteReintegree; }
            set { SetProperty(ref _quantiteReintegree, value); }
        }

        public PersonnalisationViewModel RefExterne
        {
            get { return _refExterne; }
            set { SetProperty(ref _refExterne, value); }
        }

        public PersonnalisationViewModel Remise
        {
            get { return _remise; }
            set { SetProperty(ref _remise, value); }
        }

        public PersonnalisationViewModel Ressource
        {
            get { return _ressource; }
            set { SetProperty(ref _ressource, value); }
        }

        public PersonnalisationViewModel SensStock
        {
            get { return _sensStock; }
            set { SetProperty(ref _sensStock, value); }
        }

        public PersonnalisationViewModel TauxHoraire
        {
            get { return _tauxHoraire; }
            set { SetProperty(ref _tauxHoraire, value); }
        }

        public PersonnalisationViewModel TypeAchatVente
        {
            get { return _typeAchatVente; }
            set { SetProperty(ref _typeAchatVente, value); }
        }

        public PersonnalisationViewModel TypeMouvement
        {
            get { return _typeMouvement; }
            set { SetProperty(ref _typeMouvement, value); }
        }

        public PersonnalisationViewModel UniteAchatVente
        {
            get { return _uniteAchatVente; }
            set { SetProperty(ref _uniteAchatVente, value); }
        }

        /// <summary>
        /// Initialise la personnalisation: each field takes the first stored entry of its name
        /// (defaults when there is none), read-only when the whole object is.
        /// </summary>
        public override void Load(List<PersonnalisationModel> persos)
        {
            // The base processes the list before any lookup, so its effects on this object are in
            // place when this.ReadOnly is read in each step.
            base.Load(persos);
            // Shared by all 34 steps; each step sets it before use, so a miss yields null for that
            // field and never reuses the previous field's entry.
            PersonnalisationModel pModel;

            // Takes the first match in list order under ordinal, case-sensitive comparison: with
            // an entry "article" followed by two "Article" entries, the field is built from the
            // first "Article", and with none, from null. A null element reached by the scan throws
            // NullReferenceException on x.Property, and fields whose steps had not yet run keep
            // their old instances.
            pModel = persos.FirstOrDefault(x => x.Property == nameof(Article));
            // A fresh instance replaces the field on each Load, so any reference kept to the
            // previous Article object stops tracking this one.
            Article = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(DSM));
            DSM = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(DateAchatVente));
            DateAchatVente = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(DateDerniereSynchro));
            DateDerniereSynchro = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(DateTransfert));
            DateTransfert = new PersonnalisationViewModel(pModel, this.ReadOnly);

            // A missing entry for one field does not stop the rest: the miss only builds this
            // field from null, and Load carries on to the next step.
            pModel = persos.FirstOrDefault(x => x.Property == nameof(ElementPaye));
            ElementPaye = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(Etat));
            Etat = new PersonnalisationViewModel(pModel, this.ReadOnly);

            // These lookups only read persos and remove nothing, so an entry matched by one step
            // is still in the list for every later scan.
            pModel = persos.FirstOrDefault(x => x.Property == nameof(ImputationActivite));
            ImputationActivite = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(ImputationAdresseItv));
            ImputationAdresseItv = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(ImputationClient));
            ImputationClient = new PersonnalisationViewModel(pModel, this.ReadOnly);

            // Reads the key "ImputationEtablissement", which PersonnalisationInventaire also uses;
            // each object takes it from its own list.
            pModel = persos.FirstOrDefault(x => x.Property == nameof(ImputationEtablissement));
            ImputationEtablissement = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(ImputationIntervention));
            ImputationIntervention = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(ImputationParc));
            ImputationParc = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(ImputationPersonne));
            ImputationPersonne = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(ImputationSectionBudgetaire));
            ImputationSectionBudgetaire = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(ImputationSociete));
            ImputationSociete = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(Libelle));
            Libelle = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(Lot));
            Lot = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(Magasin));
            Magasin = new PersonnalisationViewModel(pModel, this.ReadOnly);

            // Montant, PrixUnitaire, QuantiteAchatVente and Remise are configured separately, and
            // Load computes nothing between them.
            pModel = persos.FirstOrDefault(x => x.Property == nameof(Montant));
            Montant = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(PrixUnitaire));
            PrixUnitaire = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(QuantiteAchatVente));
            QuantiteAchatVente = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(QuantiteReintegree));
            QuantiteReintegree = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(RefExterne));
            RefExterne = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(Remise));
            Remise = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(Ressource));
            Ressource = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(SensStock));
            SensStock = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(TauxHoraire));
            TauxHoraire = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(TypeAchatVente));
            TypeAchatVente = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(TypeMouvement));
            TypeMouvement = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(UniteAchatVente));
            UniteAchatVente = new PersonnalisationViewModel(pModel, this.ReadOnly);

            // Note, Realise and SousLigneDepenseDB come after the alphabetical run; no step reads
            // another's result, so this position only makes their setters run last.
            pModel = persos.FirstOrDefault(x => x.Property == nameof(Note));
            Note = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(Realise));
            Realise = new PersonnalisationViewModel(pModel, this.ReadOnly);

            // 34 scans of one list: with 80 stored entries Load does at most 34 × 80 = 2,720
            // Property comparisons, each a full string equality test.
            pModel = persos.FirstOrDefault(x => x.Property == nameof(SousLigneDepenseDB));
            SousLigneDepenseDB = new PersonnalisationViewModel(pModel, this.ReadOnly);
        }
    }
}
