/*
 * Mirrors one Etablissement record as a SQLite row and copies its values both ways with a
 * ModelEtablissement. SQLiteConverter takes the server model, runs the base converter, then
 * assigns every property of this object from it. SQLServerConverter runs the base converter and
 * assigns the model's matching properties from this object. The two lists name the same properties
 * in the same order. Only one column is indexed, and no value is checked, converted or computed on
 * the way.
 */
using data;

namespace SQLite
{
    /// <summary>
    /// When a property is added, it needs a line in both converters; a property missing from one of
    /// them is silently left untouched in that direction.
    /// </summary>
    public class SQLiteModelEtablissement : SQLiteModelBase
    {
        #region propriétés du model miroir

        /// <summary>
        /// Code, Nom and the address lines are free strings with no length or format check in this
        /// class.
        /// </summary>
        public string Code { get; set; }
        public string Nom { get; set; }
        public string Note { get; set; }
        public string NoteSecurise { get; set; }
        public string Adresse1 { get; set; }
        public string Adresse2 { get; set; }
        public string Adresse3 { get; set; }
        public string CodePostal { get; set; }
        public string Ville { get; set; }
        public string PaysId { get; set; }
        public string Telephone { get; set; }
        public string Fax { get; set; }
        /// <summary>
        /// Latitude and Longitude are decimals copied without range checks, and QualiteGeocodage is
        /// an int passed through as is.
        /// </summary>
        public decimal Latitude { get; set; }
        public decimal Longitude { get; set; }
        public int QualiteGeocodage { get; set; }
        /// <summary>
        /// QteStockHeuresTeleAssistance is a stored decimal, not derived here from any other field.
        /// </summary>
        public decimal QteStockHeuresTeleAssistance { get; set; }
        public string EtablissementClientId { get; set; }
        /// <summary>
        /// Indexed lets SQLite queries filtering on this flag use an index; with a bool column the
        /// index splits rows into just two groups.
        /// </summary>
        [Indexed]
        public bool AdresseLivraisonIntervention { get; set; }
        /// <summary>
        /// These flags are independent booleans; any combination, including all false, is stored
        /// and copied unchanged.
        /// </summary>
        public bool AdresseFacturation { get; set; }
        public bool Client { get; set; }
        public bool Fournisseur { get; set; }
        public bool Fabricant { get; set; }
        public bool Site { get; set; }
        public bool Societe { get; set; }
        public bool ControleReparable { get; set; }
        /// <summary>
        /// A byte[] property is mapped as a blob column, so the bytes live in the row itself.
        /// </summary>
        public byte[] Logo { get; set; }
        public string ArticleMainOeuvreId { get; set; }
        /// <summary>
        /// The Id-suffixed strings are keys of other records held as plain text; nothing here
        /// checks that they are present or exist.
        /// </summary>
        public string EtablissementSocieteId { get; set; }
        public string EtablissementPrincipalId { get; set; }
        public string EtablissementGroupeId { get; set; }
        public string AdresseFacturationClientId { get; set; }
        /// <summary>
        /// These three are ints, not bools, so any integer stored in them passes through both
        /// converters unchanged.
        /// </summary>
        public int ImputDirecteSectionAutorisee { get; set; }
        public int ADIArticleStockeAutorise { get; set; }
        /// <summary>
        /// Effectif and CapitalSocial are copied with no check on sign or range.
        /// </summary>
        public int Effectif { get; set; }
        public int ImputationDirecteParcAutorisee { get; set; }
        public decimal CapitalSocial { get; set; }
        /// <summary>
        /// NumeroEtablissement, NumeroIntraComm and NumeroSociete are strings, so leading zeros or
        /// letters survive the copy unchanged.
        /// </summary>
        public string NumeroEtablissement { get; set; }
        public string NumeroIntraComm { get; set; }
        public string NumeroSociete { get; set; }
        public string CodeNAFId { get; set; }
        public string RefExterne { get; set; }
        /// <summary>
        /// The ConditionsPaiement and ModeReglement keys each come in four variants; every variant
        /// is copied separately, so any of them can be null while the others are set.
        /// </summary>
        public string ConditionsPaiementAchatId { get; set; }
        public string ConditionsPaiementClientId { get; set; }
        public string ConditionsPaiementFourId { get; set; }
        public string ConditionsPaiementGestId { get; set; }
        public string ModeReglementAchatId { get; set; }
        public string ModeReglementClientId { get; set; }
        public string ModeReglementFournisseurId { get; set; }
        public string ModeReglementGestionnaireId { get; set; }
        public string SectionBudgetaireRegulId { get; set; }
        public string DeviseFournisseurId { get; set; }

        #endregion

        #region convertisseurs


        /// <summary>
        /// Fills this row from a ModelEtablissement; a different ModelBase subtype fails the cast
        /// with InvalidCastException before the base converter runs.
        /// </summary>
        public override void SQLiteConverter(ModelBase sqlServerChildObject)
        {
            ModelEtablissement cObject = (ModelEtablissement)sqlServerChildObject;
            // The base converter runs before the type's own properties are assigned, so if it sets
            // any property also assigned below, the later line wins.
            base.SQLiteConverter(sqlServerChildObject);
            Code = cObject.Code;
            Nom = cObject.Nom;
            Note = cObject.Note;
            NoteSecurise = cObject.NoteSecurise;
            Adresse1 = cObject.Adresse1;
            Adresse2 = cObject.Adresse2;
            Adresse3 = cObject.Adresse3;
            CodePostal = cObject.CodePostal;
            Ville = cObject.Ville;
            PaysId = cObject.PaysId;
            Telephone = cObject.Telephone;
            Fax = cObject.Fax;
            Latitude = cObject.Latitude;
            Longitude = cObject.Longitude;
            QualiteGeocodage = cObject.QualiteGeocodage;
            QteStockHeuresTeleAssistance = cObject.QteStockHeuresTeleAssistance;
            EtablissementClientId = cObject.EtablissementClientId;
            AdresseLivraisonIntervention = cObject.AdresseLivraisonIntervention;
            AdresseFacturation = cObject.AdresseFacturation;
            Client = cObject.Client;
            Fournisseur = cObject.Fournisseur;
            Fabricant = cObject.Fabricant;
            Site = cObject.Site;
            Societe = cObject.Societe;
            ControleReparable = cObject.ControleReparable;
            Logo = cObject.Logo;
            ArticleMainOeuvreId = cObject.ArticleMainOeuvreId;
            EtablissementSocieteId = cObject.EtablissementSocieteId;
            EtablissementPrincipalId = cObject.EtablissementPrincipalId;
            EtablissementGroupeId = cObject.EtablissementGroupeId;
            AdresseFacturationClientId = cObject.AdresseFacturationClientId;
            ImputDirecteSectionAutorisee = cObject.ImputDirecteSectionAutorisee;
            ADIArticleStockeAutorise = cObject.ADIArticleStockeAutorise;
            Effectif = cObject.Effectif;
            ImputationDirecteParcAutorisee = cObject.ImputationDirecteParcAutorisee;
            CapitalSocial = cObject.CapitalSocial;
            NumeroEtablissement = cObject.NumeroEtablissement;
            NumeroIntraComm = cObject.NumeroIntraComm;
            NumeroSociete = cObject.NumeroSociete;
            CodeNAFId = cObject.CodeNAFId;
            RefExterne = cObject.RefExterne;
            ConditionsPaiementAchatId = cObject.ConditionsPaiementAchatId;
            ConditionsPaiementClientId = cObject.ConditionsPaiementClientId;
            ConditionsPaiementFourId = cObject.ConditionsPaiementFourId;
            ConditionsPaiementGestId = cObject.ConditionsPaiementGestId;
            ModeReglementAchatId = cObject.ModeReglementAchatId;
            ModeReglementClientId = cObject.ModeReglementClientId;
            ModeReglementFournisseurId = cObject.ModeReglementFournisseurId;
            ModeReglementGestionnaireId = cObject.ModeReglementGestionnaireId;
            SectionBudgetaireRegulId = cObject.SectionBudgetaireRegulId;
            DeviseFournisseurId = cObject.DeviseFournisseurId;
        }

        /// <summary>
        /// Writes into the model passed in and returns nothing; the caller keeps the same instance,
        /// now holding this row's values.
        /// </summary>
        public override void SQLServerConverter(ModelBase sqlServerChildObject)
        {
            ModelEtablissement cObject = (ModelEtablissement)sqlServerChildObject;
            base.SQLServerConverter(sqlServerChildObject);
            cObject.Code = Code;
            cObject.Nom = Nom;
            cObject.Note = Note;
            cObject.NoteSecurise = NoteSecurise;
            cObject.Adresse1 = Adresse1;
            cObject.Adresse2 = Adresse2;
            cObject.Adresse3 = Adresse3;
            cObject.CodePostal = CodePostal;
            cObject.Ville = Ville;
            cObject.PaysId = PaysId;
            cObject.Telephone = Telephone;
            cObject.Fax = Fax;
            cObject.Latitude = Latitude;
            cObject.Longitude = Longitude;
            cObject.QualiteGeocodage = QualiteGeocodage;
            cObject.QteStockHeuresTeleAssistance = QteStockHeuresTeleAssistance;
            cObject.EtablissementClientId = EtablissementClientId;
            cObject.AdresseLivraisonIntervention = AdresseLivraisonIntervention;
            cObject.AdresseFacturation = AdresseFacturation;
            cObject.Client = Client;
            cObject.Fournisseur = Fournisseur;
            cObject.Fabricant = Fabricant;
            cObject.Site = Site;
            cObject.Societe = Societe;
            cObject.ControleReparable = ControleReparable;
            cObject.Logo = Logo;
            cObject.ArticleMainOeuvreId = ArticleMainOeuvreId;
            cObject.EtablissementSocieteId = EtablissementSocieteId;
            cObject.EtablissementPrincipalId = EtablissementPrincipalId;
            cObject.EtablissementGroupeId = EtablissementGroupeId;
            cObject.AdresseFacturationClientId = AdresseFacturationClientId;
            cObject.ImputDirecteSectionAutorisee = ImputDirecteSectionAutorisee;
            cObject.ADIArticleStockeAutorise = ADIArticleStockeAutorise;
            cObject.Effectif = Effectif;
            cObject.ImputationDirecteParcAutorisee = ImputationDirecteParcAutorisee;
            cObject.CapitalSocial = CapitalSocial;
            cObject.NumeroEtablissement = NumeroEtablissement;
            cObject.NumeroIntraComm = NumeroIntraComm;
            cObject.NumeroSociete = NumeroSociete;
            cObject.CodeNAFId = CodeNAFId;
            cObject.RefExterne = RefExterne;
            cObject.ConditionsPaiementAchatId = ConditionsPaiementAchatId;
            cObject.ConditionsPaiementClientId = ConditionsPaiementClientId;
            cObject.ConditionsPaiementFourId = ConditionsPaiementFourId;
            cObject.ConditionsPaiementGestId = ConditionsPaiementGestId;
            cObject.ModeReglementAchatId = ModeReglementAchatId;
            cObject.ModeReglementClientId = ModeReglementClientId;
            cObject.ModeReglementFournisseurId = ModeReglementFournisseurId;
            cObject.ModeReglementGestionnaireId = ModeReglementGestionnaireId;
            cObject.SectionBudgetaireRegulId = SectionBudgetaireRegulId;
            cObject.DeviseFournisseurId = DeviseFournisseurId;
        }
        #endregion
    }
}
