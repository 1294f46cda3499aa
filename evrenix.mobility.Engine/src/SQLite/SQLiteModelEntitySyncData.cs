/*
 * Carries a sync-mapping record: Mode, RemoteEntityId, EvrenixEntityId and FK_LogSyncData. These
 * four strings are copied to and from a ModelEntitySyncData. SQLiteConverter reads from the
 * argument into this object, and SQLServerConverter writes this object back into the argument.
 * Both let the base class copy its members first.
 */
using data;

namespace SQLite
{

    public class SQLiteModelEntitySyncData : SQLiteModelBase
    {

        // Accessors
        #region Accessors

        // Simple attributes
        public string Mode { get; set; }
        public string RemoteEntityId { get; set; }
        public string EvrenixEntityId { get; set; }

        // FK
        public string FK_LogSyncData { get; set; }
        #endregion


        // Methods
        #region Methods

        public override void SQLiteConverter(ModelBase sqlServerChildObject)
        {
            ModelEntitySyncData element = (ModelEntitySyncData)sqlServerChildObject;
            base.SQLiteConverter(sqlServerChildObject);
            // Simple attributes
            this.Mode = element.Mode;
            this.RemoteEntityId = element.RemoteEntityId;
            this.EvrenixEntityId = element.EvrenixEntityId;

            // FK
            this.FK_LogSyncData = element.FK_LogSyncData;
        }

        /// <summary>
        /// This method must assign exactly the properties that SQLiteConverter reads. A property
        /// added to one method but not the other is silently lost on a round trip.
        /// </summary>
        public override void SQLServerConverter(ModelBase sqlServerChildObject)
        {
            ModelEntitySyncData element = (ModelEntitySyncData)sqlServerChildObject;
            base.SQLServerConverter(sqlServerChildObject);
            // Simple attributes
            element.Mode = this.Mode;
            element.RemoteEntityId = this.RemoteEntityId;
            element.EvrenixEntityId = this.EvrenixEntityId;

            // FK
            element.FK_LogSyncData = this.FK_LogSyncData;
        }
        #endregion
    }
} //end of root namespace declaration
