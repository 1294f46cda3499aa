using SQLite;

namespace SQLite
{
    /// <summary>
    /// Local row for an instruction attached to an operation; it carries pictogram bytes but,
    /// unlike the intervention variant, no pictogram path.
    /// </summary>
    public class SQLiteModelConsigneOperation : SQLiteModelBase
    {
        public string OperationId { get; set; } = null;
        public string Note { get; set; } = null;
        public string TypeConsigneId { get; set; } = null;
        public string PerspectiveId { get; set; } = null;
        public byte[] Pictogramme { get; set; } = null;
        public string ConsigneId { get; set; } = null;
        public string ContexteActivationId { get; set; } = null;

        /// <summary>
        /// Convert from SQLServer child object model to SQLite Object.
        /// </summary>
        /// <param name="sqlServerChildObject">SQLServer child object converted into robust base model</param>
        public override void SQLiteConverter(data.ModelBase sqlServerChildObject)
        {
            // Throws InvalidCastException when the argument is not a ModelConsigneOperation.
            data.ModelConsigneOperation child = (data.ModelConsigneOperation)sqlServerChildObject;

            base.SQLiteConverter(sqlServerChildObject);

            //Conversion Child object
            OperationId = child.OperationId;
            Note = child.Note;
            TypeConsigneId = child.TypeConsigneId;
            PerspectiveId = child.PerspectiveId;
            Pictogramme = child.Pictogramme;
            ConsigneId = child.ConsigneId;
            ContexteActivationId = child.ContexteActivationId;
        }

        /// <summary>
        /// Convert from SQLite Object to SQLServer child object model.
        /// </summary>
        /// <param name="sqlServerChildObject">SQLServer child object to fill by SQLite base model Object</param>
        public override void SQLServerConverter(data.ModelBase sqlServerChildObject)
        {
            // Throws InvalidCastException when the argument is not a ModelConsigneOperation.
            data.ModelConsigneOperation child = (data.ModelConsigneOperation)sqlServerChildObject;

            base.SQLServerConverter(sqlServerChildObject);

            //Conversion Child object
            child.OperationId = OperationId;
            child.Note = Note;
            child.TypeConsigneId = TypeConsigneId;
            child.PerspectiveId = PerspectiveId;
            child.Pictogramme = Pictogramme;
            child.ConsigneId = ConsigneId;
            child.ContexteActivationId = ContexteActivationId;
        }
    }
}
