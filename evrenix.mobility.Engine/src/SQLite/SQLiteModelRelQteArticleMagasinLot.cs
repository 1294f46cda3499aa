/*
 * Moves a RelQteArticleMagasinLot row between local SQLite storage and
 * data.ModelRelQteArticleMagasinLot both ways. The argument is cast first, and the base converter
 * runs before the three specific fields are copied.
 */
namespace SQLite
{
    //SQLite Model
    public class SQLiteModelRelQteArticleMagasinLot : SQLiteModelBase
	{
		#region SpecificProperties
		/// <summary>
		/// Quantite is copied unchanged; no check ties it to the ArticleStockeId row's stock, and
		/// zero or negative values are not rejected.
		/// </summary>
		public decimal Quantite { get; set; }
		public string LotId { get; set; }
		public string ArticleStockeId { get; set; }
		#endregion

		#region overrides
		//Convert SQLServer Model into SQLiteModel
		public override void SQLiteConverter(data.ModelBase sqlServerChildObject)
		{
			data.ModelRelQteArticleMagasinLot element = (data.ModelRelQteArticleMagasinLot)sqlServerChildObject;
			base.SQLiteConverter(sqlServerChildObject);
			this.Quantite = element.Quantite;
			this.LotId = element.LotId;
			this.ArticleStockeId = element.ArticleStockeId;
		}

		//Convert SQLiteModel into SQLServer Model
		public override void SQLServerConverter(data.ModelBase sqlServerChildObject)
		{
			data.ModelRelQteArticleMagasinLot element = (data.ModelRelQteArticleMagasinLot)sqlServerChildObject;
			base.SQLServerConverter(sqlServerChildObject);
			element.Quantite = this.Quantite;
			element.LotId = this.LotId;
			element.ArticleStockeId = this.ArticleStockeId;
		}
		#endregion
	}
}
