/*
 * Holds one PersonnalisationViewModel per establishment field and rebuilds all of them from a flat
 * list of stored PersonnalisationModel entries. Load first passes the list to the base class.
 * Then, for each field, it takes the first entry whose Property string equals that field's
 * property name and wraps it, together with the object's ReadOnly flag, in a fresh view model
 * assigned through the property setter. Until Load runs, every property holds the parameterless
 * instance from its field initializer, so none of them reads as null. The backing fields are
 * private and are changed after construction only through the setters, each of which calls the
 * inherited SetProperty.
 */
using System.Collections.Generic;
using System.Linq;

namespace evrenix.mobility.Touch.ViewModels.Common
{
    /// <summary>
    /// Personnalisation des champs de etablissement: one entry per field the form reads.
    /// </summary>
    public class PersonnalisationEtablissement : PersonnalisationObject
    {
        /// <summary>
        /// Every field starts as a parameterless PersonnalisationViewModel, so the getters return
        /// an object even if Load is never called. Load replaces each of these with a new instance
        /// built from the stored list.
        /// </summary>
        private PersonnalisationViewModel _aDIArticleStockeAutorise = new PersonnalisationViewModel();
        private PersonnalisationViewModel _adresse1 = new PersonnalisationViewModel();
        private PersonnalisationViewModel _adresse2 = new PersonnalisationViewModel();
        private PersonnalisationViewModel _adresse3 = new PersonnalisationViewModel();
        /// <summary>
        /// Each backing field pairs with exactly one property and one lookup in Load. The three
        /// must stay in step, because the property name is also the key that Load searches for.
        /// </summary>
        private PersonnalisationViewModel _adresseFacturationClient = new PersonnalisationViewModel();
        private PersonnalisationViewModel _articleMainOeuvre = new PersonnalisationViewModel();
        private PersonnalisationViewModel _capitalSocial = new PersonnalisationViewModel();
        private PersonnalisationViewModel _code = new PersonnalisationViewModel();
        private PersonnalisationViewModel _codeNAF = new PersonnalisationViewModel();
        private PersonnalisationViewModel _codePostal = new PersonnalisationViewModel();
        private PersonnalisationViewModel _conditionsPaiementAchat = new PersonnalisationViewModel();
        private PersonnalisationViewModel _conditionsPaiementClient = new PersonnalisationViewModel();
        private PersonnalisationViewModel _conditionsPaiementFour = new PersonnalisationViewModel();
        private PersonnalisationViewModel _conditionsPaiementGest = new PersonnalisationViewModel();
        private PersonnalisationViewModel _dateDerniereSynchro = new PersonnalisationViewModel();
        private PersonnalisationViewModel _deviseFournisseur = new PersonnalisationViewModel();
        private PersonnalisationViewModel _etablissementClient = new PersonnalisationViewModel();
        private PersonnalisationViewModel _etablissementGroupe = new PersonnalisationViewModel();
        private PersonnalisationViewModel _etablissementPrincipal = new PersonnalisationViewModel();
        private PersonnalisationViewModel _etablissementSociete = new PersonnalisationViewModel();
        private PersonnalisationViewModel _fax = new PersonnalisationViewModel();
        private PersonnalisationViewModel _imputDirecteSectionAutorisee = new PersonnalisationViewModel();
        private PersonnalisationViewModel _imputationDirecteParcAutorisee = new PersonnalisationViewModel();
        /// <summary>
        /// Latitude and Longitude are separate fields with separate keys, so one can be filled from
        /// the list while the other stays on the default model.
        /// </summary>
        private PersonnalisationViewModel _latitude = new PersonnalisationViewModel();
        private PersonnalisationViewModel _libelle = new PersonnalisationViewModel();
        private PersonnalisationViewModel _longitude = new PersonnalisationViewModel();
        private PersonnalisationViewModel _modeReglementAchat = new PersonnalisationViewModel();
        private PersonnalisationViewModel _modeReglementClient = new PersonnalisationViewModel();
        private PersonnalisationViewModel _modeReglementFournisseur = new PersonnalisationViewModel();
        private PersonnalisationViewModel _modeReglementGestionnaire = new PersonnalisationViewModel();
        private PersonnalisationViewModel _nom = new PersonnalisationViewModel();
        private PersonnalisationViewModel _note = new PersonnalisationViewModel();
        private PersonnalisationViewModel _noteSecurise = new PersonnalisationViewModel();
        /// <summary>
        /// The three Numero fields are looked up independently. A stored entry for one of them
        /// never fills another, because the key must match the whole name.
        /// </summary>
        private PersonnalisationViewModel _numeroEtablissement = new PersonnalisationViewModel();
        private PersonnalisationViewModel _numeroIntraComm = new PersonnalisationViewModel();
        private PersonnalisationViewModel _numeroSociete = new PersonnalisationViewModel();
        private PersonnalisationViewModel _pays = new PersonnalisationViewModel();
        private PersonnalisationViewModel _qteStockHeuresTeleAssistance = new PersonnalisationViewModel();
        private PersonnalisationViewModel _qualiteGeocodage = new PersonnalisationViewModel();
        private PersonnalisationViewModel _refExterne = new PersonnalisationViewModel();
        private PersonnalisationViewModel _sectionBudgetaireRegul = new PersonnalisationViewModel();
        private PersonnalisationViewModel _telephone = new PersonnalisationViewModel();
        private PersonnalisationViewModel _ville = new PersonnalisationViewModel();

        /// <summary>
        /// Constructeur
        /// </summary>
        public PersonnalisationEtablissement()
        {
        }

        /// <summary>
        /// Load finds this field's entry by comparing against nameof(ADIArticleStockeAutorise), so
        /// the property name is the lookup key. Renaming the property changes which stored entry it
        /// matches, and entries saved under the old name stop applying without any error.
        /// </summary>
        public PersonnalisationViewModel ADIArticleStockeAutorise
        {
            get { return _aDIArticleStockeAutorise; }
            // Writes go through the inherited SetProperty instead of assigning the field directly,
            // so whatever that helper does on a change also happens when Load swaps in a new view
            // model. Every setter below follows the same pattern.
            set { SetProperty(ref _aDIArticleStockeAutorise, value); }
        }

        /// <summary>
        /// Adresse1, Adresse2 and Adresse3 each have their own key. The match is exact, so an entry
        /// stored under "Adresse" would fill none of them.
        /// </summary>
        public PersonnalisationViewModel Adresse1
        {
            get { return _adresse1; }
            set { SetProperty(ref _adresse1, value); }
        }

        public PersonnalisationViewModel Adresse2
        {
            get { return _adresse2; }
            set { SetProperty(ref _adresse2, value); }
        }

        public PersonnalisationViewModel Adresse3
        {
            get { return _adresse3; }
            set { SetProperty(ref _adresse3, value); }
        }

        /// <summary>
        /// This key is compared as a whole. An entry named "AdresseFacturation" would not fill this
        /// field, and neither would an entry named for any of the Adresse1 to Adresse3 fields.
        /// </summary>
        public PersonnalisationViewModel AdresseFacturationClient
        {
            get { return _adresseFacturationClient; }
            set { SetProperty(ref _adresseFacturationClient, value); }
        }

        public PersonnalisationViewModel ArticleMainOeuvre
        {
            get { return _articleMainOeuvre; }
            set { SetProperty(ref _articleMainOeuvre, value); }
        }

        public PersonnalisationViewModel CapitalSocial
        {
            get { return _capitalSocial; }
            set { SetProperty(ref _capitalSocial, value); }
        }

        /// <summary>
        /// The key is the plain word "Code". The comparison is case-sensitive, so an entry stored
        /// as "code" or "CODE" leaves this field on the default model.
        /// </summary>
        public PersonnalisationViewModel Code
        {
            get { return _code; }
            set { SetProperty(ref _code, value); }
        }

        public PersonnalisationViewModel CodeNAF
        {
            get { return _codeNAF; }
            set { SetProperty(ref _codeNAF, value); }
        }

        public PersonnalisationViewModel CodePostal
        {
            get { return _codePostal; }
            set { SetProperty(ref _codePostal, value); }
        }

        public PersonnalisationViewModel ConditionsPaiementAchat
        {
            get { return _conditionsPaiementAchat; }
            set { SetProperty(ref _conditionsPaiementAchat, value); }
        }

        public PersonnalisationViewModel ConditionsPaiementClient
        {
            get { return _conditionsPaiementClient; }
            set { SetProperty(ref _conditionsPaiementClient, value); }
        }

        public PersonnalisationViewModel ConditionsPaiementFour
        {
            get { return _conditionsPaiementFour; }
            set { SetProperty(ref _conditionsPaiementFour, value); }
        }

        /// <summary>
        /// ConditionsPaiementFour and ConditionsPaiementGest are matched by these exact short
        /// names. An entry spelled out with the longer words used by the ModeReglement properties
        /// would not match them.
        /// </summary>
        public PersonnalisationViewModel ConditionsPaiementGest
        {
            get { return _conditionsPaiementGest; }
            set { SetProperty(ref _conditionsPaiementGest, value); }
        }

        public PersonnalisationViewModel DateDerniereSynchro
        {
            get { return _dateDerniereSynchro; }
            set { SetProperty(ref _dateDerniereSynchro, value); }
        }

        public PersonnalisationViewModel DeviseFournisseur
        {
            get { return _deviseFournisseur; }
            set { SetProperty(ref _deviseFournisseur, value); }
        }

        /// <summary>
        /// The four Etablissement properties are independent keys. Each lookup compares the
        /// complete string, so an entry for one never fills another.
        /// </summary>
        public PersonnalisationViewModel EtablissementClient
        {
            get { return _etablissementClient; }
            set { SetProperty(ref _etablissementClient, value); }
        }

        public PersonnalisationViewModel EtablissementGroupe
        {
            get { return _etablissementGroupe; }
            set { SetProperty(ref _etablissementGroupe, value); }
        }

        public PersonnalisationViewModel EtablissementPrincipal
        {
            get { return _etablissementPrincipal; }
            set { SetProperty(ref _etablissementPrincipal, value); }
        }

        public PersonnalisationViewModel EtablissementSociete
        {
            get { return _etablissementSociete; }
            set { SetProperty(ref _etablissementSociete, value); }
        }

        public PersonnalisationViewModel Fax
        {
            get { return _fax; }
            set { SetProperty(ref _fax, value); }
        }

        public PersonnalisationViewModel ImputDirecteSectionAutorisee
        {
            get { return _imputDirecteSectionAutorisee; }
            set { SetProperty(ref _imputDirecteSectionAutorisee, value); }
        }

        public PersonnalisationViewModel ImputationDirecteParcAutorisee
        {
            get { return _imputationDirecteParcAutorisee; }
            set { SetProperty(ref _imputationDirecteParcAutorisee, value); }
        }

        /// <summary>
        /// Like every other property, this one only exposes the view model. Any interpretation of
        /// coordinates happens elsewhere, not in this class.
        /// </summary>
        public PersonnalisationViewModel Latitude
        {
            get { return _latitude; }
            set { SetProperty(ref _latitude, value); }
        }

        public PersonnalisationViewModel Libelle
        {
            get { return _libelle; }
            set { SetProperty(ref _libelle, value); }
        }

        public PersonnalisationViewModel Longitude
        {
            get { return _longitude; }
            set { SetProperty(ref _longitude, value); }
        }

        public PersonnalisationViewModel ModeReglementAchat
        {
            get { return _modeReglementAchat; }
            set { SetProperty(ref _modeReglementAchat, value); }
        }

        public PersonnalisationViewModel ModeReglementClient
        {
            get { return _modeReglementClient; }
            set { SetProperty(ref _modeReglementClient, value); }
        }

        public PersonnalisationViewModel ModeReglementFournisseur
        {
            get { return _modeReglementFournisseur; }
            set { SetProperty(ref _modeReglementFournisseur, value); }
        }

        public PersonnalisationViewModel ModeReglementGestionnaire
        {
            get { return _modeReglementGestionnaire; }
            set { SetProperty(ref _modeReglementGestionnaire, value); }
        }

        /// <summary>
        /// Callers reading Nom before Load get the initializer's instance. After Load they get a
        /// different object, so a reference taken earlier is not updated.
        /// </summary>
        public PersonnalisationViewModel Nom
        {
            get { return _nom; }
            set { SetProperty(ref _nom, value); }
        }

        public PersonnalisationViewModel Note
        {
            get { return _note; }
            set { SetProperty(ref _note, value); }
        }

        public PersonnalisationViewModel NoteSecurise
        {
            get { return _noteSecurise; }
            set { SetProperty(ref _noteSecurise, value); }
        }

        public PersonnalisationViewModel NumeroEtablissement
        {
            get { return _numeroEtablissement; }
            set { SetProperty(ref _numeroEtablissement, value); }
        }

        public PersonnalisationViewModel NumeroIntraComm
        {
            get { return _numeroIntraComm; }
            set { SetProperty(ref _numeroIntraComm, value); }
        }

        public PersonnalisationViewModel NumeroSociete
        {
            get { return _numeroSociete; }
            set { SetProperty(ref _numeroSociete, value); }
        }

        public PersonnalisationViewModel Pays
        {
            get { return _pays; }
            set { SetProperty(ref _pays, value); }
        }

        public PersonnalisationViewModel QteStockHeuresTeleAssistance
        {
            get { return _qteStockHeuresTeleAssistance; }
            set { SetProperty(ref _qteStockHeuresTeleAssistance, value); }
        }

        public PersonnalisationViewModel QualiteGeocodage
        {
            get { return _qualiteGeocodage; }
            set { SetProperty(ref _qualiteGeocodage, value); }
        }

        /// <summary>
        /// Assigning this property from outside replaces the view model that Load built. The next
        /// Load call overwrites it again with a value derived from the list.
        /// </summary>
        public PersonnalisationViewModel RefExterne
        {
            get { return _refExterne; }
            set { SetProperty(ref _refExterne, value); }
        }

        public PersonnalisationViewModel SectionBudgetaireRegul
        {
            get { return _sectionBudgetaireRegul; }
            set { SetProperty(ref _sectionBudgetaireRegul, value); }
        }

        public PersonnalisationViewModel Telephone
        {
            get { return _telephone; }
            set { SetProperty(ref _telephone, value); }
        }

        /// <summary>
        /// This is the last property. A new field needs its own backing field, property and lookup
        /// in Load, or Load never fills it from the stored list.
        /// </summary>
        public PersonnalisationViewModel Ville
        {
            get { return _ville; }
            set { SetProperty(ref _ville, value); }
        }

        /// <summary>
        /// Initialise la personnalisation: each field takes the first stored entry of its name
        /// (defaults when there is none), read-only when the whole object is.
        /// </summary>
        public override void Load(List<PersonnalisationModel> persos)
        {
            // base.Load runs before any lookup, so the this.ReadOnly value read in every
            // constructor call below is whatever the base class leaves after seeing the list. If
            // this call were moved later, every field would be built with the flag as it stood
            // before.
            base.Load(persos);
            // A single variable is reused for every lookup. Each assignment overwrites it before
            // it is used, so no match carries over from one field to the next.
            PersonnalisationModel pModel;

            // FirstOrDefault scans the list in order and stops at the first entry whose Property
            // equals "ADIArticleStockeAutorise". With no match, it yields the type's default
            // value. A null persos makes this throw ArgumentNullException if base.Load has not
            // already thrown, and a null element in the list throws NullReferenceException when
            // x.Property is read.
            pModel = persos.FirstOrDefault(x => x.Property == nameof(ADIArticleStockeAutorise));
            // A new view model is always created here, even when pModel is the default. It
            // replaces the instance from the field initializer or from an earlier Load, and code
            // still holding the old instance keeps that old object rather than the one now
            // exposed.
            ADIArticleStockeAutorise = new PersonnalisationViewModel(pModel, this.ReadOnly);

            // Worked example: given entries Property="Adresse1" (A) followed by
            // Property="Adresse1" (B), only A is passed to the constructor. This method never
            // reads B.
            pModel = persos.FirstOrDefault(x => x.Property == nameof(Adresse1));
            Adresse1 = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(Adresse2));
            Adresse2 = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(Adresse3));
            Adresse3 = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(AdresseFacturationClient));
            AdresseFacturationClient = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(ArticleMainOeuvre));
            ArticleMainOeuvre = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(CapitalSocial));
            CapitalSocial = new PersonnalisationViewModel(pModel, this.ReadOnly);

            // Every lookup rescans the list from the start, so Load makes 43 passes. With n
            // entries that is up to 43·n Property comparisons.
            pModel = persos.FirstOrDefault(x => x.Property == nameof(Code));
            Code = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(CodeNAF));
            CodeNAF = new PersonnalisationViewModel(pModel, this.ReadOnly);

            // The == operator on strings compares ordinally. Stored names with extra spaces or
            // different accents do not match, and the field falls back to the default model.
            pModel = persos.FirstOrDefault(x => x.Property == nameof(CodePostal));
            CodePostal = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(ConditionsPaiementAchat));
            ConditionsPaiementAchat = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(ConditionsPaiementClient));
            ConditionsPaiementClient = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(ConditionsPaiementFour));
            ConditionsPaiementFour = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(ConditionsPaiementGest));
            ConditionsPaiementGest = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(DateDerniereSynchro));
            DateDerniereSynchro = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(DeviseFournisseur));
            DeviseFournisseur = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(EtablissementClient));
            EtablissementClient = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(EtablissementGroupe));
            EtablissementGroupe = new PersonnalisationViewModel(pModel, this.ReadOnly);

            // No lookup reads another field's value, so these pairs do not depend on one another's
            // results. Each of them must still stay after base.Load.
            pModel = persos.FirstOrDefault(x => x.Property == nameof(EtablissementPrincipal));
            EtablissementPrincipal = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(EtablissementSociete));
            EtablissementSociete = new PersonnalisationViewModel(pModel, this.ReadOnly);

            // Entries whose Property matches none of the 43 names are skipped here. This method
            // reads nothing else from them.
            pModel = persos.FirstOrDefault(x => x.Property == nameof(Fax));
            Fax = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(ImputDirecteSectionAutorisee));
            ImputDirecteSectionAutorisee = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(ImputationDirecteParcAutorisee));
            ImputationDirecteParcAutorisee = new PersonnalisationViewModel(pModel, this.ReadOnly);

            // Latitude and Longitude are searched for separately. A list holding only a Latitude
            // entry fills Latitude and leaves Longitude built from the default model.
            pModel = persos.FirstOrDefault(x => x.Property == nameof(Latitude));
            Latitude = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(Libelle));
            Libelle = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(Longitude));
            Longitude = new PersonnalisationViewModel(pModel, this.ReadOnly);

            // The four ModeReglement lookups use the long names Fournisseur and Gestionnaire. This
            // differs from the short Four and Gest keys used for ConditionsPaiement, so stored
            // entries must follow each property's own spelling.
            pModel = persos.FirstOrDefault(x => x.Property == nameof(ModeReglementAchat));
            ModeReglementAchat = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(ModeReglementClient));
            ModeReglementClient = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(ModeReglementFournisseur));
            ModeReglementFournisseur = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(ModeReglementGestionnaire));
            ModeReglementGestionnaire = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(Nom));
            Nom = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(Note));
            Note = new PersonnalisationViewModel(pModel, this.ReadOnly);

            // Note and NoteSecurise are distinct keys. String equality compares whole strings, so
            // the Note lookup does not pick up a NoteSecurise entry even though one name begins
            // with the other.
            pModel = persos.FirstOrDefault(x => x.Property == nameof(NoteSecurise));
            NoteSecurise = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(NumeroEtablissement));
            NumeroEtablissement = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(NumeroIntraComm));
            NumeroIntraComm = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(NumeroSociete));
            NumeroSociete = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(Pays));
            Pays = new PersonnalisationViewModel(pModel, this.ReadOnly);

            // Matching uses Property alone. Nothing else in a stored entry affects which entry is
            // chosen; the rest of the entry only reaches the view model's constructor.
            pModel = persos.FirstOrDefault(x => x.Property == nameof(QteStockHeuresTeleAssistance));
            QteStockHeuresTeleAssistance = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(QualiteGeocodage));
            QualiteGeocodage = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(RefExterne));
            RefExterne = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(SectionBudgetaireRegul));
            SectionBudgetaireRegul = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(Telephone));
            Telephone = new PersonnalisationViewModel(pModel, this.ReadOnly);

            // This is the final lookup. Nothing in this method checks that every property has a
            // matching pair here, so a property left out keeps the value from its initializer or
            // its last setter call.
            pModel = persos.FirstOrDefault(x => x.Property == nameof(Ville));
            // Worked example: if persos holds only Property="Ville" and ReadOnly is true after
            // base.Load, Ville is built from that entry and true. The other 42 fields are each
            // built from the default value and true.
            Ville = new PersonnalisationViewModel(pModel, this.ReadOnly);
        }
    }
}
