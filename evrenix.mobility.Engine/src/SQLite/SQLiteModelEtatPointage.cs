/*
 * Mirrors one EtatPointage record for SQLite. SQLiteConverter copies Code and Note from a
 * ModelEtatPointage after the base converter runs, and SQLServerConverter copies them back into
 * one.
 */
using data;

namespace SQLite
{
    public class SQLiteModelEtatPointage : SQLiteModelBase
    {
        #region propriétés du model miroir

        public string Code { get; set; }
        public string Note { get; set; }

        #endregion

		#region convertisseurs


		public override void SQLiteConverter(ModelBase sqlServerChildObject)
		{
			ModelEtatPointage cObject = (ModelEtatPointage)sqlServerChildObject;
			base.SQLiteConverter(sqlServerChildObject);
            Code = cObject.Code;
            Note = cObject.Note;
		}

		/// <summary>
		/// Updates the given model in place; nothing is returned.
		/// </summary>
		public override void SQLServerConverter(ModelBase sqlServerChildObject)
		{
			ModelEtatPointage cObject = (ModelEtatPointage)sqlServerChildObject;
			base.SQLServerConverter(sqlServerChildObject);
            cObject.Code = Code;
            cObject.Note = Note;
        }
        #endregion
    }
}
