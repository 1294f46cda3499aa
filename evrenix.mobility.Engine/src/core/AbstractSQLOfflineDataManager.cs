namespace core
{
    /// <summary>
    /// Base of the offline manager kept in a SQLite database. The last one built is the Instance,
    /// and ToolBox gives the raw queries the synchronisation and the screens run on the database.
    /// </summary>
    public abstract class AbstractSQLOfflineDataManager : AbtractOfflineDataManager
    {
        public static AbstractSQLOfflineDataManager Instance { get; private set; }

        public data.ISQLToolBox ToolBox { get; set; }

        protected AbstractSQLOfflineDataManager()
        {
            Instance = this;
        }
    }
}
