/*
 * Maps a DemandeSortieMagasin row between SQLite and data.ModelDemandeSortieMagasin.
 * SQLiteConverter fills this object from a model, and SQLServerConverter fills a given model from
 * this object. Each method casts, lets the base class convert the shared columns, then copies all
 * thirteen properties by name with no conversion, so the two property lists must be edited
 * together.
 */
using SQLite;

namespace SQLite
{
    public class SQLiteModelDemandeSortieMagasin : SQLiteModelBase
    {
        public string StatutId { get; set; } = null;
        public string ImputationPersonneId { get; set; } = null;
        public string ImputationInterventionId { get; set; } = null;
        public string ImputationEtablissementId { get; set; } = null;
        public string ArticleId { get; set; } = null;
        public string MagasinId { get; set; } = null;
        /// <summary>
        /// This has no initializer, so it holds default(DateTime), which equals the
        /// DateTime.MinValue set explicitly on DateTransfert, until a conversion runs.
        /// </summary>
        public System.DateTime DateSouhaitee { get; set; }
        public decimal QuantiteDemande { get; set; } = 0;
        /// <summary>
        /// No relation between this and QuantiteDemande is enforced here. For example, a requested
        /// quantity of 5 and a served total of 7 are copied unchanged.
        /// </summary>
        public decimal QuantiteServieTotale { get; set; } = 0;
        public string Note { get; set; } = null;
        public string Casier { get; set; } = null;
        public string RefExterne { get; set; } = null;
        public System.DateTime DateTransfert { get; set; } = System.DateTime.MinValue;

        /// <summary>
        /// Convert from SQLServer child object model to SQLite Object.
        /// </summary>
        /// <param name="sqlServerChildObject">SQLServer child object converted into robust base model</param>
        public override void SQLiteConverter(data.ModelBase sqlServerChildObject)
        {
            // Any other model type fails the cast with InvalidCastException before anything is
            // written. A null argument fails once its fields are read.
            data.ModelDemandeSortieMagasin child = (data.ModelDemandeSortieMagasin)sqlServerChildObject;

            base.SQLiteConverter(sqlServerChildObject);

            //Conversion Child object
            StatutId = child.StatutId;
            ImputationPersonneId = child.ImputationPersonneId;
            ImputationInterventionId = child.ImputationInterventionId;
            ImputationEtablissementId = child.ImputationEtablissementId;
            ArticleId = child.ArticleId;
            MagasinId = child.MagasinId;
            DateSouhaitee = child.DateSouhaitee;
            QuantiteDemande = child.QuantiteDemande;
            QuantiteServieTotale = child.QuantiteServieTotale;
            Note = child.Note;
            Casier = child.Casier;
            RefExterne = child.RefExterne;
            DateTransfert = child.DateTransfert;
        }

        /// <summary>
        /// Convert from SQLite Object to SQLServer child object model.
        /// </summary>
        /// <param name="sqlServerChildObject">SQLServer child object to fill by SQLite base model Object</param>
        public override void SQLServerConverter(data.ModelBase sqlServerChildObject)
        {
            // Casting before the base call means a wrong model type leaves the target untouched.
            data.ModelDemandeSortieMagasin child = (data.ModelDemandeSortieMagasin)sqlServerChildObject;

            base.SQLServerConverter(sqlServerChildObject);

            //Conversion Child object
            child.StatutId = StatutId;
            child.ImputationPersonneId = ImputationPersonneId;
            child.ImputationInterventionId = ImputationInterventionId;
            child.ImputationEtablissementId = ImputationEtablissementId;
            child.ArticleId = ArticleId;
            child.MagasinId = MagasinId;
            child.DateSouhaitee = DateSouhaitee;
            child.QuantiteDemande = QuantiteDemande;
            child.QuantiteServieTotale = QuantiteServieTotale;
            child.Note = Note;
            child.Casier = Casier;
            child.RefExterne = RefExterne;
            child.DateTransfert = DateTransfert;
        }
    }
}
