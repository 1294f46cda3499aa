/*
 * Carries a single version string, VersionDll, and copies it to and from ModelVersionData after
 * the base class copies its own members. SQLiteConverter reads from the argument, and
 * SQLServerConverter writes into it.
 */
using data;

namespace SQLite
{

    public class SQLiteModelVersionData : SQLiteModelBase
    {

        // Accessors
        #region Accessors

        // Simple attributes
        public string VersionDll { get; set; }

        // FK
        #endregion


        // Methods
        #region Methods

        public override void SQLiteConverter(ModelBase sqlServerChildObject)
        {
            // Any other ModelBase type makes this cast throw InvalidCastException before anything
            // is copied.
            ModelVersionData element = (ModelVersionData)sqlServerChildObject;
            base.SQLiteConverter(sqlServerChildObject);
            // Simple attributes
            this.VersionDll = element.VersionDll;

            // FK
        }

        public override void SQLServerConverter(ModelBase sqlServerChildObject)
        {
            ModelVersionData element = (ModelVersionData)sqlServerChildObject;
            base.SQLServerConverter(sqlServerChildObject);
            // Simple attributes
            element.VersionDll = this.VersionDll;

            // FK
        }
        #endregion
    }
} //end of root namespace declaration
