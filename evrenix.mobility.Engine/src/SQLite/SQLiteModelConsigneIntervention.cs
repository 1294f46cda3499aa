using SQLite;

namespace SQLite
{
    /// <summary>
    /// Local row for an instruction attached to an intervention, optionally tied to an activation
    /// context and carrying its own pictogram bytes and path.
    /// </summary>
    public class SQLiteModelConsigneIntervention : SQLiteModelBase
    {
        public string InterventionId { get; set; } = null;
        public string Note { get; set; } = null;
        public string OrigineId { get; set; } = null;
        public string TypeConsigneId { get; set; } = null;
        public string ConsigneId { get; set; } = null;
        public string ContexteActivationId { get; set; } = null;
        public byte[] Pictogramme { get; set; } = null;
        public string PictogrammePath { get; set; } = null;

        /// <summary>
        /// Convert from SQLServer child object model to SQLite Object.
        /// </summary>
        /// <param name="sqlServerChildObject">SQLServer child object converted into robust base model</param>
        public override void SQLiteConverter(data.ModelBase sqlServerChildObject)
        {
            // Throws InvalidCastException when the argument is not a ModelConsigneIntervention.
            data.ModelConsigneIntervention child = (data.ModelConsigneIntervention)sqlServerChildObject;

            base.SQLiteConverter(sqlServerChildObject);

            //Conversion Child object
            InterventionId = child.InterventionId;
            Note = child.Note;
            OrigineId = child.OrigineId;
            TypeConsigneId = child.TypeConsigneId;
            ConsigneId = child.ConsigneId;
            ContexteActivationId = child.ContexteActivationId;
            // The pictogram array reference is shared with the source model, not duplicated.
            Pictogramme = child.Pictogramme;
            PictogrammePath = child.PictogrammePath;
        }

        /// <summary>
        /// Convert from SQLite Object to SQLServer child object model.
        /// </summary>
        /// <param name="sqlServerChildObject">SQLServer child object to fill by SQLite base model Object</param>
        public override void SQLServerConverter(data.ModelBase sqlServerChildObject)
        {
            // Throws InvalidCastException when the argument is not a ModelConsigneIntervention.
            data.ModelConsigneIntervention child = (data.ModelConsigneIntervention)sqlServerChildObject;

            base.SQLServerConverter(sqlServerChildObject);

            //Conversion Child object
            child.InterventionId = InterventionId;
            child.Note = Note;
            child.OrigineId = OrigineId;
            child.TypeConsigneId = TypeConsigneId;
            child.ConsigneId = ConsigneId;
            child.ContexteActivationId = ContexteActivationId;
            child.Pictogramme = Pictogramme;
            child.PictogrammePath = PictogrammePath;
        }
    }
}
