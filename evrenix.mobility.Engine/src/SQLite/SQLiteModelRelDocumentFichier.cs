/*
 * Moves a RelDocumentFichier row between local SQLite storage and data.ModelRelDocumentFichier.
 * Besides keys and ordering fields, the row carries BinaryData and NomFichierLocal, so bytes or a
 * local file name can be stored alongside the link. Each converter casts its argument, calls the
 * base converter, then copies the nine specific properties unchanged.
 */
using SQLite;

namespace SQLite
{
    //SQLite Model
    public class SQLiteModelRelDocumentFichier : SQLiteModelBase
    {
        #region SpecificProperties
        public string Identifiant { get; set; }
        public string Shapetype { get; set; }
        /// <summary>
        /// NumeroOrdre is copied as is; the converters neither renumber it nor check it against
        /// sibling rows.
        /// </summary>
        public int NumeroOrdre { get; set; }
        public string Note { get; set; }
        public bool VuEnDeporte { get; set; }
        public string DocumentId { get; set; }
        public string FichierId { get; set; }
        /// <summary>
        /// Assigning the array hands over a reference, so the converters copy no bytes themselves.
        /// BinaryData and NomFichierLocal are independent, and either may be null.
        /// </summary>
        public byte[] BinaryData { get; set; }
        public string NomFichierLocal { get; set; }
        #endregion

        #region overrides
        //Convert SQLServer Model into SQLiteModel
        public override void SQLiteConverter(data.ModelBase sqlServerChildObject)
        {
            data.ModelRelDocumentFichier element = (data.ModelRelDocumentFichier)sqlServerChildObject;
            base.SQLiteConverter(sqlServerChildObject);
            this.Identifiant = element.Identifiant;
            this.Shapetype = element.Shapetype;
            this.NumeroOrdre = element.NumeroOrdre;
            this.Note = element.Note;
            this.VuEnDeporte = element.VuEnDeporte;
            this.DocumentId = element.DocumentId;
            this.FichierId = element.FichierId;
            this.BinaryData = element.BinaryData;
            this.NomFichierLocal = element .NomFichierLocal;
        }

        //Convert SQLiteModel into SQLServer Model
        public override void SQLServerConverter(data.ModelBase sqlServerChildObject)
        {
            data.ModelRelDocumentFichier element = (data.ModelRelDocumentFichier)sqlServerChildObject;
            base.SQLServerConverter(sqlServerChildObject);
            element.Identifiant = this.Identifiant;
            element.Shapetype = this.Shapetype;
            element.NumeroOrdre = this.NumeroOrdre;
            element.Note = this.Note;
            element.VuEnDeporte = this.VuEnDeporte;
            element.DocumentId = this.DocumentId;
            element.FichierId = this.FichierId;
            element.BinaryData = this.BinaryData;
            element.NomFichierLocal = this.NomFichierLocal;
        }
        #endregion
    }
}
