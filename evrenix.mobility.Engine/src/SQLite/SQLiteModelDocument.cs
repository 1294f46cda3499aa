/*
 * Mirrors one Document record for SQLite and copies its values to and from a ModelDocument.
 * SQLiteConverter reads the server model into this object, and SQLServerConverter writes this
 * object's values into the given model. Both call the base converter before copying their own five
 * fields.
 */
using System;
using data;

namespace SQLite
{
    public class SQLiteModelDocument : SQLiteModelBase
    {
        #region propriétés du model miroir

        public string Note { get; set; }
        public string Indice { get; set; }
        public string Url { get; set; }
        public DateTime DateMaJ { get; set; }
        public string TypeDocumentId { get; set; }

        #endregion

		#region convertisseurs


		public override void SQLiteConverter(ModelBase sqlServerChildObject)
		{
			ModelDocument cObject = (ModelDocument)sqlServerChildObject;
			base.SQLiteConverter(sqlServerChildObject);
            Note = cObject.Note;
            Indice = cObject.Indice;
            Url = cObject.Url;
            DateMaJ = cObject.DateMaJ;
            TypeDocumentId = cObject.TypeDocumentId;
		}

		/// <summary>
		/// Changes the model passed in rather than returning a new one, so the caller must supply
		/// an existing ModelDocument.
		/// </summary>
		public override void SQLServerConverter(ModelBase sqlServerChildObject)
		{
			ModelDocument cObject = (ModelDocument)sqlServerChildObject;
			base.SQLServerConverter(sqlServerChildObject);
            cObject.Note = Note;
            cObject.Indice = Indice;
            cObject.Url = Url;
            cObject.DateMaJ = DateMaJ;
            cObject.TypeDocumentId = TypeDocumentId;
        }
        #endregion
    }
}
