using SQLite;

namespace SQLite
{
    /// <summary>
    /// Local row for an instruction attached to an asset, scoped by site code; it has no activation
    /// context field of its own.
    /// </summary>
    public class SQLiteModelConsigneParc : SQLiteModelBase
    {
        public string ParcId { get; set; } = null;
        public string Note { get; set; } = null;
        public string TypeConsigneId { get; set; } = null;
        public string CodeSite { get; set; } = null;
        public string ConsigneId { get; set; } = null;
        public byte[] Pictogramme { get; set; } = null;
        public string PictogrammePath { get; set; } = null;

        /// <summary>
        /// Convert from SQLServer child object model to SQLite Object.
        /// </summary>
        /// <param name="sqlServerChildObject">SQLServer child object converted into robust base model</param>
        public override void SQLiteConverter(data.ModelBase sqlServerChildObject)
        {
            // Throws InvalidCastException when the argument is not a ModelConsigneParc.
            data.ModelConsigneParc child = (data.ModelConsigneParc)sqlServerChildObject;

            base.SQLiteConverter(sqlServerChildObject);

            //Conversion Child object
            ParcId = child.ParcId;
            Note = child.Note;
            TypeConsigneId = child.TypeConsigneId;
            CodeSite = child.CodeSite;
            ConsigneId = child.ConsigneId;
            Pictogramme = child.Pictogramme;
            PictogrammePath = child.PictogrammePath;
        }

        /// <summary>
        /// Convert from SQLite Object to SQLServer child object model.
        /// </summary>
        /// <param name="sqlServerChildObject">SQLServer child object to fill by SQLite base model Object</param>
        public override void SQLServerConverter(data.ModelBase sqlServerChildObject)
        {
            // Throws InvalidCastException when the argument is not a ModelConsigneParc.
            data.ModelConsigneParc child = (data.ModelConsigneParc)sqlServerChildObject;

            base.SQLServerConverter(sqlServerChildObject);

            //Conversion Child object
            child.ParcId = ParcId;
            child.Note = Note;
            child.TypeConsigneId = TypeConsigneId;
            child.CodeSite = CodeSite;
            child.ConsigneId = ConsigneId;
            child.Pictogramme = Pictogramme;
            child.PictogrammePath = PictogrammePath;
        }
    }
}
