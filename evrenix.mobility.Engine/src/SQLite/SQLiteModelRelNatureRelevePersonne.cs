/*
 * Carries a RelNatureRelevePersonne row between local SQLite storage and
 * data.ModelRelNatureRelevePersonne in both directions. The argument is cast first, the base
 * converter runs, then the three specific strings are copied unchanged.
 */
namespace SQLite
{
    //SQLite Model
    public class SQLiteModelRelNatureRelevePersonne : SQLiteModelBase
	{
		#region SpecificProperties
		/// <summary>
		/// MatriculeAppareil is free text here; neither converter validates its format or ties it
		/// to the two keys.
		/// </summary>
		public string MatriculeAppareil { get; set; }
		public string NatureId { get; set; }
		public string PersonneId { get; set; }
		#endregion

		#region overrides
		//Convert SQLServer Model into SQLiteModel
		public override void SQLiteConverter(data.ModelBase sqlServerChildObject)
		{
			data.ModelRelNatureRelevePersonne element = (data.ModelRelNatureRelevePersonne)sqlServerChildObject;
			base.SQLiteConverter(sqlServerChildObject);
			this.MatriculeAppareil = element.MatriculeAppareil;
			this.NatureId = element.NatureId;
			this.PersonneId = element.PersonneId;
		}

		//Convert SQLiteModel into SQLServer Model
		public override void SQLServerConverter(data.ModelBase sqlServerChildObject)
		{
			data.ModelRelNatureRelevePersonne element = (data.ModelRelNatureRelevePersonne)sqlServerChildObject;
			base.SQLServerConverter(sqlServerChildObject);
			element.MatriculeAppareil = this.MatriculeAppareil;
			element.NatureId = this.NatureId;
			element.PersonneId = this.PersonneId;
		}
		#endregion
	}
}
