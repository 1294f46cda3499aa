/*
 * Holds local SQLite row classes for six server-side model types and copies their values in both
 * directions. Each class derives from SQLiteModelBase and declares auto-properties named like the
 * columns it copies. SQLiteConverter casts the incoming ModelBase to its matching model type, lets
 * the base class copy its share, then reads each declared value into this row. SQLServerConverter
 * does the reverse: it writes the row's values into a model object that the caller supplies. No
 * method here creates, stores or returns objects, the classes share no state, and every value
 * passes through unchanged, with no conversion, rounding or recomputation.
 */
using evrenix.mobility.UIKit;
using data;
using SQLite;
using System;
using Xamarin.Forms;

namespace SQLite
{
    /// <summary>
    /// Local row for ModelPropositionPreparation. Its sixteen properties use the model's names so
    /// the two converters can copy them one to one. Adding a column means adding the property here
    /// and an assignment in both converters; otherwise a round trip silently drops it.
    /// </summary>
    public class SQLiteModelPropositionPreparation : SQLiteModelBase
    {
        public string Numero { get; set; }
        /// <summary>
        /// Non-nullable, so an unset date is the DateTime default value, and it is copied as that
        /// value in both directions rather than becoming null.
        /// </summary>
        public DateTime DateProposition { get; set; }
        /// <summary>
        /// Quantities and amounts are decimal on both sides, so they are copied exactly, with no
        /// floating-point rounding.
        /// </summary>
        public decimal QuantiteAchatVente { get; set; }
        public string UniteAchatVenteId { get; set; }
        /// <summary>
        /// Montant is stored as received, not derived from PrixUnitaire, QuantiteAchatVente and
        /// Remise. For example, a model with price 10, quantity 3 and Montant 25 yields a row whose
        /// Montant is still 25.
        /// </summary>
        public decimal Montant { get; set; }
        public decimal PrixUnitaire { get; set; }
        public decimal Remise { get; set; }
        /// <summary>
        /// The Id properties hold keys of related records as strings. They are copied verbatim: a
        /// null or empty key stays null or empty, and nothing here checks that the referenced
        /// record exists.
        /// </summary>
        public string ImputationInterventionId { get; set; }
        public string ArticleId { get; set; }
        public string MagasinId { get; set; }
        public string FournisseurId { get; set; }
        public string ClientId { get; set; }
        public string StatutId { get; set; }
        public string TypePropositionId { get; set; }
        public string TypeAchatVenteId { get; set; }
        public string RessourceId { get; set; }


        /// <summary>
        /// Fills this row from a server-side model. Because it is a virtual override, a caller
        /// holding only a SQLiteModelBase reaches this body when the instance is this type. The
        /// argument must be a ModelPropositionPreparation.
        /// </summary>
        public override void SQLiteConverter(ModelBase sqlServerChildObject)
        {
            // The cast comes before the base call, so a model of another type fails here, before
            // base.SQLiteConverter runs, and this row is left unchanged.
            var sqlServerObject = (ModelPropositionPreparation)sqlServerChildObject;
            // The base class copies the columns it declares first, then the type-specific columns
            // below are assigned. Every later converter in this file follows the same order.
            base.SQLiteConverter(sqlServerChildObject);
            // Strings are immutable, so sharing the model's string references is enough; later
            // edits to either object cannot affect the other through these values.
            Numero = sqlServerObject.Numero;
            DateProposition = sqlServerObject.DateProposition;
            QuantiteAchatVente = sqlServerObject.QuantiteAchatVente;
            UniteAchatVenteId = sqlServerObject.UniteAchatVenteId;
            Montant = sqlServerObject.Montant;
            PrixUnitaire = sqlServerObject.PrixUnitaire;
            Remise = sqlServerObject.Remise;
            ImputationInterventionId = sqlServerObject.ImputationInterventionId;
            ArticleId = sqlServerObject.ArticleId;
            MagasinId = sqlServerObject.MagasinId;
            FournisseurId = sqlServerObject.FournisseurId;
            ClientId = sqlServerObject.ClientId;
            StatutId = sqlServerObject.StatutId;
            TypePropositionId = sqlServerObject.TypePropositionId;
            TypeAchatVenteId = sqlServerObject.TypeAchatVenteId;
            RessourceId = sqlServerObject.RessourceId;
        }

        /// <summary>
        /// Writes this row back into a model object that the caller has already created, mutating
        /// it in place rather than returning a new one. Model properties not assigned here, or by
        /// the base call, keep whatever value the caller's object already had.
        /// </summary>
        public override void SQLServerConverter(ModelBase sqlServerChildObject)
        {
            // Same cast as in SQLiteConverter; a mismatched model type throws before any property
            // on it is overwritten.
            var sqlServerObject = (ModelPropositionPreparation)sqlServerChildObject;
            base.SQLServerConverter(sqlServerChildObject);
            // For every property, the assignment mirrors its counterpart in SQLiteConverter. So
            // SQLiteConverter(m) followed by SQLServerConverter(m2) leaves these properties on m2
            // equal to those on m.
            sqlServerObject.Numero = Numero;
            sqlServerObject.DateProposition = DateProposition;
            sqlServerObject.QuantiteAchatVente = QuantiteAchatVente;
            sqlServerObject.UniteAchatVenteId = UniteAchatVenteId;
            sqlServerObject.Montant = Montant;
            sqlServerObject.PrixUnitaire = PrixUnitaire;
            sqlServerObject.Remise = Remise;
            sqlServerObject.ImputationInterventionId = ImputationInterventionId;
            sqlServerObject.ArticleId = ArticleId;
            sqlServerObject.MagasinId = MagasinId;
            sqlServerObject.FournisseurId = FournisseurId;
            sqlServerObject.ClientId = ClientId;
            sqlServerObject.StatutId = StatutId;
            sqlServerObject.TypePropositionId = TypePropositionId;
            sqlServerObject.TypeAchatVenteId = TypeAchatVenteId;
            sqlServerObject.RessourceId = RessourceId;
        }
    }

    /// <summary>
    /// Local row for ModelElementPerspective, with five columns copied one to one by the two
    /// converters below.
    /// </summary>
    public class SQLiteModelElementPerspective : SQLiteModelBase
    {
        public string Code { get; set; }
        public string CodePerspective { get; set; }
        public string Appellation { get; set; }
        /// <summary>
        /// PereId is another string key. It is copied as is, with no check that it refers to an
        /// existing row.
        /// </summary>
        public string PereId { get; set; }
        public string TypePerspectiveId { get; set; }


        /// <summary>
        /// Reads the five columns from a ModelElementPerspective after the base class has copied
        /// its own. Any other model type fails at the cast.
        /// </summary>
        public override void SQLiteConverter(ModelBase sqlServerChildObject)
        {
            // Casting first means a wrong argument type throws before this row or its base columns
            // change.
            var sqlServerObject = (ModelElementPerspective)sqlServerChildObject;
            base.SQLiteConverter(sqlServerChildObject);
            Code = sqlServerObject.Code;
            CodePerspective = sqlServerObject.CodePerspective;
            Appellation = sqlServerObject.Appellation;
            PereId = sqlServerObject.PereId;
            TypePerspectiveId = sqlServerObject.TypePerspectiveId;
        }

        /// <summary>
        /// Pushes the five columns into the caller's ModelElementPerspective, after the base class
        /// has written its share. It returns nothing; the argument object is the result.
        /// </summary>
        public override void SQLServerConverter(ModelBase sqlServerChildObject)
        {
            var sqlServerObject = (ModelElementPerspective)sqlServerChildObject;
            base.SQLServerConverter(sqlServerChildObject);
            sqlServerObject.Code = Code;
            sqlServerObject.CodePerspective = CodePerspective;
            sqlServerObject.Appellation = Appellation;
            sqlServerObject.PereId = PereId;
            sqlServerObject.TypePerspectiveId = TypePerspectiveId;
        }
    }

    /// <summary>
    /// Local row for ModelTauxHoraire, with a code, an order number, a flag and one related key.
    /// </summary>
    public class SQLiteModelTauxHoraire : SQLiteModelBase
    {
        public string Code { get; set; }
        /// <summary>
        /// A plain int with default 0. It is copied without any check on range or uniqueness, so
        /// two rows can carry the same NumeroOrdre.
        /// </summary>
        public int NumeroOrdre { get; set; }
        /// <summary>
        /// A non-nullable bool, so there is no "unknown" state: a false on the model stays false
        /// here and back.
        /// </summary>
        public bool Astreinte { get; set; }
        public string ArticlePrestationId { get; set; }


        /// <summary>
        /// Reads the four type-specific columns from a ModelTauxHoraire after the base copy. The
        /// cast on the first line rejects any other model type before anything is assigned.
        /// </summary>
        public override void SQLiteConverter(ModelBase sqlServerChildObject)
        {
            var sqlServerObject = (ModelTauxHoraire)sqlServerChildObject;
            base.SQLiteConverter(sqlServerChildObject);
            Code = sqlServerObject.Code;
            NumeroOrdre = sqlServerObject.NumeroOrdre;
            Astreinte = sqlServerObject.Astreinte;
            ArticlePrestationId = sqlServerObject.ArticlePrestationId;
        }

        /// <summary>
        /// Writes the four columns into the supplied ModelTauxHoraire. Its columns are the same
        /// set, in the same order, as in SQLiteConverter, so a round trip preserves them.
        /// </summary>
        public override void SQLServerConverter(ModelBase sqlServerChildObject)
        {
            var sqlServerObject = (ModelTauxHoraire)sqlServerChildObject;
            base.SQLServerConverter(sqlServerChildObject);
            sqlServerObject.Code = Code;
            sqlServerObject.NumeroOrdre = NumeroOrdre;
            sqlServerObject.Astreinte = Astreinte;
            sqlServerObject.ArticlePrestationId = ArticlePrestationId;
        }
    }

    /// <summary>
    /// Local row for ModelCommandeAchat. It has header fields, three amount columns, and six pairs
    /// of a user key and a nullable timestamp, each copied one to one.
    /// </summary>
    public class SQLiteModelCommandeAchat : SQLiteModelBase
    {
        public string Numero { get; set; }
        public string Note { get; set; }
        public string StatutId { get; set; }
        public string SousStatutId { get; set; }
        public string FournisseurId { get; set; }
        public string AcheteurId { get; set; }
        public string RefExterne { get; set; }
        /// <summary>
        /// These DateTime columns are non-nullable, so a missing date arrives as the type's default
        /// value and is copied as such. This differs from the nullable timestamps further down,
        /// which keep null.
        /// </summary>
        public DateTime DateTransfert { get; set; }
        public string DeviseId { get; set; }
        public string IncotermId { get; set; }
        public string ModeTransportId { get; set; }
        public string InterlocuteurId { get; set; }
        public string ModeReglementId { get; set; }
        public string ConditionPaiementId { get; set; }
        public string SiteGestionnaireId { get; set; }
        public string SignataireId { get; set; }
        /// <summary>
        /// Two independent flags. Nothing in this class links them to the status columns or to each
        /// other.
        /// </summary>
        public bool ControleQualite { get; set; }
        public bool CommandeOuverte { get; set; }
        public DateTime DateLivraisonSouhaite { get; set; }
        public DateTime DateLivraisonPrevue { get; set; }
        public DateTime DateDerniereImpression { get; set; }
        public string AdresseFacturationId { get; set; }
        public string CommentaireDebut { get; set; }
        public string CommentaireFin { get; set; }
        /// <summary>
        /// Montant, MontantDevise and TauxDevise are stored separately and never recomputed from
        /// one another. For example, Montant 100, TauxDevise 1.1 and MontantDevise 95 are kept
        /// exactly as 100, 1.1 and 95.
        /// </summary>
        public decimal Montant { get; set; }
        public decimal MontantDevise { get; set; }
        public decimal TauxDevise { get; set; }
        /// <summary>
        /// Each QuiId string is paired with a Quand timestamp of type DateTime?. Both halves are
        /// copied independently, so a pair can arrive with one side null and the other set.
        /// </summary>
        public string CMDACREEE_QuiId { get; set; }
        public DateTime? CMDACREEE_Quand { get; set; }
        public string CMDAAR_QuiId { get; set; }
        public DateTime? CMDAAR_Quand { get; set; }
        public string CMDAENCOUR_QuiId { get; set; }
        public DateTime? CMDAENCOUR_Quand { get; set; }
        public string CMDASIGNEE_QuiId { get; set; }
        public DateTime? CMDASIGNEE_Quand { get; set; }
        public string CMDASM_QuiId { get; set; }
        public DateTime? CMDASM_Quand { get; set; }
        public string CMDASR_QuiId { get; set; }
        public DateTime? CMDASR_Quand { get; set; }


        /// <summary>
        /// Reads every purchase-order column from a ModelCommandeAchat, after the base class has
        /// copied its own. It requires that exact model type.
        /// </summary>
        public override void SQLiteConverter(ModelBase sqlServerChildObject)
        {
            // A cast failure here happens before base.SQLiteConverter, so a wrong argument leaves
            // the row fully unchanged instead of half-filled.
            var sqlServerObject = (ModelCommandeAchat)sqlServerChildObject;
            base.SQLiteConverter(sqlServerChildObject);
            Numero = sqlServerObject.Numero;
            Note = sqlServerObject.Note;
            StatutId = sqlServerObject.StatutId;
            SousStatutId = sqlServerObject.SousStatutId;
            FournisseurId = sqlServerObject.FournisseurId;
            AcheteurId = sqlServerObject.AcheteurId;
            RefExterne = sqlServerObject.RefExterne;
            DateTransfert = sqlServerObject.DateTransfert;
            DeviseId = sqlServerObject.DeviseId;
            IncotermId = sqlServerObject.IncotermId;
            ModeTransportId = sqlServerObject.ModeTransportId;
            InterlocuteurId = sqlServerObject.InterlocuteurId;
            ModeReglementId = sqlServerObject.ModeReglementId;
            ConditionPaiementId = sqlServerObject.ConditionPaiementId;
            SiteGestionnaireId = sqlServerObject.SiteGestionnaireId;
            SignataireId = sqlServerObject.SignataireId;
            ControleQualite = sqlServerObject.ControleQualite;
            CommandeOuverte = sqlServerObject.CommandeOuverte;
            DateLivraisonSouhaite = sqlServerObject.DateLivraisonSouhaite;
            DateLivraisonPrevue = sqlServerObject.DateLivraisonPrevue;
            DateDerniereImpression = sqlServerObject.DateDerniereImpression;
            AdresseFacturationId = sqlServerObject.AdresseFacturationId;
            CommentaireDebut = sqlServerObject.CommentaireDebut;
            CommentaireFin = sqlServerObject.CommentaireFin;
            Montant = sqlServerObject.Montant;
            MontantDevise = sqlServerObject.MontantDevise;
            TauxDevise = sqlServerObject.TauxDevise;
            // Nullable timestamps are assigned directly; null stays null and is not replaced by a
            // default date.
            CMDACREEE_QuiId = sqlServerObject.CMDACREEE_QuiId;
            CMDACREEE_Quand = sqlServerObject.CMDACREEE_Quand;
            CMDAAR_QuiId = sqlServerObject.CMDAAR_QuiId;
            CMDAAR_Quand = sqlServerObject.CMDAAR_Quand;
            CMDAENCOUR_QuiId = sqlServerObject.CMDAENCOUR_QuiId;
            CMDAENCOUR_Quand = sqlServerObject.CMDAENCOUR_Quand;
            CMDASIGNEE_QuiId = sqlServerObject.CMDASIGNEE_QuiId;
            CMDASIGNEE_Quand = sqlServerObject.CMDASIGNEE_Quand;
            CMDASM_QuiId = sqlServerObject.CMDASM_QuiId;
            CMDASM_Quand = sqlServerObject.CMDASM_Quand;
            CMDASR_QuiId = sqlServerObject.CMDASR_QuiId;
            CMDASR_Quand = sqlServerObject.CMDASR_Quand;
        }

        /// <summary>
        /// Writes every purchase-order column into the supplied ModelCommandeAchat, in the same
        /// order as SQLiteConverter. The caller's object is modified in place.
        /// </summary>
        public override void SQLServerConverter(ModelBase sqlServerChildObject)
        {
            // The type check happens before the base class touches the target, so a mismatched
            // object is not partially overwritten.
            var sqlServerObject = (ModelCommandeAchat)sqlServerChildObject;
            base.SQLServerConverter(sqlServerChildObject);
            sqlServerObject.Numero = Numero;
            sqlServerObject.Note = Note;
            sqlServerObject.StatutId = StatutId;
            sqlServerObject.SousStatutId = SousStatutId;
            sqlServerObject.FournisseurId = FournisseurId;
            sqlServerObject.AcheteurId = AcheteurId;
            sqlServerObject.RefExterne = RefExterne;
            sqlServerObject.DateTransfert = DateTransfert;
            sqlServerObject.DeviseId = DeviseId;
            sqlServerObject.IncotermId = IncotermId;
            sqlServerObject.ModeTransportId = ModeTransportId;
            sqlServerObject.InterlocuteurId = InterlocuteurId;
            sqlServerObject.ModeReglementId = ModeReglementId;
            sqlServerObject.ConditionPaiementId = ConditionPaiementId;
            sqlServerObject.SiteGestionnaireId = SiteGestionnaireId;
            sqlServerObject.SignataireId = SignataireId;
            sqlServerObject.ControleQualite = ControleQualite;
            sqlServerObject.CommandeOuverte = CommandeOuverte;
            sqlServerObject.DateLivraisonSouhaite = DateLivraisonSouhaite;
            sqlServerObject.DateLivraisonPrevue = DateLivraisonPrevue;
            sqlServerObject.DateDerniereImpression = DateDerniereImpression;
            sqlServerObject.AdresseFacturationId = AdresseFacturationId;
            sqlServerObject.CommentaireDebut = CommentaireDebut;
            sqlServerObject.CommentaireFin = CommentaireFin;
            sqlServerObject.Montant = Montant;
            sqlServerObject.MontantDevise = MontantDevise;
            sqlServerObject.TauxDevise = TauxDevise;
            // Copying the pairs back keeps the nullability intact: a Quand that was null when read
            // is written back as null.
            sqlServerObject.CMDACREEE_QuiId = CMDACREEE_QuiId;
            sqlServerObject.CMDACREEE_Quand = CMDACREEE_Quand;
            sqlServerObject.CMDAAR_QuiId = CMDAAR_QuiId;
            sqlServerObject.CMDAAR_Quand = CMDAAR_Quand;
            sqlServerObject.CMDAENCOUR_QuiId = CMDAENCOUR_QuiId;
            sqlServerObject.CMDAENCOUR_Quand = CMDAENCOUR_Quand;
            sqlServerObject.CMDASIGNEE_QuiId = CMDASIGNEE_QuiId;
            sqlServerObject.CMDASIGNEE_Quand = CMDASIGNEE_Quand;
            sqlServerObject.CMDASM_QuiId = CMDASM_QuiId;
            sqlServerObject.CMDASM_Quand = CMDASM_Quand;
            sqlServerObject.CMDASR_QuiId = CMDASR_QuiId;
            sqlServerObject.CMDASR_Quand = CMDASR_Quand;
        }
    }

    /// <summary>
    /// Local row for ModelCommandeVente. It has header fields, amounts, several party and terms
    /// keys, and five pairs of a user key and a nullable timestamp.
    /// </summary>
    public class SQLiteModelCommandeVente : SQLiteModelBase
    {
        public string Numero { get; set; }
        public string Note { get; set; }
        public string StatutId { get; set; }
        public string SousStatutId { get; set; }
        public string RefExterne { get; set; }
        public bool ControleQualite { get; set; }
        public bool CommandeOuverte { get; set; }
        /// <summary>
        /// Non-nullable DateTime columns: an unset value is the DateTime default value, carried
        /// both ways unchanged.
        /// </summary>
        public DateTime DateTransfert { get; set; }
        public DateTime DateLivraisonSouhaite { get; set; }
        public DateTime DateLivraisonPrevue { get; set; }
        public DateTime DateDerniereImpression { get; set; }
        public string CommentaireDebut { get; set; }
        public string CommentaireFin { get; set; }
        public string NumeroCommandeClient { get; set; }
        /// <summary>
        /// As with purchase orders, the three amount columns are independent copies; the converters
        /// never derive one from the others.
        /// </summary>
        public decimal Montant { get; set; }
        public decimal MontantDevise { get; set; }
        public decimal TauxDevise { get; set; }
        public string ResponsableAffaireId { get; set; }
        public string InterlocuteurTechniqueId { get; set; }
        public string InterlocuteurAchatId { get; set; }
        public string CommercialId { get; set; }
        public string DeviseId { get; set; }
        public string IncotermId { get; set; }
        /// <summary>
        /// Spelled ConditionsPaiementId here, while the purchase order uses ConditionPaiementId.
        /// Each must match its own model's property name, or the converters stop compiling.
        /// </summary>
        public string ConditionsPaiementId { get; set; }
        public string SiteGestionnaireId { get; set; }
        public string AdresseLivraisonId { get; set; }
        public string ClientId { get; set; }
        /// <summary>
        /// QuiId and Quand pairs are copied independently; the Quand side is nullable and keeps
        /// null as is.
        /// </summary>
        public string CMDVCREEE_QuiId { get; set; }
        public DateTime? CMDVCREEE_Quand { get; set; }
        public string CMDVARE_QuiId { get; set; }
        public DateTime? CMDVARE_Quand { get; set; }
        public string CMDVENCOUR_QuiId { get; set; }
        public DateTime? CMDVENCOUR_Quand { get; set; }
        public string CMDVSM_QuiId { get; set; }
        public DateTime? CMDVSM_Quand { get; set; }
        public string CMDVSR_QuiId { get; set; }
        public DateTime? CMDVSR_Quand { get; set; }


        /// <summary>
        /// Reads every sales-order column from a ModelCommandeVente after the base copy. Passing a
        /// purchase-order model throws at the cast, because the two model types are distinct.
        /// </summary>
        public override void SQLiteConverter(ModelBase sqlServerChildObject)
        {
            // Casting first means an invalid argument aborts before the base class or any property
            // here is written.
            var sqlServerObject = (ModelCommandeVente)sqlServerChildObject;
            base.SQLiteConverter(sqlServerChildObject);
            Numero = sqlServerObject.Numero;
            Note = sqlServerObject.Note;
            StatutId = sqlServerObject.StatutId;
            SousStatutId = sqlServerObject.SousStatutId;
            RefExterne = sqlServerObject.RefExterne;
            ControleQualite = sqlServerObject.ControleQualite;
            CommandeOuverte = sqlServerObject.CommandeOuverte;
            DateTransfert = sqlServerObject.DateTransfert;
            DateLivraisonSouhaite = sqlServerObject.DateLivraisonSouhaite;
            DateLivraisonPrevue = sqlServerObject.DateLivraisonPrevue;
            DateDerniereImpression = sqlServerObject.DateDerniereImpression;
            CommentaireDebut = sqlServerObject.CommentaireDebut;
            CommentaireFin = sqlServerObject.CommentaireFin;
            NumeroCommandeClient = sqlServerObject.NumeroCommandeClient;
            Montant = sqlServerObject.Montant;
            MontantDevise = sqlServerObject.MontantDevise;
            TauxDevise = sqlServerObject.TauxDevise;
            ResponsableAffaireId = sqlServerObject.ResponsableAffaireId;
            InterlocuteurTechniqueId = sqlServerObject.InterlocuteurTechniqueId;
            InterlocuteurAchatId = sqlServerObject.InterlocuteurAchatId;
            CommercialId = sqlServerObject.CommercialId;
            DeviseId = sqlServerObject.DeviseId;
            IncotermId = sqlServerObject.IncotermId;
            ConditionsPaiementId = sqlServerObject.ConditionsPaiementId;
            SiteGestionnaireId = sqlServerObject.SiteGestionnaireId;
            AdresseLivraisonId = sqlServerObject.AdresseLivraisonId;
            ClientId = sqlServerObject.ClientId;
            CMDVCREEE_QuiId = sqlServerObject.CMDVCREEE_QuiId;
            CMDVCREEE_Quand = sqlServerObject.CMDVCREEE_Quand;
            CMDVARE_QuiId = sqlServerObject.CMDVARE_QuiId;
            CMDVARE_Quand = sqlServerObject.CMDVARE_Quand;
            CMDVENCOUR_QuiId = sqlServerObject.CMDVENCOUR_QuiId;
            CMDVENCOUR_Quand = sqlServerObject.CMDVENCOUR_Quand;
            CMDVSM_QuiId = sqlServerObject.CMDVSM_QuiId;
            CMDVSM_Quand = sqlServerObject.CMDVSM_Quand;
            CMDVSR_QuiId = sqlServerObject.CMDVSR_QuiId;
            CMDVSR_Quand = sqlServerObject.CMDVSR_Quand;
        }

        /// <summary>
        /// Writes every sales-order column into the caller's ModelCommandeVente, mirroring
        /// SQLiteConverter column for column. It returns nothing.
        /// </summary>
        public override void SQLServerConverter(ModelBase sqlServerChildObject)
        {
            // A mismatched target type throws here, before base.SQLServerConverter modifies it.
            var sqlServerObject = (ModelCommandeVente)sqlServerChildObject;
            base.SQLServerConverter(sqlServerChildObject);
            sqlServerObject.Numero = Numero;
            sqlServerObject.Note = Note;
            sqlServerObject.StatutId = StatutId;
            sqlServerObject.SousStatutId = SousStatutId;
            sqlServerObject.RefExterne = RefExterne;
            sqlServerObject.ControleQualite = ControleQualite;
            sqlServerObject.CommandeOuverte = CommandeOuverte;
            sqlServerObject.DateTransfert = DateTransfert;
            sqlServerObject.DateLivraisonSouhaite = DateLivraisonSouhaite;
            sqlServerObject.DateLivraisonPrevue = DateLivraisonPrevue;
            sqlServerObject.DateDerniereImpression = DateDerniereImpression;
            sqlServerObject.CommentaireDebut = CommentaireDebut;
            sqlServerObject.CommentaireFin = CommentaireFin;
            sqlServerObject.NumeroCommandeClient = NumeroCommandeClient;
            sqlServerObject.Montant = Montant;
            sqlServerObject.MontantDevise = MontantDevise;
            sqlServerObject.TauxDevise = TauxDevise;
            sqlServerObject.ResponsableAffaireId = ResponsableAffaireId;
            sqlServerObject.InterlocuteurTechniqueId = InterlocuteurTechniqueId;
            sqlServerObject.InterlocuteurAchatId = InterlocuteurAchatId;
            sqlServerObject.CommercialId = CommercialId;
            sqlServerObject.DeviseId = DeviseId;
            sqlServerObject.IncotermId = IncotermId;
            sqlServerObject.ConditionsPaiementId = ConditionsPaiementId;
            sqlServerObject.SiteGestionnaireId = SiteGestionnaireId;
            sqlServerObject.AdresseLivraisonId = AdresseLivraisonId;
            sqlServerObject.ClientId = ClientId;
            sqlServerObject.CMDVCREEE_QuiId = CMDVCREEE_QuiId;
            sqlServerObject.CMDVCREEE_Quand = CMDVCREEE_Quand;
            sqlServerObject.CMDVARE_QuiId = CMDVARE_QuiId;
            sqlServerObject.CMDVARE_Quand = CMDVARE_Quand;
            sqlServerObject.CMDVENCOUR_QuiId = CMDVENCOUR_QuiId;
            sqlServerObject.CMDVENCOUR_Quand = CMDVENCOUR_Quand;
            sqlServerObject.CMDVSM_QuiId = CMDVSM_QuiId;
            sqlServerObject.CMDVSM_Quand = CMDVSM_Quand;
            sqlServerObject.CMDVSR_QuiId = CMDVSR_QuiId;
            sqlServerObject.CMDVSR_Quand = CMDVSR_Quand;
        }
    }

    /// <summary>
    /// Local row for ModelLigneCommandeAchat. EnteteId holds the key of the header record as a
    /// string, and the row also carries many imputation keys that are copied as is.
    /// </summary>
    public class SQLiteModelLigneCommandeAchat : SQLiteModelBase
    {
        public string Numero { get; set; }
        public string Designation { get; set; }
        public decimal QuantiteAchatVente { get; set; }
        /// <summary>
        /// Ordered and received quantities are stored side by side. Nothing here checks that
        /// QuantiteReceptionnee stays within QuantiteAchatVente; for example, 5 received against 3
        /// ordered is copied unchanged.
        /// </summary>
        public decimal QuantiteReceptionnee { get; set; }
        public string StatutId { get; set; }
        public string SousStatutId { get; set; }
        public string ArticleId { get; set; }
        public string ImputationInterventionId { get; set; }
        /// <summary>
        /// The link to the header is only a string copy. A null EnteteId stays null, and nothing
        /// checks that the header row exists.
        /// </summary>
        public string EnteteId { get; set; }
        public string DAId { get; set; }
        public string AdresseLivraisonId { get; set; }
        public string ImputationEtablissementId { get; set; }
        public string TypeAchatVenteId { get; set; }
        public string UniteAchatVenteId { get; set; }
        public string RefExterne { get; set; }
        public DateTime DateTransfert { get; set; }
        public string MagasinId { get; set; }
        public string ReferenceFabricant { get; set; }
        public string ReferenceFournisseur { get; set; }
        public decimal PrixUnitaire { get; set; }
        public string DeviseId { get; set; }
        /// <summary>
        /// Montant sits beside PrixUnitaire, QuantiteAchatVente and Remise but is not computed from
        /// them; whatever the model holds is stored.
        /// </summary>
        public decimal Montant { get; set; }
        public decimal Remise { get; set; }
        public string ImputationPersonneId { get; set; }
        public DateTime DateLivraisonPrevue { get; set; }
        public bool ControleQualite { get; set; }
        public string ImputationParcId { get; set; }
        public string ImputationSectionBudgetaireId { get; set; }
        public string ContratId { get; set; }
        public string ImputationAxeAnalytiqueId { get; set; }
        public string ImputationSocieteId { get; set; }
        public string ImputationCompteGeneralId { get; set; }
        public string SegmentAchatId { get; set; }
        /// <summary>
        /// The order number is an int copied without validation, so duplicate or zero values within
        /// one header pass through.
        /// </summary>
        public int NumeroOrdre { get; set; }
        /// <summary>
        /// Another non-nullable date, copied as its raw value, including the DateTime default when
        /// unset.
        /// </summary>
        public DateTime DateAchatVente { get; set; }


        /// <summary>
        /// Reads every line column from a ModelLigneCommandeAchat after the base copy. The cast up
        /// front rejects other model types before any assignment.
        /// </summary>
        public override void SQLiteConverter(ModelBase sqlServerChildObject)
        {
            // Failing here leaves the row, including its base columns, exactly as it was.
            var sqlServerObject = (ModelLigneCommandeAchat)sqlServerChildObject;
            base.SQLiteConverter(sqlServerChildObject);
            Numero = sqlServerObject.Numero;
            Designation = sqlServerObject.Designation;
            QuantiteAchatVente = sqlServerObject.QuantiteAchatVente;
            QuantiteReceptionnee = sqlServerObject.QuantiteReceptionnee;
            StatutId = sqlServerObject.StatutId;
            SousStatutId = sqlServerObject.SousStatutId;
            ArticleId = sqlServerObject.ArticleId;
            ImputationInterventionId = sqlServerObject.ImputationInterventionId;
            EnteteId = sqlServerObject.EnteteId;
            DAId = sqlServerObject.DAId;
            AdresseLivraisonId = sqlServerObject.AdresseLivraisonId;
            ImputationEtablissementId = sqlServerObject.ImputationEtablissementId;
            TypeAchatVenteId = sqlServerObject.TypeAchatVenteId;
            UniteAchatVenteId = sqlServerObject.UniteAchatVenteId;
            RefExterne = sqlServerObject.RefExterne;
            DateTransfert = sqlServerObject.DateTransfert;
            MagasinId = sqlServerObject.MagasinId;
            ReferenceFabricant = sqlServerObject.ReferenceFabricant;
            ReferenceFournisseur = sqlServerObject.ReferenceFournisseur;
            PrixUnitaire = sqlServerObject.PrixUnitaire;
            DeviseId = sqlServerObject.DeviseId;
            Montant = sqlServerObject.Montant;
            Remise = sqlServerObject.Remise;
            ImputationPersonneId = sqlServerObject.ImputationPersonneId;
            DateLivraisonPrevue = sqlServerObject.DateLivraisonPrevue;
            ControleQualite = sqlServerObject.ControleQualite;
            ImputationParcId = sqlServerObject.ImputationParcId;
            ImputationSectionBudgetaireId = sqlServerObject.ImputationSectionBudgetaireId;
            ContratId = sqlServerObject.ContratId;
            ImputationAxeAnalytiqueId = sqlServerObject.ImputationAxeAnalytiqueId;
            ImputationSocieteId = sqlServerObject.ImputationSocieteId;
            ImputationCompteGeneralId = sqlServerObject.ImputationCompteGeneralId;
            SegmentAchatId = sqlServerObject.SegmentAchatId;
            NumeroOrdre = sqlServerObject.NumeroOrdre;
            DateAchatVente = sqlServerObject.DateAchatVente;
        }

        /// <summary>
        /// Writes every line column into the supplied ModelLigneCommandeAchat, matching
        /// SQLiteConverter's list one for one, so a round trip keeps every declared column.
        /// </summary>
        public override void SQLServerConverter(ModelBase sqlServerChildObject)
        {
            // A wrong target type throws before base.SQLServerConverter or any assignment modifies
            // it.
            var sqlServerObject = (ModelLigneCommandeAchat)sqlServerChildObject;
            base.SQLServerConverter(sqlServerChildObject);
            sqlServerObject.Numero = Numero;
            sqlServerObject.Designation = Designation;
            sqlServerObject.QuantiteAchatVente = QuantiteAchatVente;
            sqlServerObject.QuantiteReceptionnee = QuantiteReceptionnee;
            sqlServerObject.StatutId = StatutId;
            sqlServerObject.SousStatutId = SousStatutId;
            sqlServerObject.ArticleId = ArticleId;
            sqlServerObject.ImputationInterventionId = ImputationInterventionId;
            sqlServerObject.EnteteId = EnteteId;
            sqlServerObject.DAId = DAId;
            sqlServerObject.AdresseLivraisonId = AdresseLivraisonId;
            sqlServerObject.ImputationEtablissementId = ImputationEtablissementId;
            sqlServerObject.TypeAchatVenteId = TypeAchatVenteId;
            sqlServerObject.UniteAchatVenteId = UniteAchatVenteId;
            sqlServerObject.RefExterne = RefExterne;
            sqlServerObject.DateTransfert = DateTransfert;
            sqlServerObject.MagasinId = MagasinId;
            sqlServerObject.ReferenceFabricant = ReferenceFabricant;
            sqlServerObject.ReferenceFournisseur = ReferenceFournisseur;
            sqlServerObject.PrixUnitaire = PrixUnitaire;
            sqlServerObject.DeviseId = DeviseId;
            sqlServerObject.Montant = Montant;
            sqlServerObject.Remise = Remise;
            sqlServerObject.ImputationPersonneId = ImputationPersonneId;
            sqlServerObject.DateLivraisonPrevue = DateLivraisonPrevue;
            sqlServerObject.ControleQualite = ControleQualite;
            sqlServerObject.ImputationParcId = ImputationParcId;
            sqlServerObject.ImputationSectionBudgetaireId = ImputationSectionBudgetaireId;
            sqlServerObject.ContratId = ContratId;
            sqlServerObject.ImputationAxeAnalytiqueId = ImputationAxeAnalytiqueId;
            sqlServerObject.ImputationSocieteId = ImputationSocieteId;
            sqlServerObject.ImputationCompteGeneralId = ImputationCompteGeneralId;
            sqlServerObject.SegmentAchatId = SegmentAchatId;
            sqlServerObject.NumeroOrdre = NumeroOrdre;
            sqlServerObject.DateAchatVente = DateAchatVente;
        }
    }

    /// <summary>
    /// Local row for ModelLigneCommandeVente. It has the same core line fields as the purchase line
    /// but its own column set: no received quantity or quality flag, and it adds CodeImputationParc
    /// and SegmentMarcheId.
    /// </summary>
    public class SQLiteModelLigneCommandeVente : SQLiteModelBase
    {
        public string Numero { get; set; }
        public string Designation { get; set; }
        public decimal QuantiteAchatVente { get; set; }
        public string ArticleId { get; set; }
        public string ImputationInterventionId { get; set; }
        /// <summary>
        /// EnteteId keys the sales-order header. It is copied as a plain string, with no check that
        /// the header exists.
        /// </summary>
        public string EnteteId { get; set; }
        public string ImputationEtablissementId { get; set; }
        public string TypeAchatVenteId { get; set; }
        public string UniteAchatVenteId { get; set; }
        public string RefExterne { get; set; }
        public DateTime DateTransfert { get; set; }
        public string MagasinId { get; set; }
        public string ReferenceFabricant { get; set; }
        public string ReferenceFournisseur { get; set; }
        public decimal PrixUnitaire { get; set; }
        public string DeviseId { get; set; }
        /// <summary>
        /// The amount is stored as given, not recalculated from price, quantity and discount.
        /// </summary>
        public decimal Montant { get; set; }
        public decimal Remise { get; set; }
        public string ImputationPersonneId { get; set; }
        public DateTime DateLivraisonPrevue { get; set; }
        public string ImputationParcId { get; set; }
        /// <summary>
        /// CodeImputationParc is kept next to ImputationParcId as a separate column. The converters
        /// copy each independently, so the two can disagree if the model does.
        /// </summary>
        public string CodeImputationParc { get; set; }
        public string ImputationSectionBudgetaireId { get; set; }
        public string ContratId { get; set; }
        public string ImputationAxeAnalytiqueId { get; set; }
        public string ImputationSocieteId { get; set; }
        public string ImputationCompteGeneralId { get; set; }
        public string SegmentMarcheId { get; set; }
        /// <summary>
        /// A plain int order number with default 0, copied without range or uniqueness checks.
        /// </summary>
        public int NumeroOrdre { get; set; }


        /// <summary>
        /// Reads every sales-line column from a ModelLigneCommandeVente after the base copy, and
        /// requires that exact model type.
        /// </summary>
        public override void SQLiteConverter(ModelBase sqlServerChildObject)
        {
            // The cast runs first, so a purchase-line model passed by mistake throws before
            // anything on this row changes.
            var sqlServerObject = (ModelLigneCommandeVente)sqlServerChildObject;
            base.SQLiteConverter(sqlServerChildObject);
            Numero = sqlServerObject.Numero;
            Designation = sqlServerObject.Designation;
            QuantiteAchatVente = sqlServerObject.QuantiteAchatVente;
            ArticleId = sqlServerObject.ArticleId;
            ImputationInterventionId = sqlServerObject.ImputationInterventionId;
            EnteteId = sqlServerObject.EnteteId;
            ImputationEtablissementId = sqlServerObject.ImputationEtablissementId;
            TypeAchatVenteId = sqlServerObject.TypeAchatVenteId;
            UniteAchatVenteId = sqlServerObject.UniteAchatVenteId;
            RefExterne = sqlServerObject.RefExterne;
            DateTransfert = sqlServerObject.DateTransfert;
            MagasinId = sqlServerObject.MagasinId;
            ReferenceFabricant = sqlServerObject.ReferenceFabricant;
            ReferenceFournisseur = sqlServerObject.ReferenceFournisseur;
            PrixUnitaire = sqlServerObject.PrixUnitaire;
            DeviseId = sqlServerObject.DeviseId;
            Montant = sqlServerObject.Montant;
            Remise = sqlServerObject.Remise;
            ImputationPersonneId = sqlServerObject.ImputationPersonneId;
            DateLivraisonPrevue = sqlServerObject.DateLivraisonPrevue;
            ImputationParcId = sqlServerObject.ImputationParcId;
            CodeImputationParc = sqlServerObject.CodeImputationParc;
            ImputationSectionBudgetaireId = sqlServerObject.ImputationSectionBudgetaireId;
            ContratId = sqlServerObject.ContratId;
            ImputationAxeAnalytiqueId = sqlServerObject.ImputationAxeAnalytiqueId;
            ImputationSocieteId = sqlServerObject.ImputationSocieteId;
            ImputationCompteGeneralId = sqlServerObject.ImputationCompteGeneralId;
            SegmentMarcheId = sqlServerObject.SegmentMarcheId;
            NumeroOrdre = sqlServerObject.NumeroOrdre;
        }

        /// <summary>
        /// Writes every sales-line column into the caller's ModelLigneCommandeVente in place,
        /// mirroring SQLiteConverter column for column.
        /// </summary>
        public override void SQLServerConverter(ModelBase sqlServerChildObject)
        {
            // A target of the wrong type fails at this cast, before the base class writes to it.
            var sqlServerObject = (ModelLigneCommandeVente)sqlServerChildObject;
            base.SQLServerConverter(sqlServerChildObject);
            sqlServerObject.Numero = Numero;
            sqlServerObject.Designation = Designation;
            sqlServerObject.QuantiteAchatVente = QuantiteAchatVente;
            sqlServerObject.ArticleId = ArticleId;
            sqlServerObject.ImputationInterventionId = ImputationInterventionId;
            sqlServerObject.EnteteId = EnteteId;
            sqlServerObject.ImputationEtablissementId = ImputationEtablissementId;
            sqlServerObject.TypeAchatVenteId = TypeAchatVenteId;
            sqlServerObject.UniteAchatVenteId = UniteAchatVenteId;
            sqlServerObject.RefExterne = RefExterne;
            sqlServerObject.DateTransfert = DateTransfert;
            sqlServerObject.MagasinId = MagasinId;
            sqlServerObject.ReferenceFabricant = ReferenceFabricant;
            sqlServerObject.ReferenceFournisseur = ReferenceFournisseur;
            sqlServerObject.PrixUnitaire = PrixUnitaire;
            sqlServerObject.DeviseId = DeviseId;
            sqlServerObject.Montant = Montant;
            sqlServerObject.Remise = Remise;
            sqlServerObject.ImputationPersonneId = ImputationPersonneId;
            sqlServerObject.DateLivraisonPrevue = DateLivraisonPrevue;
            sqlServerObject.ImputationParcId = ImputationParcId;
            sqlServerObject.CodeImputationParc = CodeImputationParc;
            sqlServerObject.ImputationSectionBudgetaireId = ImputationSectionBudgetaireId;
            sqlServerObject.ContratId = ContratId;
            sqlServerObject.ImputationAxeAnalytiqueId = ImputationAxeAnalytiqueId;
            sqlServerObject.ImputationSocieteId = ImputationSocieteId;
            sqlServerObject.ImputationCompteGeneralId = ImputationCompteGeneralId;
            sqlServerObject.SegmentMarcheId = SegmentMarcheId;
            sqlServerObject.NumeroOrdre = NumeroOrdre;
        }
    }
}
