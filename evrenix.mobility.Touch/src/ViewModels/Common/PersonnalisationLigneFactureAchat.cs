/*
 * Holds 43 PersonnalisationViewModel entries, one for each public property of this class, and
 * rebuilds them from a flat list of PersonnalisationModel records keyed by their Property string.
 * Each field starts out as a parameterless instance, so every property is non-null before any
 * load. Load first passes the whole list to the base class. It then builds each entry in turn from
 * the first record whose Property equals that entry's property name, together with the ReadOnly
 * value current at that moment. Every replacement goes through the inherited SetProperty, the same
 * path an outside assignment takes, and each new call to Load rebuilds all 43 entries from the
 * list it is given.
 */
namespace evrenix.mobility.Touch.ViewModels.Common
{
    using System.Collections.Generic;
    using System.Linq;
    /// <summary>
    /// Load, ReadOnly and SetProperty come from PersonnalisationObject. This class adds only the
    /// per-property entries and the name-based lookup that fills them.
    /// </summary>
    public class PersonnalisationLigneFactureAchat :PersonnalisationObject
    {
        #region Fields

        /// <summary>
        /// Each field is initialised with a parameterless instance, so reading a property before
        /// Load never returns null. Load assigns new instances rather than changing these ones, so
        /// code that kept a reference to a default still holds that default after loading.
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
        private PersonnalisationViewModel _factureDeVentilation = new PersonnalisationViewModel();
        private PersonnalisationViewModel _erreurFournisseur = new PersonnalisationViewModel();
        private PersonnalisationViewModel _imputationIntervention = new PersonnalisationViewModel();
        private PersonnalisationViewModel _imputationParc = new PersonnalisationViewModel();
        private PersonnalisationViewModel _imputationSectionBudgetaire = new PersonnalisationViewModel();
        private PersonnalisationViewModel _axeAnalytique = new PersonnalisationViewModel();
        private PersonnalisationViewModel _imputationSociete = new PersonnalisationViewModel();
        private PersonnalisationViewModel _imputationEtablissement = new PersonnalisationViewModel();
        private PersonnalisationViewModel _imputationCompteGeneral = new PersonnalisationViewModel();
        private PersonnalisationViewModel _compteTva = new PersonnalisationViewModel();
        private PersonnalisationViewModel _designation = new PersonnalisationViewModel();
        private PersonnalisationViewModel _refExterne = new PersonnalisationViewModel();
        private PersonnalisationViewModel _dateTransfert = new PersonnalisationViewModel();
        private PersonnalisationViewModel _commande = new PersonnalisationViewModel();
        private PersonnalisationViewModel _ligneCommande = new PersonnalisationViewModel();
        private PersonnalisationViewModel _livraison = new PersonnalisationViewModel();
        private PersonnalisationViewModel _ligneLivraison = new PersonnalisationViewModel();
        private PersonnalisationViewModel _dateDerniereSynchro = new PersonnalisationViewModel();
        /// <summary>
        /// This is the last of the 43 entries. Adding an entry takes a field here, a property below
        /// and a matching lookup in Load. Without the lookup, the entry keeps its parameterless
        /// default through every load.
        /// </summary>
        private PersonnalisationViewModel _libelle = new PersonnalisationViewModel();
        #endregion

        #region Properties
        /// <summary>
        /// Each setter assigns through SetProperty instead of writing the field directly, so
        /// whatever that inherited helper does on assignment also happens when Load replaces an
        /// entry. The setters are public, so a caller can swap an entry after loading, but the next
        /// Load overwrites it.
        /// </summary>
        public PersonnalisationViewModel Entete { get { return _entete; } set { this.SetProperty(ref _entete, value); } }
        public PersonnalisationViewModel Article { get { return _article; } set { this.SetProperty(ref _article, value); } }
        public PersonnalisationViewModel Magasin { get { return _magasin; } set { this.SetProperty(ref _magasin, value); } }
        public PersonnalisationViewModel TypeAchatVente { get { return _typeAchatVente; } set { this.SetProperty(ref _typeAchatVente, value); } }
        public PersonnalisationViewModel DateAchatVente { get { return _dateAchatVente; } set { this.SetProperty(ref _dateAchatVente, value); } }
        public PersonnalisationViewModel ReferenceFabricant { get { return _referenceFabricant; } set { this.SetProperty(ref _referenceFabricant, value); } }
        public PersonnalisationViewModel ReferenceFournisseur { get { return _referenceFournisseur; } set { this.SetProperty(ref _referenceFournisseur, value); } }
        public PersonnalisationViewModel QuantiteAchatVente { get { return _quantiteAchatVente; } set { this.SetProperty(ref _quantiteAchatVente, value); } }
        public PersonnalisationViewModel UniteAchatVente { get { return _uniteAchatVente; } set { this.SetProperty(ref _uniteAchatVente, value); } }
        public PersonnalisationViewModel VuEnUniteDeStock { get { return _vuEnUniteDeStock; } set { this.SetProperty(ref _vuEnUniteDeStock, value); } }
        public PersonnalisationViewModel UniteStock { get { return _uniteStock; } set { this.SetProperty(ref _uniteStock, value); } }
        public PersonnalisationViewModel PrixUnitaireDevise { get { return _prixUnitaireDevise; } set { this.SetProperty(ref _prixUnitaireDevise, value); } }
        public PersonnalisationViewModel PrixUnitaire { get { return _prixUnitaire; } set { this.SetProperty(ref _prixUnitaire, value); } }
        public PersonnalisationViewModel Devise { get { return _devise; } set { this.SetProperty(ref _devise, value); } }
        public PersonnalisationViewModel TauxDevise { get { return _tauxDevise; } set { this.SetProperty(ref _tauxDevise, value); } }
        public PersonnalisationViewModel MontantDevise { get { return _montantDevise; } set { this.SetProperty(ref _montantDevise, value); } }
        public PersonnalisationViewModel Montant { get { return _montant; } set { this.SetProperty(ref _montant, value); } }
        public PersonnalisationViewModel Remise { get { return _remise; } set { this.SetProperty(ref _remise, value); } }
        public PersonnalisationViewModel ImputationPersonne { get { return _imputationPersonne; } set { this.SetProperty(ref _imputationPersonne, value); } }
        public PersonnalisationViewModel Acompte { get { return _acompte; } set { this.SetProperty(ref _acompte, value); } }
        public PersonnalisationViewModel MontantTvaDevise { get { return _montantTvaDevise; } set { this.SetProperty(ref _montantTvaDevise, value); } }
        public PersonnalisationViewModel MontantTva { get { return _montantTva; } set { this.SetProperty(ref _montantTva, value); } }
        public PersonnalisationViewModel MontantAvoiriseDevise { get { return _montantAvoiriseDevise; } set { this.SetProperty(ref _montantAvoiriseDevise, value); } }
        public PersonnalisationViewModel AVentiler { get { return _aVentiler; } set { this.SetProperty(ref _aVentiler, value); } }
        public PersonnalisationViewModel FactureDeVentilation { get { return _factureDeVentilation; } set { this.SetProperty(ref _factureDeVentilation, value); } }
        public PersonnalisationViewModel ErreurFournisseur { get { return _erreurFournisseur; } set { this.SetProperty(ref _erreurFournisseur, value); } }
        public PersonnalisationViewModel ImputationIntervention { get { return _imputationIntervention; } set { this.SetProperty(ref _imputationIntervention, value); } }
        public PersonnalisationViewModel ImputationParc { get { return _imputationParc; } set { this.SetProperty(ref _imputationParc, value); } }
        public PersonnalisationViewModel ImputationSectionBudgetaire { get { return _imputationSectionBudgetaire; } set { this.SetProperty(ref _imputationSectionBudgetaire, value); } }
        public PersonnalisationViewModel AxeAnalytique { get { return _axeAnalytique; } set { this.SetProperty(ref _axeAnalytique, value); } }
        public PersonnalisationViewModel ImputationSociete { get { return _imputationSociete; } set { this.SetProperty(ref _imputationSociete, value); } }
        public PersonnalisationViewModel ImputationEtablissement { get { return _imputationEtablissement; } set { this.SetProperty(ref _imputationEtablissement, value); } }
        public PersonnalisationViewModel ImputationCompteGeneral { get { return _imputationCompteGeneral; } set { this.SetProperty(ref _imputationCompteGeneral, value); } }
        public PersonnalisationViewModel CompteTva { get { return _compteTva; } set { this.SetProperty(ref _compteTva, value); } }
        public PersonnalisationViewModel Designation { get { return _designation; } set { this.SetProperty(ref _designation, value); } }
        public PersonnalisationViewModel RefExterne { get { return _refExterne; } set { this.SetProperty(ref _refExterne, value); } }
        public PersonnalisationViewModel DateTransfert { get { return _dateTransfert; } set { this.SetProperty(ref _dateTransfert, value); } }
        public PersonnalisationViewModel Commande { get { return _commande; } set { this.SetProperty(ref _commande, value); } }
        public PersonnalisationViewModel LigneCommande { get { return _ligneCommande; } set { this.SetProperty(ref _ligneCommande, value); } }
        public PersonnalisationViewModel Livraison { get { return _livraison; } set { this.SetProperty(ref _livraison, value); } }
        public PersonnalisationViewModel LigneLivraison { get { return _ligneLivraison; } set { this.SetProperty(ref _ligneLivraison, value); } }
        public PersonnalisationViewModel DateDerniereSynchro { get { return _dateDerniereSynchro; } set { this.SetProperty(ref _dateDerniereSynchro, value); } }
        public PersonnalisationViewModel Libelle { get { return _libelle; } set { this.SetProperty(ref _libelle, value); } }
        #endregion

        #region Methods
        /// <summary>
        /// Rebuilds every entry from persos. Each lookup is a separate linear scan with
        /// FirstOrDefault, so a list of n records costs up to 43·n comparisons; with n = 50 that is
        /// at most 2,150. A null persos throws ArgumentNullException at the first FirstOrDefault,
        /// unless base.Load has already stopped on it.
        /// </summary>
        public override void Load(List<PersonnalisationModel> persos)
        {
            // base.Load runs before any entry is built. Any state it sets, ReadOnly included, is
            // therefore in place when this.ReadOnly is read for each new view model below. Moving
            // this call after the lookups would build the entries with the ReadOnly value from
            // before the base load.
            base.Load(persos);

            // One variable carries each match to the next constructor. It is reassigned before
            // every use, so a result never leaks from one key into the next, even when a key has
            // no match.
            PersonnalisationModel perso = null;
            // Keys are compared with string ==, which is ordinal and case-sensitive, so a record
            // with Property "entete" is not matched. When several records share a key, only the
            // first in list order is used. When none matches, perso is null, is passed to the
            // constructor as it is, and the entry is still replaced.
            perso = persos.FirstOrDefault(x => x.Property == "Entete");
            // ReadOnly is read again at every construction, so each entry takes whatever value it
            // holds at that point in the sequence.
            this.Entete = new PersonnalisationViewModel(perso, this.ReadOnly);
            perso = persos.FirstOrDefault(x => x.Property == "Article");
            this.Article = new PersonnalisationViewModel(perso, this.ReadOnly);
            perso = persos.FirstOrDefault(x => x.Property == "Magasin");
            this.Magasin = new PersonnalisationViewModel(perso, this.ReadOnly);
            // The keys are string literals, not nameof expressions, so renaming a property does
            // not rename its key. After such a rename the lookup finds nothing, and that entry is
            // built from null on every load.
            perso = persos.FirstOrDefault(x => x.Property == "TypeAchatVente");
            this.TypeAchatVente = new PersonnalisationViewModel(perso, this.ReadOnly);
            perso = persos.FirstOrDefault(x => x.Property == "DateAchatVente");
            this.DateAchatVente = new PersonnalisationViewModel(perso, this.ReadOnly);
            perso = persos.FirstOrDefault(x => x.Property == "ReferenceFabricant");
            this.ReferenceFabricant = new PersonnalisationViewModel(perso, this.ReadOnly);
            perso = persos.FirstOrDefault(x => x.Property == "ReferenceFournisseur");
            this.ReferenceFournisseur = new PersonnalisationViewModel(perso, this.ReadOnly);
            perso = persos.FirstOrDefault(x => x.Property == "QuantiteAchatVente");
            this.QuantiteAchatVente = new PersonnalisationViewModel(perso, this.ReadOnly);
            perso = persos.FirstOrDefault(x => x.Property == "UniteAchatVente");
            this.UniteAchatVente = new PersonnalisationViewModel(perso, this.ReadOnly);
            perso = persos.FirstOrDefault(x => x.Property == "VuEnUniteDeStock");
            this.VuEnUniteDeStock = new PersonnalisationViewModel(perso, this.ReadOnly);
            perso = persos.FirstOrDefault(x => x.Property == "UniteStock");
            this.UniteStock = new PersonnalisationViewModel(perso, this.ReadOnly);
            perso = persos.FirstOrDefault(x => x.Property == "PrixUnitaireDevise");
            this.PrixUnitaireDevise = new PersonnalisationViewModel(perso, this.ReadOnly);
            // Equality is exact, so "PrixUnitaire" does not pick up a record for
            // "PrixUnitaireDevise", even though one name begins with the other. The same holds for
            // Montant and MontantDevise, and for MontantTva and MontantTvaDevise.
            perso = persos.FirstOrDefault(x => x.Property == "PrixUnitaire");
            this.PrixUnitaire = new PersonnalisationViewModel(perso, this.ReadOnly);
            perso = persos.FirstOrDefault(x => x.Property == "Devise");
            this.Devise = new PersonnalisationViewModel(perso, this.ReadOnly);
            perso = persos.FirstOrDefault(x => x.Property == "TauxDevise");
            this.TauxDevise = new PersonnalisationViewModel(perso, this.ReadOnly);
            perso = persos.FirstOrDefault(x => x.Property == "MontantDevise");
            this.MontantDevise = new PersonnalisationViewModel(perso, this.ReadOnly);
            // Montant is looked up after MontantDevise, but the order of lookups does not affect
            // results. Each scan starts from the head of persos, and no lookup changes the list or
            // removes the record it found.
            perso = persos.FirstOrDefault(x => x.Property == "Montant");
            this.Montant = new PersonnalisationViewModel(perso, this.ReadOnly);
            perso = persos.FirstOrDefault(x => x.Property == "Remise");
            this.Remise = new PersonnalisationViewModel(perso, this.ReadOnly);
            perso = persos.FirstOrDefault(x => x.Property == "ImputationPersonne");
            this.ImputationPersonne = new PersonnalisationViewModel(perso, this.ReadOnly);
            perso = persos.FirstOrDefault(x => x.Property == "Acompte");
            this.Acompte = new PersonnalisationViewModel(perso, this.ReadOnly);
            perso = persos.FirstOrDefault(x => x.Property == "MontantTvaDevise");
            this.MontantTvaDevise = new PersonnalisationViewModel(perso, this.ReadOnly);
            perso = persos.FirstOrDefault(x => x.Property == "MontantTva");
            this.MontantTva = new PersonnalisationViewModel(perso, this.ReadOnly);
            perso = persos.FirstOrDefault(x => x.Property == "MontantAvoiriseDevise");
            this.MontantAvoiriseDevise = new PersonnalisationViewModel(perso, this.ReadOnly);
            // The key is written with an upper-case A, matching the property name AVentiler. A
            // record spelled like the field, "aVentiler", would not match and would leave this
            // entry built from null.
            perso = persos.FirstOrDefault(x => x.Property == "AVentiler");
            this.AVentiler = new PersonnalisationViewModel(perso, this.ReadOnly);
            perso = persos.FirstOrDefault(x => x.Property == "FactureDeVentilation");
            this.FactureDeVentilation = new PersonnalisationViewModel(perso, this.ReadOnly);
            perso = persos.FirstOrDefault(x => x.Property == "ErreurFournisseur");
            this.ErreurFournisseur = new PersonnalisationViewModel(perso, this.ReadOnly);
            perso = persos.FirstOrDefault(x => x.Property == "ImputationIntervention");
            this.ImputationIntervention = new PersonnalisationViewModel(perso, this.ReadOnly);
            perso = persos.FirstOrDefault(x => x.Property == "ImputationParc");
            this.ImputationParc = new PersonnalisationViewModel(perso, this.ReadOnly);
            perso = persos.FirstOrDefault(x => x.Property == "ImputationSectionBudgetaire");
            this.ImputationSectionBudgetaire = new PersonnalisationViewModel(perso, this.ReadOnly);
            perso = persos.FirstOrDefault(x => x.Property == "AxeAnalytique");
            this.AxeAnalytique = new PersonnalisationViewModel(perso, this.ReadOnly);
            perso = persos.FirstOrDefault(x => x.Property == "ImputationSociete");
            this.ImputationSociete = new PersonnalisationViewModel(perso, this.ReadOnly);
            perso = persos.FirstOrDefault(x => x.Property == "ImputationEtablissement");
            this.ImputationEtablissement = new PersonnalisationViewModel(perso, this.ReadOnly);
            // ImputationCompteGeneral and CompteTva are matched independently. Because comparison
            // covers the whole string, a record for one never satisfies the other, even though
            // both names contain "Compte".
            perso = persos.FirstOrDefault(x => x.Property == "ImputationCompteGeneral");
            this.ImputationCompteGeneral = new PersonnalisationViewModel(perso, this.ReadOnly);
            perso = persos.FirstOrDefault(x => x.Property == "CompteTva");
            this.CompteTva = new PersonnalisationViewModel(perso, this.ReadOnly);
            perso = persos.FirstOrDefault(x => x.Property == "Designation");
            this.Designation = new PersonnalisationViewModel(perso, this.ReadOnly);
            perso = persos.FirstOrDefault(x => x.Property == "RefExterne");
            this.RefExterne = new PersonnalisationViewModel(perso, this.ReadOnly);
            perso = persos.FirstOrDefault(x => x.Property == "DateTransfert");
            this.DateTransfert = new PersonnalisationViewModel(perso, this.ReadOnly);
            perso = persos.FirstOrDefault(x => x.Property == "Commande");
            this.Commande = new PersonnalisationViewModel(perso, this.ReadOnly);
            perso = persos.FirstOrDefault(x => x.Property == "LigneCommande");
            this.LigneCommande = new PersonnalisationViewModel(perso, this.ReadOnly);
            perso = persos.FirstOrDefault(x => x.Property == "Livraison");
            this.Livraison = new PersonnalisationViewModel(perso, this.ReadOnly);
            perso = persos.FirstOrDefault(x => x.Property == "LigneLivraison");
            this.LigneLivraison = new PersonnalisationViewModel(perso, this.ReadOnly);
            perso = persos.FirstOrDefault(x => x.Property == "DateDerniereSynchro");
            // By this point every earlier entry holds an instance created during this call. None
            // of the parameterless defaults from the field initializers remain among them.
            this.DateDerniereSynchro = new PersonnalisationViewModel(perso, this.ReadOnly);
            // Libelle is the last lookup. Records whose Property matches none of the 43 keys are
            // ignored here, although base.Load has already received the full list, unmatched
            // records included.
            perso = persos.FirstOrDefault(x => x.Property == "Libelle");
            this.Libelle = new PersonnalisationViewModel(perso, this.ReadOnly);
            
        }        
        #endregion
    }
}
