/*
 * Carries a RelQteArticleMagasin row between local SQLite storage and
 * data.ModelRelQteArticleMagasin in both directions. Each converter casts its argument, calls the
 * base converter, then copies the ten specific properties with no conversion, so quantities and
 * amounts arrive exactly as the source holds them.
 */
namespace SQLite
{
    //SQLite Model
    public class SQLiteModelRelQteArticleMagasin : SQLiteModelBase
	{
        #region SpecificProperties
        public string Designation { get; set; }
        public string Note { get; set; }
        /// <summary>
        /// ArticleId and MagasinId, like UniteGestionId and FamilleArticleId below, are copied
        /// without lookup or existence check.
        /// </summary>
        public string ArticleId { get; set; }
        public string MagasinId { get; set; }
        /// <summary>
        /// Pump and QuantiteStock are decimal and copied as is; nothing here recalculates them or
        /// rejects negative values.
        /// </summary>
        public decimal Pump { get; set; }
        public string Emplacement { get; set; }
        public decimal QuantiteStock { get; set; }
        public string UniteGestionId { get; set; }
        public string FamilleArticleId { get; set; }
        /// <summary>
        /// SuiviParLot is a plain bool copied each way; the converters don't compare it with any
        /// lot rows.
        /// </summary>
        public bool SuiviParLot { get; set; }
        #endregion

        #region overrides
        //Convert SQLServer Model into SQLiteModel
        public override void SQLiteConverter(data.ModelBase sqlServerChildObject)
        {
            data.ModelRelQteArticleMagasin element = (data.ModelRelQteArticleMagasin)sqlServerChildObject;
            base.SQLiteConverter(sqlServerChildObject);
            this.Designation = element.Designation;
            this.Note = element.Note;
            this.ArticleId = element.ArticleId;
            this.MagasinId = element.MagasinId;
            this.Pump = element.Pump;
            this.Emplacement = element.Emplacement;
            this.QuantiteStock = element.QuantiteStock;
            this.UniteGestionId = element.UniteGestionId;
            this.FamilleArticleId = element.FamilleArticleId;
            this.SuiviParLot = element.SuiviParLot;
        }

        //Convert SQLiteModel into SQLServer Model
        public override void SQLServerConverter(data.ModelBase sqlServerChildObject)
        {
            data.ModelRelQteArticleMagasin element = (data.ModelRelQteArticleMagasin)sqlServerChildObject;
            base.SQLServerConverter(sqlServerChildObject);
            element.Designation = this.Designation;
            element.Note = this.Note;
            element.ArticleId = this.ArticleId;
            element.MagasinId = this.MagasinId;
            element.Pump = this.Pump;
            element.Emplacement = this.Emplacement;
            element.QuantiteStock = this.QuantiteStock;
            element.UniteGestionId = this.UniteGestionId;
            element.FamilleArticleId = this.FamilleArticleId;
            element.SuiviParLot = this.SuiviParLot;
        }
        #endregion
	}
}
