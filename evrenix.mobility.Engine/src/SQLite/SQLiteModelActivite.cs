using SQLite;

namespace SQLite
{
    /// <summary>
    /// Local SQLite row for an activity. SQLite-net maps each public read/write property to a
    /// column of the same name, so renaming a property changes the stored schema.
    /// </summary>
    public class SQLiteModelActivite : SQLiteModelBase
    {
        public bool Absence { get; set; } = false;
        public string TypeActiviteId { get; set; } = null;
        public string SiteId { get; set; } = null;
        public string CouleurId { get; set; } = null;

        /// <summary>
        /// Convert from SQLServer child object model to SQLite Object.
        /// </summary>
        /// <param name="sqlServerChildObject">SQLServer child object converted into robust base model</param>
        public override void SQLiteConverter(data.ModelBase sqlServerChildObject)
        {
            // The cast throws InvalidCastException if the caller passes any other ModelBase
            // subtype; callers must pair each SQLite row type with its matching data model.
            data.ModelActivite child = (data.ModelActivite)sqlServerChildObject;

            // Base fields are copied before the child fields, so a child assignment here wins if
            // the base ever writes a property of the same name.
            base.SQLiteConverter(sqlServerChildObject);

            //Conversion Child object
            Absence = child.Absence;
            TypeActiviteId = child.TypeActiviteId;
            SiteId = child.SiteId;
            CouleurId = child.CouleurId;
        }

        /// <summary>
        /// Convert from SQLite Object to SQLServer child object model.
        /// </summary>
        /// <param name="sqlServerChildObject">SQLServer child object to fill by SQLite base model Object</param>
        public override void SQLServerConverter(data.ModelBase sqlServerChildObject)
        {
            data.ModelActivite child = (data.ModelActivite)sqlServerChildObject;

            // Same order as the inbound converter: base fields first, then the activity fields, so
            // both directions stay symmetric.
            base.SQLServerConverter(sqlServerChildObject);

            //Conversion Child object
            child.Absence = Absence;
            child.TypeActiviteId = TypeActiviteId;
            child.SiteId = SiteId;
            child.CouleurId = CouleurId;
        }
    }
}
