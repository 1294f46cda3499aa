/*
 * Holds the offline, online and app-data managers in static slots, each of which can be set once.
 * Callers must register the managers through the setters before reading the properties, which
 * return null until then.
 */
namespace data
{
    public abstract class DataManager
    {
        /// <summary>
        /// These fields are shared by all callers in the process, and null means the manager is not
        /// registered yet.
        /// </summary>
        private static IOfflineDataManager _managerOffLine = null;
        private static IOnlineDataManager _managerOnLine = null;
        private static IAppDataManager _managerAppData = null;
        public static IOfflineDataManager Offline { get => DataManager._managerOffLine; }
        public static IOnlineDataManager Online { get => DataManager._managerOnLine; }
        public static IAppDataManager AppData { get => DataManager._managerAppData; }

        public static void SetOfflineDataManager(IOfflineDataManager mgr)
        {
            // A second registration throws instead of replacing the manager already in use.
            // Passing null leaves the slot open for a later call.
            if (DataManager._managerOffLine != null) { throw new System.InvalidOperationException("Le manager est déjà initialisé."); }
            DataManager._managerOffLine = mgr;
        }

        public static void SetOnlineDataManager(IOnlineDataManager mgr)
        {
            if (DataManager._managerOnLine != null) { throw new System.InvalidOperationException("Le manager est déjà initialisé."); }
            DataManager._managerOnLine = mgr;
        }

        public static void SetAppDataManager(IAppDataManager mgr)
        {
            if (DataManager._managerAppData != null) { throw new System.InvalidOperationException("Le manager est déjà initialisé."); }
            DataManager._managerAppData = mgr;
        }
    }
}
