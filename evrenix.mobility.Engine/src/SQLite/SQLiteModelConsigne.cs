using SQLite;

namespace SQLite
{
    /// <summary>
    /// Local row for a base instruction: note, type and pictogram only. The scoped instruction rows
    /// point back to it by ConsigneId.
    /// </summary>
    public class SQLiteModelConsigne : SQLiteModelBase
    {
        public string Note { get; set; } = null;
        public string TypeConsigneId { get; set; } = null;
        public byte[] Pictogramme { get; set; } = null;

        /// <summary>
        /// Convert from SQLServer child object model to SQLite Object.
        /// </summary>
        /// <param name="sqlServerChildObject">SQLServer child object converted into robust base model</param>
        public override void SQLiteConverter(data.ModelBase sqlServerChildObject)
        {
            // Throws InvalidCastException when the argument is not a ModelConsigne.
            data.ModelConsigne child = (data.ModelConsigne)sqlServerChildObject;

            base.SQLiteConverter(sqlServerChildObject);

            //Conversion Child object
            Note = child.Note;
            TypeConsigneId = child.TypeConsigneId;
            Pictogramme = child.Pictogramme;
        }

        /// <summary>
        /// Convert from SQLite Object to SQLServer child object model.
        /// </summary>
        /// <param name="sqlServerChildObject">SQLServer child object to fill by SQLite base model Object</param>
        public override void SQLServerConverter(data.ModelBase sqlServerChildObject)
        {
            // Throws InvalidCastException when the argument is not a ModelConsigne.
            data.ModelConsigne child = (data.ModelConsigne)sqlServerChildObject;

            base.SQLServerConverter(sqlServerChildObject);

            //Conversion Child object
            child.Note = Note;
            child.TypeConsigneId = TypeConsigneId;
            child.Pictogramme = Pictogramme;
        }
    }
}
