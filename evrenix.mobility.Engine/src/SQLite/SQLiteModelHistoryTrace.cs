/*
 * Mirrors one HistoryTrace record for SQLite and moves its seven fields between this object and a
 * ModelHistoryTrace. SQLiteConverter reads from the model after the base converter runs.
 * SQLServerConverter writes into it the same way, leaving the values unchanged.
 */
using System;
using data;

namespace SQLite
{
    public class SQLiteModelHistoryTrace : SQLiteModelBase
    {
        #region propriétés du model miroir

        public string Shapetype { get; set; }
        public string Identifiant { get; set; }
        public string TypeAction { get; set; }
        /// <summary>
        /// DateAction is copied as is; no time-zone or Kind adjustment happens in either converter.
        /// </summary>
        public DateTime DateAction { get; set; }
        public string MotifModification { get; set; }
        public string Machine { get; set; }
        public string CodeUtilisateur { get; set; }

        #endregion

		#region convertisseurs


		/// <summary>
		/// A null argument passes the cast; the copy then fails with NullReferenceException at the
		/// first member read, unless the base converter has already failed.
		/// </summary>
		public override void SQLiteConverter(ModelBase sqlServerChildObject)
		{
			ModelHistoryTrace cObject = (ModelHistoryTrace)sqlServerChildObject;
			base.SQLiteConverter(sqlServerChildObject);
            Shapetype = cObject.Shapetype;
            Identifiant = cObject.Identifiant;
            TypeAction = cObject.TypeAction;
            DateAction = cObject.DateAction;
            MotifModification = cObject.MotifModification;
            Machine = cObject.Machine;
            CodeUtilisateur = cObject.CodeUtilisateur;
		}

		public override void SQLServerConverter(ModelBase sqlServerChildObject)
		{
			ModelHistoryTrace cObject = (ModelHistoryTrace)sqlServerChildObject;
			base.SQLServerConverter(sqlServerChildObject);
            cObject.Shapetype = Shapetype;
            cObject.Identifiant = Identifiant;
            cObject.TypeAction = TypeAction;
            cObject.DateAction = DateAction;
            cObject.MotifModification = MotifModification;
            cObject.Machine = Machine;
            cObject.CodeUtilisateur = CodeUtilisateur;
        }
        #endregion
    }
}
