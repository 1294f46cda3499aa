// DataService: where the app's local database files lie, as FormDeplacementReparableView names
// them (getDbPath("Photos.db"), Photo.Db): in the app's own data folder.
using System;
using System.IO;

namespace evrenix.mobility.UIKit
{
    public static class DataService
    {
        /// <summary>
        /// Full path of the database file of that name in the app's data folder.
        /// </summary>
        public static string getDbPath(string fileName)
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), fileName);
        }

        /// <summary>
        /// The photos database.
        /// </summary>
        public static class Photo
        {
            public static string Db { get { return getDbPath("Photos.db"); } }
        }
    }
}
