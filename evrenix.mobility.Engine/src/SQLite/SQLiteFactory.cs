/*
 * Converts lists of rows between the server-side ModelBase types and the SQLite model types,
 * picking the concrete target type at run time from a shape name. SQLiteObjectsGeneration and
 * SQLServerObjectsGeneration mirror each other. Each one resolves the target type by reflection,
 * creates one instance per source row in the same order, and hands the copying to the row's own
 * converter method. A null or empty input returns one of two shared static empty lists. A failure
 * during conversion is logged and rethrown.
 */
using System;
using System.Collections.Generic;
using data;
using FileBase = dao.Fichier;
using tools;

namespace SQLite
{
    public static class SQLiteFactory
    {
        /// <summary>
        /// The same instance is returned on every null or empty call to SQLiteObjectsGeneration, so
        /// all those callers share one list object.
        /// </summary>
        private static readonly List<SQLiteModelBase> _sqliteEmptyList = new List<SQLiteModelBase>();
        private static readonly List<ModelBase> _sqlServerEmptyList = new List<ModelBase>();
        /// <summary>
        /// Prefix for the SQLite model type name: with shapeType "X" the lookup is this namespace
        /// followed by ".SQLiteModelX".
        /// </summary>
        private static string _clientSQLiteModelsNamespace = typeof(SQLiteModelBase).Namespace;
        /// <summary>
        /// Used as a template: the "ModelBase" text inside this assembly-qualified name is replaced
        /// to reach the server model type for a shape.
        /// </summary>
        private static string _zenriVanModelsAssemblyName = typeof(ModelBase).AssemblyQualifiedName;
        public static List<String> PropertiesRejected = new List<string>();
        public static List<String> ObjectsRejected = new List<string>();
        //Fonction principale.
        public static List<SQLiteModelBase> SQLiteObjectsGeneration(List<ModelBase> sqlServerRows, string shapeType)
        {
            // Si la liste reçu est null, sortie direct
            if (sqlServerRows == null) return _sqliteEmptyList;

            //Si la liste reçu n'est pas vide
            if (sqlServerRows.Count > 0)
            {
                // Reads Actif on the first row and discards the value. Any exception from it is
                // only logged as a warning, and conversion still goes on.
                try
                {
                    //On cherche notre objet actif dans le premier elements de la liste reçu
                    var actifFlag = sqlServerRows[0].Actif;
                }
                catch (Exception ex)
                {
                    string exMessage = ex.Message;
                    Diagnostic.Log(Diagnostic.ELevelLog.Warn, "SQLiteObjectsGeneration", ex.Message, ex);
                }
                //On créer notre liste de ModelBase pour tenir la place en mémoire.
                var SQliteRows = new List<SQLiteModelBase>(sqlServerRows.Count);
                //On recherche l 'objet type dans le namespace du SQLite
                var sqliteModeleType = Type.GetType(_clientSQLiteModelsNamespace + ".SQLiteModel" + shapeType, true);
                // The type lookup just above passes throwOnError true and sits outside this try,
                // so an unknown shape throws without being logged here. In the loop, Add runs
                // before the index, so element i is always the instance just created for source
                // row i.
                try
                {
                    //Pour chaque éléments de la liste reçu
                    for (int i = 0; i < sqlServerRows.Count; i++)
                    {
                        //On cree l'objet type
                        SQliteRows.Add((SQLiteModelBase)Activator.CreateInstance(sqliteModeleType));
                        //On convertie l'element vers le bon type grace à la fonction créer dans chaque models DAO
                        SQliteRows[i].SQLiteConverter(sqlServerRows[i]);
                    }
                }
                catch (Exception ex)
                {
                    // The half-built list is dropped, and the original exception reaches the
                    // caller after the warning is logged.
                    Diagnostic.Log(Diagnostic.ELevelLog.Warn, "SQLiteObjectsGeneration", ex.Message, ex);
                    throw;
                }
                //On retourne la liste SQlite contenant des type dérivé de ModelBase (SQLList)
                return SQliteRows;
            }
            else
            {
                // A non-null but empty input gives the shared static empty list, not a new list.
                return _sqliteEmptyList;
            }
        }

        //Fonction secondaire.
        public static List<ModelBase> SQLServerObjectsGeneration(List<SQLiteModelBase> sqliteRows, string shapeType)
        {
            // Si la liste reçu est null, sortie direct
            if (sqliteRows == null) return _sqlServerEmptyList;

            //Si la liste reçu n'est pas vide
            if (sqliteRows.Count > 0)
            {
                // Same probe as in SQLiteObjectsGeneration: an exception from reading Actif on the
                // first row is logged, and conversion goes on.
                try
                {
                    //On cherche notre objet actif dans le premier elements de la liste reçu
                    var actifFlag = sqliteRows[0].Actif;
                }
                catch (Exception ex)
                {
                    string exMessage = ex.Message;
                    Diagnostic.Log(Diagnostic.ELevelLog.Warn, "SQLServerObjectsGeneration", ex.Message, ex);
                }
                //On créer notre liste de ModelBase pour tenir la place en mémoire.                
                var sqlServerRows = new List<ModelBase>(sqliteRows.Count);
                // Example: with shapeType "X", the "ModelBase" part of the qualified name becomes
                // "ModelX", and the rest of the assembly information stays the same.
                var modelAssemblyName = _zenriVanModelsAssemblyName.Replace("ModelBase", "Model" + shapeType);
                // Passing true makes an unknown model name throw here, before the try below, so
                // that failure is not logged by this method.
                var modelType = Type.GetType(modelAssemblyName, true);
                // Each SQLite row fills the empty server instance created at the same index; the
                // direction is the reverse of SQLiteConverter.
                try
                { 
                    //Pour chaque éléments de la liste reçu
                    for (int i = 0; i < sqliteRows.Count; i++)
                    {
                        //On cree l'objet type
                        sqlServerRows.Add((ModelBase)Activator.CreateInstance(modelType));
                        //On convertie l'element vers le bon type grace à la fonction créer dans chaque models DAO
                        sqliteRows[i].SQLServerConverter(sqlServerRows[i]);
                    }
                }
                catch (Exception ex)
                {
                    // Logged as a warning and then rethrown, so the caller never gets a partly
                    // filled list.
                    Diagnostic.Log(Diagnostic.ELevelLog.Warn, "SQLServerObjectsGeneration", ex.Message, ex);
                    throw;
                }
                return sqlServerRows;
            }
            else
            {
                // The empty result is the shared static list here as well.
                return _sqlServerEmptyList;
            }
        }
    }
}
