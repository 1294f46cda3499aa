/*
 * Carries a RelUsager row between local SQLite storage and data.ModelRelUsager in both directions.
 * Each converter casts its argument, calls the base converter, then copies the four specific
 * properties.
 */
namespace SQLite
{
    //SQLite Model
    public class SQLiteModelRelUsager : SQLiteModelBase
	{
		#region SpecificProperties
		public string ElementParcId { get; set; }
		/// <summary>
		/// NumeroOrdre is copied as is, with no renumbering or duplicate check among rows sharing
		/// an ElementParcId.
		/// </summary>
		public int NumeroOrdre { get; set; }
		public string UsagerId { get; set; }
		public string RoleUsagerId { get; set; }
		#endregion

		#region overrides
		//Convert SQLServer Model into SQLiteModel
		public override void SQLiteConverter(data.ModelBase sqlServerChildObject)
		{
			data.ModelRelUsager element = (data.ModelRelUsager)sqlServerChildObject;
			base.SQLiteConverter(sqlServerChildObject);
			this.ElementParcId = element.ElementParcId;
			this.NumeroOrdre = element.NumeroOrdre;
			this.UsagerId = element.UsagerId;
			this.RoleUsagerId = element.RoleUsagerId;
		}

		//Convert SQLiteModel into SQLServer Model
		public override void SQLServerConverter(data.ModelBase sqlServerChildObject)
		{
			data.ModelRelUsager element = (data.ModelRelUsager)sqlServerChildObject;
			base.SQLServerConverter(sqlServerChildObject);
			element.ElementParcId = this.ElementParcId;
			element.NumeroOrdre = this.NumeroOrdre;
			element.UsagerId = this.UsagerId;
			element.RoleUsagerId = this.RoleUsagerId;
		}
		#endregion
	}
}
