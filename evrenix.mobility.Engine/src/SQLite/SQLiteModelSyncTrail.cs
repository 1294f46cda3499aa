using System;


namespace SQLite
{

    /// <summary>
    /// Local record of when a given shape type and identifier were last synced.
    /// </summary>
    public class SQLiteModelSyncTrail : SQLiteModelBase
    {
        #region Accessors

        /// <summary>
        /// Holds one of the names listed in ZenriVanInfos.ShapeTypes.
        /// </summary>
        public string Shapetype { get; set; }
        public string Identifiant { get; set; }
        public string Name { get; set; }
        public DateTime DateDerniereSynchro { get; set; }

        #endregion Accessors
    }
} //end of root namespace declaration
