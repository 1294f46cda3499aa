/*
 * Holds one PersonnalisationViewModel per named property of the class and fills them from a flat
 * list of PersonnalisationModel records. Each of the 41 backing fields starts with a
 * default-constructed wrapper, so every property returns a non-null object even before anything is
 * loaded. Load first runs the base class's Load, then looks up each property's record by its
 * Property value. It builds a new wrapper from that record and the inherited ReadOnly value, and
 * assigns it through the public setter. The string looked up for each property is its own C# name,
 * so the link between a record and a property rests only on that literal.
 */
using System.Collections.Generic;
using System.Linq;

namespace evrenix.mobility.Touch.ViewModels.Common
{
    /// <summary>
    /// Adds no logic beyond the base class's: each property is a plain get/SetProperty pair over
    /// its field, and all population happens in Load.
    /// </summary>
    public class PersonnalisationLigneFactureVente : PersonnalisationObject
    {
        /// <summary>
        /// Field initializers give each wrapper a default instance, so code that binds or reads a
        /// property before Load runs gets an empty wrapper rather than null; Load later replaces
        /// each of these objects instead of changing them in place.
        /// </summary>
        private PersonnalisationViewModel _entete = new PersonnalisationViewModel();
        private PersonnalisationViewModel _article = new PersonnalisationViewModel();
        private PersonnalisationViewModel _magasin = new PersonnalisationViewModel();
        private PersonnalisationViewModel _typeAchatVente = new PersonnalisationViewModel();
        private PersonnalisationViewModel _dateAchatVente = new PersonnalisationViewModel();
        private PersonnalisationViewModel _referenceFabricant = new PersonnalisationViewModel();
        private PersonnalisationViewModel _referenceFournisseur = new PersonnalisationViewModel();
        private PersonnalisationViewModel _quantiteAchatVente = new PersonnalisationViewModel();
        private PersonnalisationViewModel _uniteAchatVente = new PersonnalisationViewModel();
        private PersonnalisationViewModel _vuEnUniteDeStock = new PersonnalisationViewModel();
        private PersonnalisationViewModel _uniteStock = new PersonnalisationViewModel();
        private PersonnalisationViewModel _prixUnitaireDevise = new PersonnalisationViewModel();
        private PersonnalisationViewModel _prixUnitaire = new PersonnalisationViewModel();
        private PersonnalisationViewModel _devise = new PersonnalisationViewModel();
        private PersonnalisationViewModel _tauxDevise = new PersonnalisationViewModel();
        private PersonnalisationViewModel _montantDevise = new PersonnalisationViewModel();
        private PersonnalisationViewModel _montant = new PersonnalisationViewModel();
        private PersonnalisationViewModel _remise = new PersonnalisationViewModel();
        private PersonnalisationViewModel _imputationPersonne = new PersonnalisationViewModel();
        private PersonnalisationViewModel _acompte = new PersonnalisationViewModel();
        private PersonnalisationViewModel _montantTvaDevise = new PersonnalisationViewModel();
        private PersonnalisationViewModel _montantTva = new PersonnalisationViewModel();
        private PersonnalisationViewModel _montantAvoiriseDevise = new PersonnalisationViewModel();
        private PersonnalisationViewModel _aVentiler = new PersonnalisationViewModel();
        private PersonnalisationViewModel _port = new PersonnalisationViewModel();
        private PersonnalisationViewModel _imputationIntervention = new PersonnalisationViewModel();
        private PersonnalisationViewModel _imputationParc = new PersonnalisationViewModel();
        private PersonnalisationViewModel _imputationSectionBudgetaire = new PersonnalisationViewModel();
        private PersonnalisationViewModel _axeAnalytique = new PersonnalisationViewModel();
        private PersonnalisationViewModel _imputationSociete = new PersonnalisationViewModel();
        private PersonnalisationViewModel _imputationEtablissement = new PersonnalisationViewModel();
        private PersonnalisationViewModel _livraison = new PersonnalisationViewModel();
        private PersonnalisationViewModel _segmentMarche = new PersonnalisationViewModel();
        private PersonnalisationViewModel _designation = new PersonnalisationViewModel();
        private PersonnalisationViewModel _imputationCompteGeneral = new PersonnalisationViewModel();
        private PersonnalisationViewModel _compteTva = new PersonnalisationViewModel();
        private PersonnalisationViewModel _refExterne = new PersonnalisationViewModel();
        private PersonnalisationViewModel _dateTransfert = new PersonnalisationViewModel();
        private PersonnalisationViewModel _numeroOrdre = new PersonnalisationViewModel();
        private PersonnalisationViewModel _dateDerniereSynchro = new PersonnalisationViewModel();
        /// <summary>
        /// Libelle is the last of the 41 fields, and Load assigns it last; adding a field means
        /// adding a property, a lookup string and an assignment in Load, or the new field keeps its
        /// default wrapper.
        /// </summary>
        private PersonnalisationViewModel _libelle = new PersonnalisationViewModel();

        /// <summary>
        /// Leaves the fields at their initializer values, so a fresh instance holds default
        /// wrappers until Load is called.
        /// </summary>
        public PersonnalisationLigneFactureVente() { }

        /// <summary>
        /// Each setter hands its backing field by reference to the base class's SetProperty along
        /// with the new value; Load uses these setters, so whatever SetProperty does on assignment
        /// happens once per property on every load.
        /// </summary>
        public PersonnalisationViewModel Entete { get => _entete; set => SetProperty(ref _entete, value); }
        public PersonnalisationViewModel Article { get => _article; set => SetProperty(ref _article, value); }
        public PersonnalisationViewModel Magasin { get => _magasin; set => SetProperty(ref _magasin, value); }
        public PersonnalisationViewModel TypeAchatVente { get => _typeAchatVente; set => SetProperty(ref _typeAchatVente, value); }
        public PersonnalisationViewModel DateAchatVente { get => _dateAchatVente; set => SetProperty(ref _dateAchatVente, value); }
        public PersonnalisationViewModel ReferenceFabricant { get => _referenceFabricant; set => SetProperty(ref _referenceFabricant, value); }
        public PersonnalisationViewModel ReferenceFournisseur { get => _referenceFournisseur; set => SetProperty(ref _referenceFournisseur, value); }
        public PersonnalisationViewModel QuantiteAchatVente { get => _quantiteAchatVente; set => SetProperty(ref _quantiteAchatVente, value); }
        public PersonnalisationViewModel UniteAchatVente { get => _uniteAchatVente; set => SetProperty(ref _uniteAchatVente, value); }
        /// <summary>
        /// VuEnUniteDeStock, UniteStock and the currency pairs that follow are separate entries;
        /// each is matched to its own record and none is derived from another.
        /// </summary>
        public PersonnalisationViewModel VuEnUniteDeStock { get => _vuEnUniteDeStock; set => SetProperty(ref _vuEnUniteDeStock, value); }
        public PersonnalisationViewModel UniteStock { get => _uniteStock; set => SetProperty(ref _uniteStock, value); }
        public PersonnalisationViewModel PrixUnitaireDevise { get => _prixUnitaireDevise; set => SetProperty(ref _prixUnitaireDevise, value); }
        public PersonnalisationViewModel PrixUnitaire { get => _prixUnitaire; set => SetProperty(ref _prixUnitaire, value); }
        public PersonnalisationViewModel Devise { get => _devise; set => SetProperty(ref _devise, value); }
        public PersonnalisationViewModel TauxDevise { get => _tauxDevise; set => SetProperty(ref _tauxDevise, value); }
        public PersonnalisationViewModel MontantDevise { get => _montantDevise; set => SetProperty(ref _montantDevise, value); }
        public PersonnalisationViewModel Montant { get => _montant; set => SetProperty(ref _montant, value); }
        public PersonnalisationViewModel Remise { get => _remise; set => SetProperty(ref _remise, value); }
        public PersonnalisationViewModel ImputationPersonne { get => _imputationPersonne; set => SetProperty(ref _imputationPersonne, value); }
        public PersonnalisationViewModel Acompte { get => _acompte; set => SetProperty(ref _acompte, value); }
        public PersonnalisationViewModel MontantTvaDevise { get => _montantTvaDevise; set => SetProperty(ref _montantTvaDevise, value); }
        public PersonnalisationViewModel MontantTva { get => _montantTva; set => SetProperty(ref _montantTva, value); }
        public PersonnalisationViewModel MontantAvoiriseDevise { get => _montantAvoiriseDevise; set => SetProperty(ref _montantAvoiriseDevise, value); }
        /// <summary>
        /// AVentiler keeps its leading capital pair as written, and Load looks it up by the same
        /// spelling, so the record's Property value must read exactly AVentiler to be found.
        /// </summary>
        public PersonnalisationViewModel AVentiler { get => _aVentiler; set => SetProperty(ref _aVentiler, value); }
        public PersonnalisationViewModel Port { get => _port; set => SetProperty(ref _port, value); }
        public PersonnalisationViewModel ImputationIntervention { get => _imputationIntervention; set => SetProperty(ref _imputationIntervention, value); }
        public PersonnalisationViewModel ImputationParc { get => _imputationParc; set => SetProperty(ref _imputationParc, value); }
        public PersonnalisationViewModel ImputationSectionBudgetaire { get => _imputationSectionBudgetaire; set => SetProperty(ref _imputationSectionBudgetaire, value); }
        public PersonnalisationViewModel AxeAnalytique { get => _axeAnalytique; set => SetProperty(ref _axeAnalytique, value); }
        public PersonnalisationViewModel ImputationSociete { get => _imputationSociete; set => SetProperty(ref _imputationSociete, value); }
        public PersonnalisationViewModel ImputationEtablissement { get => _imputationEtablissement; set => SetProperty(ref _imputationEtablissement, value); }
        public PersonnalisationViewModel Livraison { get => _livraison; set => SetProperty(ref _livraison, value); }
        public PersonnalisationViewModel SegmentMarche { get => _segmentMarche; set => SetProperty(ref _segmentMarche, value); }
        public PersonnalisationViewModel Designation { get => _designation; set => SetProperty(ref _designation, value); }
        public PersonnalisationViewModel ImputationCompteGeneral { get => _imputationCompteGeneral; set => SetProperty(ref _imputationCompteGeneral, value); }
        public PersonnalisationViewModel CompteTva { get => _compteTva; set => SetProperty(ref _compteTva, value); }
        public PersonnalisationViewModel RefExterne { get => _refExterne; set => SetProperty(ref _refExterne, value); }
        public PersonnalisationViewModel DateTransfert { get => _dateTransfert; set => SetProperty(ref _dateTransfert, value); }
        public PersonnalisationViewModel NumeroOrdre { get => _numeroOrdre; set => SetProperty(ref _numeroOrdre, value); }
        public PersonnalisationViewModel DateDerniereSynchro { get => _dateDerniereSynchro; set => SetProperty(ref _dateDerniereSynchro, value); }
        public PersonnalisationViewModel Libelle { get => _libelle; set => SetProperty(ref _libelle, value); }

        /// <summary>
        /// Runs base.Load on the same list, then for each property takes the first record whose
        /// Property equals that property's name and wraps it. When two records share a Property
        /// value, only the earlier one in the list is used and the later one is ignored. When no
        /// record matches, FirstOrDefault yields null and that null is passed to the wrapper's
        /// constructor, so a missing entry is left to that constructor to handle. A null list does
        /// not get past the first lookup once base.Load returns, because FirstOrDefault throws
        /// ArgumentNullException on a null source.
        /// </summary>
        public override void Load(List<PersonnalisationModel> persos)
        {
            // Runs before any wrapper is built, so the ReadOnly value read below is whatever it
            // holds after the base class has processed the list.
            base.Load(persos);
            // One local is reused for every lookup; each lookup overwrites it before it is used,
            // so no record carries over from one property to the next.
            PersonnalisationModel item = null;

            // Matching is by equality with the literal, not by prefix or containment; a record
            // whose Property reads Entete goes here, but one reading entete or Entete with
            // trailing spaces matches no property at all.
            item = persos.FirstOrDefault(x => x.Property == "Entete");
            // A new wrapper replaces the previous one on every call, so Load can be run again with
            // another list and all 41 properties are rebuilt from it.
            Entete = new PersonnalisationViewModel(item, ReadOnly);

            item = persos.FirstOrDefault(x => x.Property == "Article");
            Article = new PersonnalisationViewModel(item, ReadOnly);

            item = persos.FirstOrDefault(x => x.Property == "Magasin");
            Magasin = new PersonnalisationViewModel(item, ReadOnly);

            item = persos.FirstOrDefault(x => x.Property == "TypeAchatVente");
            TypeAchatVente = new PersonnalisationViewModel(item, ReadOnly);

            item = persos.FirstOrDefault(x => x.Property == "DateAchatVente");
            DateAchatVente = new PersonnalisationViewModel(item, ReadOnly);

            item = persos.FirstOrDefault(x => x.Property == "ReferenceFabricant");
            ReferenceFabricant = new PersonnalisationViewModel(item, ReadOnly);

            item = persos.FirstOrDefault(x => x.Property == "ReferenceFournisseur");
            ReferenceFournisseur = new PersonnalisationViewModel(item, ReadOnly);

            item = persos.FirstOrDefault(x => x.Property == "QuantiteAchatVente");
            QuantiteAchatVente = new PersonnalisationViewModel(item, ReadOnly);

            item = persos.FirstOrDefault(x => x.Property == "UniteAchatVente");
            UniteAchatVente = new PersonnalisationViewModel(item, ReadOnly);

            item = persos.FirstOrDefault(x => x.Property == "VuEnUniteDeStock");
            VuEnUniteDeStock = new PersonnalisationViewModel(item, ReadOnly);

            item = persos.FirstOrDefault(x => x.Property == "UniteStock");
            UniteStock = new PersonnalisationViewModel(item, ReadOnly);

            item = persos.FirstOrDefault(x => x.Property == "PrixUnitaireDevise");
            PrixUnitaireDevise = new PersonnalisationViewModel(item, ReadOnly);

            // Equality keeps the pairs apart: for a list holding PrixUnitaireDevise and
            // PrixUnitaire records, this lookup returns only the PrixUnitaire record, while the
            // lookup above took the Devise one.
            item = persos.FirstOrDefault(x => x.Property == "PrixUnitaire");
            PrixUnitaire = new PersonnalisationViewModel(item, ReadOnly);

            item = persos.FirstOrDefault(x => x.Property == "Devise");
            Devise = new PersonnalisationViewModel(item, ReadOnly);

            item = persos.FirstOrDefault(x => x.Property == "TauxDevise");
            TauxDevise = new PersonnalisationViewModel(item, ReadOnly);

            item = persos.FirstOrDefault(x => x.Property == "MontantDevise");
            MontantDevise = new PersonnalisationViewModel(item, ReadOnly);

            // Only a record with Property exactly Montant matches; MontantDevise, MontantTva,
            // MontantTvaDevise and MontantAvoiriseDevise each fail this test and are picked up by
            // their own lookups.
            item = persos.FirstOrDefault(x => x.Property == "Montant");
            Montant = new PersonnalisationViewModel(item, ReadOnly);

            item = persos.FirstOrDefault(x => x.Property == "Remise");
            Remise = new PersonnalisationViewModel(item, ReadOnly);

            item = persos.FirstOrDefault(x => x.Property == "ImputationPersonne");
            ImputationPersonne = new PersonnalisationViewModel(item, ReadOnly);

            item = persos.FirstOrDefault(x => x.Property == "Acompte");
            Acompte = new PersonnalisationViewModel(item, ReadOnly);

            item = persos.FirstOrDefault(x => x.Property == "MontantTvaDevise");
            MontantTvaDevise = new PersonnalisationViewModel(item, ReadOnly);

            // As with Montant, the MontantTvaDevise record found just above is not matched here,
            // because MontantTvaDevise does not equal MontantTva.
            item = persos.FirstOrDefault(x => x.Property == "MontantTva");
            MontantTva = new PersonnalisationViewModel(item, ReadOnly);

            item = persos.FirstOrDefault(x => x.Property == "MontantAvoiriseDevise");
            MontantAvoiriseDevise = new PersonnalisationViewModel(item, ReadOnly);

            // The literal must be kept in step with the property name by hand; renaming the
            // property without this string leaves the lookup pointing at the old name and the
            // property gets a wrapper built from null.
            item = persos.FirstOrDefault(x => x.Property == "AVentiler");
            AVentiler = new PersonnalisationViewModel(item, ReadOnly);

            item = persos.FirstOrDefault(x => x.Property == "Port");
            Port = new PersonnalisationViewModel(item, ReadOnly);

            item = persos.FirstOrDefault(x => x.Property == "ImputationIntervention");
            ImputationIntervention = new PersonnalisationViewModel(item, ReadOnly);

            item = persos.FirstOrDefault(x => x.Property == "ImputationParc");
            ImputationParc = new PersonnalisationViewModel(item, ReadOnly);

            item = persos.FirstOrDefault(x => x.Property == "ImputationSectionBudgetaire");
            ImputationSectionBudgetaire = new PersonnalisationViewModel(item, ReadOnly);

            item = persos.FirstOrDefault(x => x.Property == "AxeAnalytique");
            AxeAnalytique = new PersonnalisationViewModel(item, ReadOnly);

            item = persos.FirstOrDefault(x => x.Property == "ImputationSociete");
            ImputationSociete = new PersonnalisationViewModel(item, ReadOnly);

            item = persos.FirstOrDefault(x => x.Property == "ImputationEtablissement");
            ImputationEtablissement = new PersonnalisationViewModel(item, ReadOnly);

            item = persos.FirstOrDefault(x => x.Property == "Livraison");
            Livraison = new PersonnalisationViewModel(item, ReadOnly);

            item = persos.FirstOrDefault(x => x.Property == "SegmentMarche");
            SegmentMarche = new PersonnalisationViewModel(item, ReadOnly);

            // Designation and Libelle are distinct entries with their own lookups, so a record for
            // one never fills the other.
            item = persos.FirstOrDefault(x => x.Property == "Designation");
            Designation = new PersonnalisationViewModel(item, ReadOnly);

            item = persos.FirstOrDefault(x => x.Property == "ImputationCompteGeneral");
            ImputationCompteGeneral = new PersonnalisationViewModel(item, ReadOnly);

            item = persos.FirstOrDefault(x => x.Property == "CompteTva");
            CompteTva = new PersonnalisationViewModel(item, ReadOnly);

            item = persos.FirstOrDefault(x => x.Property == "RefExterne");
            RefExterne = new PersonnalisationViewModel(item, ReadOnly);

            item = persos.FirstOrDefault(x => x.Property == "DateTransfert");
            DateTransfert = new PersonnalisationViewModel(item, ReadOnly);

            item = persos.FirstOrDefault(x => x.Property == "NumeroOrdre");
            NumeroOrdre = new PersonnalisationViewModel(item, ReadOnly);

            // DateDerniereSynchro is looked up like every other entry; its value comes from the
            // list, not from any clock or sync state in this class.
            item = persos.FirstOrDefault(x => x.Property == "DateDerniereSynchro");
            DateDerniereSynchro = new PersonnalisationViewModel(item, ReadOnly);

            item = persos.FirstOrDefault(x => x.Property == "Libelle");
            // This is the last of the 41 assignments, so once it runs every property holds a
            // wrapper built during this call, whether or not the list had a record for it.
            Libelle = new PersonnalisationViewModel(item, ReadOnly);
        }
    }
}
