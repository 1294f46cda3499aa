/*
 * Moves a RelNatureReleve row between local SQLite storage and data.ModelRelNatureReleve both
 * ways. The argument is cast and the base converter is called before the five specific properties
 * are copied.
 */
namespace SQLite
{
    //SQLite Model
    public class SQLiteModelRelNatureReleve : SQLiteModelBase
	{
		#region SpecificProperties
		/// <summary>
		/// The three flags are independent bools; nothing here stops, for example,
		/// ReleveObligatoire and AutoriseEnReleveAdditionnel from both being true.
		/// </summary>
		public bool ReleveObligatoire { get; set; }
		public bool AutoriseEnReleveAdditionnel { get; set; }
		public bool Preferentiel { get; set; }
		/// <summary>
		/// NatureId and NatureTechniqueId are copied as given, null included; no lookup checks that
		/// they name existing records.
		/// </summary>
		public string NatureId { get; set; }
		public string NatureTechniqueId { get; set; }
		#endregion

		#region overrides
		//Convert SQLServer Model into SQLiteModel
		public override void SQLiteConverter(data.ModelBase sqlServerChildObject)
		{
			data.ModelRelNatureReleve element = (data.ModelRelNatureReleve)sqlServerChildObject;
			base.SQLiteConverter(sqlServerChildObject);
			this.ReleveObligatoire = element.ReleveObligatoire;
			this.AutoriseEnReleveAdditionnel = element.AutoriseEnReleveAdditionnel;
			this.Preferentiel = element.Preferentiel;
			this.NatureId = element.NatureId;
			this.NatureTechniqueId = element.NatureTechniqueId;
		}

		//Convert SQLiteModel into SQLServer Model
		public override void SQLServerConverter(data.ModelBase sqlServerChildObject)
		{
			data.ModelRelNatureReleve element = (data.ModelRelNatureReleve)sqlServerChildObject;
			base.SQLServerConverter(sqlServerChildObject);
			element.ReleveObligatoire = this.ReleveObligatoire;
			element.AutoriseEnReleveAdditionnel = this.AutoriseEnReleveAdditionnel;
			element.Preferentiel = this.Preferentiel;
			element.NatureId = this.NatureId;
			element.NatureTechniqueId = this.NatureTechniqueId;
		}
		#endregion
	}
}
