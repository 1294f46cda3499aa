/*
 * Moves a NatureReleve record between its local SQLite row and data.ModelNatureReleve.
 * SQLiteConverter reads from the given model into this row, and SQLServerConverter writes this row
 * into the given model. Both cast the argument to the concrete type, call the base converter, then
 * copy the five specific properties one by one.
 */
namespace SQLite
{
    //SQLite Model
    public class SQLiteModelNatureReleve : SQLiteModelBase
	{
        #region SpecificProperties
        public string Code { get; set; }
        public string Note { get; set; }
        /// <summary>
        /// Both flags are plain bool, so a row always stores true or false and no unset state
        /// survives the round trip.
        /// </summary>
        public bool ReleveObligatoire { get; set; }
        public bool DuplicationRapport { get; set; }
        public string TypeConsigneId { get; set; }
        #endregion

        #region overrides
        //Convert SQLServer Model into SQLiteModel
        public override void SQLiteConverter(data.ModelBase sqlServerChildObject)
        {
            data.ModelNatureReleve element = (data.ModelNatureReleve)sqlServerChildObject;
            base.SQLiteConverter(sqlServerChildObject);
            this.Code = element.Code;
            this.Note = element.Note;
            this.ReleveObligatoire = element.ReleveObligatoire;
            this.DuplicationRapport = element.DuplicationRapport;
            this.TypeConsigneId = element.TypeConsigneId;
        }

        //Convert SQLiteModel into SQLServer Model
        public override void SQLServerConverter(data.ModelBase sqlServerChildObject)
        {
            data.ModelNatureReleve element = (data.ModelNatureReleve)sqlServerChildObject;
            base.SQLServerConverter(sqlServerChildObject);
            element.Code = this.Code;
            element.Note = this.Note;
            element.ReleveObligatoire = this.ReleveObligatoire;
            element.DuplicationRapport = this.DuplicationRapport;
            element.TypeConsigneId = this.TypeConsigneId;
        }
		#endregion
	}
}
