using SQLite;

namespace SQLite
{
    /// <summary>
    /// Local row for a coded label, ordered by NumeroOrdre and optionally linked to a parent label
    /// and a class.
    /// </summary>
    public class SQLiteModelCodeLibelle : SQLiteModelBase
    {
        public string Code { get; set; } = null;
        public int NumeroOrdre { get; set; } = 0;
        public string CouleurFond { get; set; } = null;
        public string CouleurTexte { get; set; } = null;
        public string RefExterne { get; set; } = null;
        public string Note { get; set; } = null;
        public string ParentId { get; set; } = null;
        public string ClasseId { get; set; } = null;

        /// <summary>
        /// Ignore keeps this out of the table, so Classe survives only in memory and is empty after
        /// a reload from the database.
        /// </summary>
        [Ignore]
        public string Classe { get; set; } = null;
        /// <summary>
        /// Holds the visibility condition as a JSON text column because SQLite-net cannot store the
        /// object type directly.
        /// </summary>
        public string EvrenixVisibilityCondition { get; set; } = null;

        /// <summary>
        /// Convert from SQLServer child object model to SQLite Object.
        /// </summary>
        /// <param name="sqlServerChildObject">SQLServer child object converted into robust base model</param>
        public override void SQLiteConverter(data.ModelBase sqlServerChildObject)
        {
            data.ModelCodeLibelle child = (data.ModelCodeLibelle)sqlServerChildObject;

            base.SQLiteConverter(sqlServerChildObject);

            //Conversion Child object
            Code = child.Code;
            NumeroOrdre = child.NumeroOrdre;
            CouleurFond = child.CouleurFond;
            CouleurTexte = child.CouleurTexte;
            RefExterne = child.RefExterne;
            Note = child.Note;
            ParentId = child.ParentId;
            ClasseId = child.ClasseId;
            Classe = child.Classe;
            // A null condition serializes to the text "null", which deserializes back to null, so
            // the round trip keeps absence intact.
            EvrenixVisibilityCondition = Newtonsoft.Json.JsonConvert.SerializeObject(child.EvrenixVisibilityCondition, SQLiteModelBase.JsonSettings);
        }

        /// <summary>
        /// Convert from SQLite Object to SQLServer child object model.
        /// </summary>
        /// <param name="sqlServerChildObject">SQLServer child object to fill by SQLite base model Object</param>
        public override void SQLServerConverter(data.ModelBase sqlServerChildObject)
        {
            data.ModelCodeLibelle child = (data.ModelCodeLibelle)sqlServerChildObject;

            base.SQLServerConverter(sqlServerChildObject);

            //Conversion Child object
            child.Code = Code;
            child.NumeroOrdre = NumeroOrdre;
            child.CouleurFond = CouleurFond;
            child.CouleurTexte = CouleurTexte;
            child.RefExterne = RefExterne;
            child.Note = Note;
            child.ParentId = ParentId;
            // Classe is deliberately not copied back: the column is ignored, so a row read from
            // the database would only ever give null here.
            child.ClasseId = ClasseId;
            // Throws a JsonException if the stored text is not valid JSON for EvrenixVisibility;
            // a null column is not valid input for DeserializeObject, so it maps to a null condition.
            child.EvrenixVisibilityCondition = EvrenixVisibilityCondition == null ? null : Newtonsoft.Json.JsonConvert.DeserializeObject<data.EvrenixVisibility>(EvrenixVisibilityCondition, SQLiteModelBase.JsonSettings);
        }
    }
}
