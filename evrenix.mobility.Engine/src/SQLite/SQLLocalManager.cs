using core;
using dao;
using data;
using static engine.Sync;
using service;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using core;
using tools;
using evrenix.mobility.Engine.Cultures;
using Dialogs = evrenix.mobility.UIKit.Dialogs;
using Filtre = data.Filtre;

namespace SQLite
{
    /// <summary>
    /// Gestion des opérations de base de données SQLLite.
    /// </summary>
    /// <remarks>
    /// Cet accès fonctionne même sans connexion à la base EVRENIX.
    /// </remarks>
    public class SQLLocalManager : core.AbstractSQLOfflineDataManager, ISQLToolBox
    {

        /// <summary>
        /// Forcer la regénération de la structure des données.
        /// </summary>
        private static bool _forceRegeneration = false;

        /// <summary>
        /// Nombre de lignes au-delà duquel l'insertion n'est plus directe.
        /// </summary>
        private const int MAXIMUM_LIGNES_DIRECT = 99;

        /// <summary>
        /// Fermeture de la base de donnée SQLite.
        /// </summary>
        public void CloseSQLiteConnection()
        {
            SQLiteToolbox.Instance.CloseSQLiteConnection();
        }

        /// <summary>
        /// Le cache local est-il supporté.
        /// </summary>
        private readonly bool _localCacheEnabled = true;

        /// <summary>
        /// Dernier utilisateur connecté.
        /// </summary>
        private string _identifiantUtilisateur = "";

        /// <summary>
        /// Dernière URL utilisée.
        /// </summary>
        private string _identifiantUrl = "";

        /// <summary>
        /// Cache local des données des modèles gérés.
        /// </summary>
        private Dictionary<string, Dictionary<string, ModelBase>> _daoLocalCache = new Dictionary<string, Dictionary<string, ModelBase>>();

        /// <summary>
        /// Requêtes locales exécutées sur la base SQLite par shapetype.
        /// </summary>
        private Dictionary<string, List<string>> _sqliteQueriesHistory = new Dictionary<string, List<string>>();

        /// <summary>
        /// Liste des shapetypes pour les quels on supporte le cache local en mémoire.
        /// </summary>
        private readonly string[] _modelsInCache = ZenriVanInfos.ShapeTypes;
        
        /// <summary>
        /// Constructeur.
        /// </summary>
        public SQLLocalManager()
        {
        }

        /// <summary>
        /// Réinitialisation du cache de données.
        /// </summary>
        public override void ResetCache(bool allowResetOnCurrentUser = true)
        {
            // The connection is reopened on the synchro directory before tables are created.
            // CreateNewTable is called for every shape type on each reset.
            ToolBox = this;
            SQLiteToolbox.Instance.CloseSQLiteConnection();
            SQLiteToolbox.Instance.OpenSQLiteConnection(core.AppManagerAccess.Manager.SynchroDirectory);

            _forceRegeneration = false;

            foreach (string shapeType in ZenriVanInfos.ShapeTypes)
            {
                SQLiteToolbox.Instance.CreateNewTable(SQLiteToolbox.Instance.GenerateSQLiteModelType(shapeType));
            }
            SQLiteToolbox.Instance.CreateNewTable(typeof(SQLiteModelSyncTrail));

            var currentLocalVersion = ZenriVanInfos.ZenriVanVersion;
            var versionreference = SQLiteToolbox.Instance.GetAllRows("VersionData");
            SQLiteModelVersionData versionInfo = new SQLiteModelVersionData();
            // The restore-or-regenerate choice depends on connectivity. Online, a version mismatch
            // or an empty version table without a backup marks the database for regeneration.
            // Offline, the code only ever restores and never regenerates.
            bool reseau = EvrenixServices.CanConnect;
            if (versionreference != null)
            {
                if (reseau)
                {
                    if (versionreference.Count > 0)
                    {
                        versionInfo = (SQLiteModelVersionData)versionreference[0];
                        if (!versionInfo.VersionDll.Equals(currentLocalVersion))
                        {
                            _forceRegeneration = true;
                        }
                    }
                    else
                    {
                        //On va chercher le backup local s'il existe
                        if (SQLiteToolbox.Instance.IsBackupPresent() && !Engine.Running)
                        {
                            RestoreBackup();
                        }
                        else if (!SQLiteToolbox.Instance.IsBackupPresent() && !Engine.Running)
                        {
                            _forceRegeneration = true;
                        }
                    }
                }
                else
                {
                    if (versionreference.Count == 0)
                    {
                        //On va chercher le backup local s'il existe
                        if (SQLiteToolbox.Instance.IsBackupPresent())
                        {
                            RestoreBackup();
                        }
                    }
                }
                    
            }
            else
            {
                //On va chercher le backup local s'il existe
                if (SQLiteToolbox.Instance.IsBackupPresent())
                {
                    RestoreBackup();
                }
            }
            // The cache is rebuilt when the user or server URL has changed since the last reset,
            // and on every call when allowResetOnCurrentUser is true (the default).
            if (!_identifiantUtilisateur.Equals(EvrenixServices.Utilisateur) || !_identifiantUrl.Equals(EvrenixServices.SessionUser?.Url) || allowResetOnCurrentUser)
            {
                _identifiantUtilisateur = EvrenixServices.Utilisateur;
                _identifiantUrl = EvrenixServices.SessionUser?.Url;

                if (_localCacheEnabled)
                {
                    _daoLocalCache = new Dictionary<string, Dictionary<string, ModelBase>>();
                    _sqliteQueriesHistory = new Dictionary<string, List<string>>();
                    foreach (var shapeType in _modelsInCache)
                    {
                        try
                        {
                            // Add throws on a duplicate shapeType. The catch skips that entry and
                            // keeps the one already added, so later ones are still processed.
                            _daoLocalCache.Add(shapeType, new Dictionary<string, ModelBase>());
                            _sqliteQueriesHistory.Add(shapeType, new List<string>());
                        }
                        catch (Exception)
                        {
                            // Les sous-types et super-types ne doivent pas être initialisés a priori.
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Stores the current data version as row Id "1" and clears both caches. After a
        /// regeneration this must run, or the next ResetCache sees the version mismatch again.
        /// </summary>
        public void UpdateZenriVanInfos()
        {
            var currentLocalVersion = ZenriVanInfos.ZenriVanVersion;
            var versionreference = SQLiteToolbox.Instance.GetAllRows("VersionData");
            SQLiteModelVersionData versionInfo = new SQLiteModelVersionData();
            if (versionreference != null)
            {
                if (versionreference.Count > 0)
                {
                    versionInfo = (SQLiteModelVersionData)versionreference[0];
                    if (!versionInfo.VersionDll.Equals(currentLocalVersion))
                    {
                        versionInfo.VersionDll = currentLocalVersion;
                        SQLiteToolbox.Instance.InsertRow(versionInfo, true, false, false);
                    }
                }
                else
                {
                    versionInfo = new SQLiteModelVersionData();
                    versionInfo.Id = "1";
                    versionInfo.VersionDll = currentLocalVersion;
                    SQLiteToolbox.Instance.InsertRow(versionInfo, true, false, false);
                }
            }
            
            if (_localCacheEnabled)
            {
                _daoLocalCache = new Dictionary<string, Dictionary<string, ModelBase>>();
                _sqliteQueriesHistory = new Dictionary<string, List<string>>();
                foreach (var shapeType in _modelsInCache)
                {
                    // This Add has no catch, unlike the one in ResetCache, so a duplicate
                    // shapeType in _modelsInCache would throw here.
                    _daoLocalCache.Add(shapeType, new Dictionary<string, ModelBase>());
                    _sqliteQueriesHistory.Add(shapeType, new List<string>());
                }
            }
            _forceRegeneration = false;
        }

        public override void Append(string shapeType, List<ModelBase> sqlServerList)
        {
            Append(shapeType, sqlServerList, true);
        }

        /// <summary>
        /// Ajoute une liste d'objets provenant de la base de données serveur dans la base de données locale.
        /// </summary>
        /// <param name="shapeType">Type d'objet serveur.</param>
        /// <param name="sqlServerList">Liste d'objets serveur.</param>
        /// <param name="async">Si true, l'opération se fait dans un Thread différent.</param>
        /// <param name="allowReplaceIfExists">Autorise le rempacement si l'objet est déjà présent en base.</param>
        public override void Append(string shapeType, List<ModelBase> sqlServerList, bool async, bool allowReplaceIfExists = true)
        {
            if (sqlServerList == null) return;
            if (sqlServerList.Count == 0) return;

            // Subtypes written as "Type.Sub" are stored in the table of their base type, which is
            // the part before the first dot. Every entry point below applies the same rule.
            if (shapeType.Contains('.'))
            {
                shapeType = shapeType.Split('.')[0];
            }

            // Duplicate Ids are collapsed, and the first occurrence wins, so the batch never holds
            // two rows with one key.
            var sqlServerList_NonRedondant = sqlServerList.GroupBy(obj => obj.Id).Select(obj => obj.First()).ToList();

            var sqliteList = SQLiteFactory.SQLiteObjectsGeneration(sqlServerList_NonRedondant,shapeType);
            // la requête est rapide pour un nombre de lignes limité
            if (sqlServerList_NonRedondant.Count > MAXIMUM_LIGNES_DIRECT)
            {// opération asynchrone
                if (async)
                {
                    // Any pending transaction is waited for before the background insert is
                    // queued, so two bulk inserts do not overlap.
                    if(SQLiteToolbox.Instance.NeedWaitPendingTransaction()){
                        SQLiteToolbox.Instance.WaitPendingTransaction();
                    }
                    Task.Run(() =>
                    {
                        int rows = SQLiteToolbox.Instance.InsertMultipleRows(sqliteList, false, false, allowReplaceIfExists);
                        Diagnostic.Log(Diagnostic.ELevelLog.Debug, "SQLLocalManager", string.Format("{0} - Append {1} rows.", shapeType, rows));
                    });
                }
                else
                {
                    int rows = SQLiteToolbox.Instance.InsertMultipleRows(sqliteList, false, false, allowReplaceIfExists);
                    Diagnostic.Log(Diagnostic.ELevelLog.Debug, "SQLLocalManager", string.Format("{0} - Append {1} rows.", shapeType, rows));
                }
                if (_localCacheEnabled && _modelsInCache.Contains(shapeType))
                {
                    DeleteOnCache(shapeType, sqlServerList_NonRedondant);
                    // The query history for this type is cleared, so the next filtered query
                    // reloads its results instead of relying on cached ids.
                    if (_sqliteQueriesHistory.ContainsKey(shapeType)) _sqliteQueriesHistory[shapeType].Clear();
                }
            }
            else
            {
                // Small batches always replace existing rows and ignore allowReplaceIfExists. The
                // cache is then overwritten with the new models.
                int rows = SQLiteToolbox.Instance.InsertMultipleRows(sqliteList, false, false, true);
                Diagnostic.Log(Diagnostic.ELevelLog.Debug, "SQLLocalManager", string.Format("{0} - Append {1} rows.", shapeType, rows));
            
                if (_localCacheEnabled && _modelsInCache.Contains(shapeType))
                {
                    WriteOnCache(shapeType, sqlServerList_NonRedondant);
                    if (_sqliteQueriesHistory.ContainsKey(shapeType))
                    {
                        _sqliteQueriesHistory[shapeType].Clear();
                    }
                }
            }
        }

        /// <summary>
        /// Supprime des données.
        /// </summary>
        /// <param name="shapeType">Type des objets à supprimer.</param>
        /// <param name="sqlServerCollection">Collection des objets à supprimer.</param>
        public override void Remove(string shapeType, IEnumerable<ModelBase> sqlServerCollection)
        {
            if (shapeType.Contains('.'))
            {
                shapeType = shapeType.Split('.')[0];
            }


            var sqlServerList = sqlServerCollection.ToList();

            Type sqlLiteModelType = SQLiteToolbox.Instance.GenerateSQLiteModelType(shapeType);

            // Rows are deleted one Id at a time, with one DELETE per model.
            for (int i = 0; i < sqlServerList.Count; i++)
            {
                int rows = SQLiteToolbox.Instance.DeleteRow(sqlServerList[i].Id, sqlLiteModelType);
                Diagnostic.Log(Diagnostic.ELevelLog.Debug, "SQLLocalManager", string.Format("{0} - Delete {1} rows.", shapeType, rows));
            }

            if (_localCacheEnabled && _modelsInCache.Contains(shapeType))
            {
                DeleteOnCache(shapeType, sqlServerList);
            }
        }
        
        /// <summary>
        /// Suppression des données d'une table.
        /// </summary>
        /// <param name="shapeType">Nom de la table sans le préfixe SQLiteModel.</param>
        public void TruncateTable(string shapeType)
        {
            if(shapeType.Contains('.')){
                shapeType = shapeType.Split('.')[0];
            }

            SQLiteToolbox.Instance.TruncateTable(SQLiteToolbox.Instance.GenerateSQLiteModelType(shapeType));

            Diagnostic.Log(Diagnostic.ELevelLog.Debug, "SQLLocalManager/TruncateTable", shapeType ?? "NA" ?? "");

            if (_localCacheEnabled && _modelsInCache.Contains(shapeType))
            {
                // Truncating the table wipes the whole type entry in the cache, but the query
                // history is left in place.
                DeleteOnCache(shapeType, null, true);
            }
        }

        /// <summary>
        /// Effacer les données correspondant au type précisé.
        /// </summary>
        /// <param name="shapeType">Type des objets à effacer.</param>
        public override void Reset(string shapeType)
        {
            if (shapeType.Contains('.'))
            {
                shapeType = shapeType.Split('.')[0];
            }


            // The table is recreated. The true flag is passed through to CreateNewTable.
            SQLiteToolbox.Instance.CreateNewTable(SQLiteToolbox.Instance.GenerateSQLiteModelType(shapeType), true);

            Diagnostic.Log(Diagnostic.ELevelLog.Debug, "Reset", shapeType ?? "NA" ?? "");

            if (_localCacheEnabled && _modelsInCache.Contains(shapeType))
            {
                DeleteOnCache(shapeType, null, true);
            }
        }

        /// <summary>
        /// Récupère la liste des objets selon le filtre indiqué.
        /// </summary>
        /// <param name="filtre">Filtre à appliquer.</param>
        /// <param name="nb">Nombre de résultats souhaités. -1 = Tous.</param>
        /// <returns>Liste des résultats.</returns>
        public override List<T> InternalGetObjects<T>(Filtre filtre, int nb = -1)
        {
            // Gestion des sous types d'objets
            if (filtre.ShapeType.Contains('.'))
            {
                filtre.ShapeType = filtre.ShapeType.Split('.')[0];
            }

            if (filtre.Results != null)
            {
                return GetObjectsById<T>(filtre.ShapeType, filtre.Results);
            }

            string query = SQLiteToolbox.QueryStatementFromFiltre(filtre, "SQLiteModel"+filtre.ShapeType);
            // A LIMIT is added only when nb is positive, so both 0 and -1 return every row.
            if (nb > 0) query += " LIMIT " + nb;

            List<T> daos = new List<T>();
            Type sqlLiteModelType = SQLiteToolbox.Instance.GenerateSQLiteModelType(filtre.ShapeType);

            if (_localCacheEnabled && _modelsInCache.Contains(filtre.ShapeType))
            {
                // Whether the cache is used is decided by text matching on the generated SQL. A
                // "SELECT *" query without WHERE reads the full table and leaves the cache
                // untouched.
                if (query.Contains("SELECT *") && !query.Contains("WHERE"))
                {
                    var raws = SQLiteToolbox.Instance.GetRowsFromQuery(sqlLiteModelType, query);
                    var sqlServerList = SQLiteFactory.SQLServerObjectsGeneration(raws, filtre.ShapeType);

                    // La requête est sur l'ensemble de la base -> on ne touche PAS au cache

                    daos = DomainObject.FromModels<T>(filtre.ShapeType, sqlServerList);
                }
                else if (query.Contains("SELECT *") && query.Contains("WHERE"))
                {
                    // The cache is keyed by the exact query text. On the first run of a query its
                    // rows are cached and the text is recorded.
                    if (!_sqliteQueriesHistory[filtre.ShapeType].Contains(query))
                    {
                        // MISS, on remplit le cache et l'historique

                        var raws = SQLiteToolbox.Instance.GetRowsFromQuery(sqlLiteModelType, query);
                        var sqlServerList = SQLiteFactory.SQLServerObjectsGeneration(raws, filtre.ShapeType);

                        daos = DomainObject.FromModels<T>(filtre.ShapeType, sqlServerList);

                        WriteOnCache(filtre.ShapeType, sqlServerList);
                        _sqliteQueriesHistory[filtre.ShapeType].Add(query);
                    }
                    else
                    {
                        // HIT on Cache et Query
                        query = query.Replace(" * ", " DISTINCT Id ");
                        var ids = SQLiteToolbox.Instance.GetIdsFromTable(query).ToList();

                        var sqlServerList = ReadOnCache(filtre.ShapeType, ids);

                        if (ids.Count > 0)
                        {
                            var raws = SQLiteToolbox.Instance.GetRowsFromIds(filtre.ShapeType, ids);

                            sqlServerList.AddRange(SQLiteFactory.SQLServerObjectsGeneration(raws, filtre.ShapeType));
                        }

                        daos = DomainObject.FromModels<T>(filtre.ShapeType, sqlServerList);
                    }
                }
            }
            else
            {
                var raws = SQLiteToolbox.Instance.GetRowsFromQuery(sqlLiteModelType, query);
                var sqlServerList = SQLiteFactory.SQLServerObjectsGeneration(raws, filtre.ShapeType);

                daos = DomainObject.FromModels<T>(filtre.ShapeType, sqlServerList);
            }

            return daos;
        }

        /// <summary>
        /// Liste des identifiants n'étant pas dans la table.
        /// </summary>
        /// <param name="shapeType">Nom du type d'objet DAO.</param>
        /// <param name="ids">Liste des identifiants à tester.</param>
        /// <returns>Liste des identifiants n'étant pas dans la table.</returns>
        public override List<string> NotExists(string shapeType, IEnumerable<string> ids)
        {
            // An empty input is returned as is. Otherwise null or empty Ids are dropped and
            // duplicates removed.
            if (!ids.Any()) return ids.ToList();

            if (shapeType.Contains('.'))
            {
                shapeType = shapeType.Split('.')[0];
            }

            ids = ids.Where(x => !string.IsNullOrEmpty(x)).Distinct().ToList();

            var sqlServerIds = new HashSet<string>(ids);

            if (_localCacheEnabled)
            {
                if (_modelsInCache.Contains(shapeType))
                {
                    try
                    {
                        // Ids found in the cache are treated as existing and are not queried. A
                        // cache error is swallowed, and the ids are then all checked against
                        // SQLite.
                        foreach (var element in sqlServerIds.ToList())
                        {
                            if (_daoLocalCache[shapeType].ContainsKey(element))
                            {
                                sqlServerIds.Remove(element);
                            }
                        }
                    }
                    catch
                    {
                        
                    }
                }
            }

            if(sqlServerIds.Count() == 0) return sqlServerIds.ToList();

            try
            {
                var sqliteIds = SQLiteToolbox.Instance.Exists(shapeType, sqlServerIds);
                var rawResult = sqlServerIds.Except(sqliteIds);

                return rawResult.ToList();
            }
            catch { }
            
            return sqlServerIds.ToList();


        }
        
        /// <summary>
        /// Méthode utilisée par la méthode GetObjects. Elle a pour but de remplacer la méthode GetRows même si, pour le moment,
        /// toutes les requêtes sont émises au format SQL.
        /// </summary>
        /// <typeparam name="T">Type de DAO.</typeparam>
        /// <param name="shapeType">Type d'objets.</param>
        /// <param name="ids">Liste des identifiants à récupérer.</param>
        /// <returns>Liste des objets trouvés.</returns>
        public override List<T> GetObjectsById<T>(string shapeType, IEnumerable<string> ids)
        {
            // Gestion des sous types d'objets
            if (shapeType.Contains('.'))
            {
                shapeType = shapeType.Split('.')[0];
            }
            var resultAsList = ids.ToList();

            List<T> daoFromCache = null;
            if (_localCacheEnabled)
            {
                if (_modelsInCache.Contains(shapeType))
                {
                    // ReadOnCache removes the Ids it finds from resultAsList, so afterwards the
                    // list holds only the Ids still to load.
                    var sqlServerListFromCache = ReadOnCache(shapeType, resultAsList);
                    daoFromCache = DomainObject.FromModels<T>(shapeType, sqlServerListFromCache);

                    // Toutes les valeurs ont été trouvées en cache.
                    if (resultAsList.Count == 0)
                    {
                        return daoFromCache;
                    }
                }
            }

            var finalDaoList = new List<T>();
            List<T> daos = null;

            List<SQLiteModelBase> sqliteRawResults = new List<SQLiteModelBase>();
            Type sqlLiteModelType = SQLiteToolbox.Instance.GenerateSQLiteModelType(shapeType);
            SQLiteModelBase sqlLiteModelBase = null;

            int minNbForQuery = 3;//nombre minimum d'element en base requetés en utilisant la méthode GetIn de SQLiteToolbox
            // From 3 Ids upward a single IN-style query is used. Below that, or when that query
            // returns null, rows are read one at a time.
            if (resultAsList.Count >= minNbForQuery)
            {
                sqliteRawResults = SQLiteToolbox.Instance.GetRowsFromIds(shapeType, resultAsList);
            }

            //si on n'a pas assez d'elements en base on recupere un par un sinon on utilise la requete getIn
            //sqliteRawResults == null -> getin a revoyé une erreur
            if (resultAsList.Count < minNbForQuery || sqliteRawResults == null)
            {
                if (sqliteRawResults == null) sqliteRawResults = new List<SQLiteModelBase>();
                for (int i = 0; i < resultAsList.Count; i++)
                {
                    if (resultAsList[i] == null) continue;

                    sqlLiteModelBase = SQLiteToolbox.Instance.GetRow(resultAsList[i], sqlLiteModelType);
                    if (sqlLiteModelBase != null)
                    {
                        sqliteRawResults.Add(sqlLiteModelBase);
                    }
                }
            }

            var sqlServerModelsFromSQLite = SQLiteFactory.SQLServerObjectsGeneration(sqliteRawResults, shapeType);
            daos = DomainObject.FromModels<T>(shapeType, sqlServerModelsFromSQLite);

            if (_localCacheEnabled)
            {
                if (_modelsInCache.Contains(shapeType))
                {
                    WriteOnCache(shapeType, sqlServerModelsFromSQLite);
                }
            }

            // Cached objects come first in the result, followed by those read from SQLite. The
            // input order is not kept.
            if (daoFromCache != null) finalDaoList.AddRange(daoFromCache);
            finalDaoList.AddRange(daos);

            return finalDaoList;
        }
        

        /// <summary>
        /// Récupère le nombre d'éléments dans une table.
        /// </summary>
        /// <param name="filtre">Filtre permettant de sélectionner les éléments.</param>
        /// <returns>Nombre d'éléments dans la table des firéfixe SQLiteModel.</returns>
        public override int InternalGetCount(Filtre filtre)
        {
            // Gestion des sous types d'objets
            if (filtre.ShapeType.Contains('.'))
            {
                filtre.ShapeType = filtre.ShapeType.Split('.')[0];
            }

            string query = SQLiteToolbox.QueryStatementFromFiltre(filtre, "SQLiteModel"+filtre.ShapeType);

            // The same filter SQL is reused with the projection swapped. This relies on the
            // generated query containing " * ".
            query = query.Replace(" * ", " COUNT(1) ");

            int count = SQLiteToolbox.Instance.GetDatabaseGenericValue<int>(query);

            return count;
        }

        /// <summary>
        /// Retourne oui ou non la table de données possède des enregistrements.
        ///
        /// Pour TOUTE table, la méthode équivaudrait a GetCount > 0.
        ///
        /// SQLLocalManager implémente cette méthode différemment. Le but est de limiter l'accès a la base de donnée SQLite via des logiques locales. potentiellement plus performantes.
        /// 
        /// </summary>
        /// <param name="filtre">Filtre permettant de sélectionner les éléments.</param>
        /// <param name="nbMin">Nombre minimum attendu.</param>
        /// <returns>Vrai si la table des préfixe SQLiteModel contient au moins nbMin éléments.</returns>
        public override bool InternalHas(Filtre filtre, int nbMin)
        {
            if (filtre.ShapeType.Contains('.')) filtre.ShapeType = filtre.ShapeType.Split('.')[0];

            string query = SQLiteToolbox.QueryStatementFromFiltre(filtre, "SQLiteModel" + filtre.ShapeType);

            query = query.Replace(" * ", " 1 ");

            // The inner query stops after nbMin rows, so the count is at most nbMin and the table
            // is never fully scanned. If nbMin is 0, "LIMIT 0" yields 0 rows, and 0 >= 0 still
            // returns true.
            query += string.Format(" LIMIT {0}", nbMin);

            string queryCount = "SELECT COUNT(1) FROM (" + query + ")";

            int count = SQLiteToolbox.Instance.GetDatabaseGenericValue<int>(queryCount);

            return count >= nbMin;
        }
        
        public List<T> QueryDataGeneric<T>(string query) where T : new()
        {
            return SQLiteToolbox.Instance.GetDataFromTable(new T(), query);
        }

        public List<DomainObject> QueryRows(string shapeType, string query)
        {
            var raws = SQLiteToolbox.Instance.GetRowsFromQuery(SQLiteToolbox.Instance.GenerateSQLiteModelType(shapeType), query);
            var servermodels = SQLiteFactory.SQLServerObjectsGeneration(raws, shapeType);

            return DomainObject.FromModels<DomainObject>(shapeType, servermodels);
        }

        /// <summary>
        /// Enregistre un DAO dans le cache.
        /// </summary>
        /// <param name="shapeType">Type d'objet.</param>
        /// <param name="models">Liste des DAO.</param>
        private void WriteOnCache(string shapeType, List<ModelBase> models)
        {
            try
            {
                for (int i = 0; i < models.Count; i++)
                {
                    // An existing entry is overwritten, so the cache holds the most recently
                    // written model for each Id.
                    if (_daoLocalCache[shapeType].ContainsKey(models[i].Id))
                    {
                        _daoLocalCache[shapeType][models[i].Id] = models[i];
                    }
                    else
                    {
                        _daoLocalCache[shapeType].Add(models[i].Id, models[i]);
                    }
                }
            }
            catch (Exception e) 
            {
                // Walks to the innermost exception so that the log carries its root message.
                for(; e.InnerException != null; e = e.InnerException) ;
                Diagnostic.Log(Diagnostic.ELevelLog.Warn, "WriteOnCache", e.Message, e, false);
            }
        }

        private void DeleteOnCache(string shapeType, List<ModelBase> models, bool modelDataFullWipe = false)
        {
            try
            {
                if (!modelDataFullWipe)
                {
                    if (_daoLocalCache.ContainsKey(shapeType))
                    {
                        for (int i = 0; i < models.Count; i++)
                        {
                            // Stops early once the type's cache is empty, because nothing is left
                            // to remove.
                            if (_daoLocalCache[shapeType].Count == 0)
                            {
                                break;
                            }

                            if (_daoLocalCache[shapeType].ContainsKey(models[i].Id))
                            {
                                _daoLocalCache[shapeType].Remove(models[i].Id);
                            }
                        }
                    }
                }
                else
                {
                    // A full wipe replaces the type entry even if it was missing, which
                    // re-registers the type in the cache.
                    _daoLocalCache.Remove(shapeType);
                    _daoLocalCache.Add(shapeType, new Dictionary<string, ModelBase>());
                }
            }
            catch (Exception e) 
            {
                for(; e.InnerException != null; e = e.InnerException) ;
                Diagnostic.Log(Diagnostic.ELevelLog.Warn, "DeleteOnCache", e.Message, e, false);
            }

        }

        /// <summary>
        /// Méthode Read du cache.
        /// </summary>
        /// <param name="shapeType">Type de l'objet.</param>
        /// <param name="ids">Liste des identifiants à récupérer.</param>
        /// <returns>Liste des objets présents dans le cache.</returns>
        private List<ModelBase> ReadOnCache(string shapeType, List<string> ids)
        {
            var sqlServerModels = new List<ModelBase>();
            var idsWithResults = new List<string>();

            // Note that this mutates the caller's list: empty Ids are dropped, and Ids found in
            // the cache are removed afterwards.
            ids.RemoveAll(x => string.IsNullOrEmpty(x));
            try
            {
                for (int i = 0; i < ids.Count; i++)
                {
                    if (_daoLocalCache[shapeType].ContainsKey(ids[i]))
                    {
                        sqlServerModels.Add(_daoLocalCache[shapeType][ids[i]]);
                        idsWithResults.Add(ids[i]);
                    }
                }

                for (int i = 0; i < idsWithResults.Count; i++)
                {
                    ids.Remove(idsWithResults[i]);
                }
            }
            catch (Exception e) 
            {
                for(; e.InnerException != null; e = e.InnerException) ;
                Diagnostic.Log(Diagnostic.ELevelLog.Warn, "WriteOnCache", e.Message, e, false);
            }

            return sqlServerModels;
        }

        #region Méthodes spéciales application AIM Mobile

        /// <summary>
        /// Indique que l'on devra reconstruire la structure de la base de données si elle n'est pas dans la bonne version.
        /// </summary>
        /// <returns>Oui ou Non</returns>
        public bool IsRegenNeeded()
        {
            return _forceRegeneration;
        }

        /// <summary>
        /// Remet le flag de regénération des données à false.
        /// </summary>
        public static void SwitchForceRegenOff()
        {
            _forceRegeneration = false;
        }

        /// <summary>
        /// Met le flag de régénération des données à true.
        /// </summary>
        public static void SwitchForceRegenOn()
        {
            _forceRegeneration = true;
        }

        /// <summary>
        /// Reconstruit la structure de la base de données à la version de l'application.
        /// </summary>
        public void ForceStructureRegeneration()
        {
            RegenerateDataStructure();
        }

        /// <summary>
        /// Réparer la structure de données.
        /// </summary>
        private void RegenerateDataStructure()
        {
            // The old database and its backup are both deleted before the tables are recreated, so
            // the data is not recovered. The version row is left empty until
            // UpdateZenriVanInfos runs.
            SQLiteToolbox.Instance.CloseSQLiteConnection(true);

            // On supprime le backup
            if (SQLiteToolbox.Instance.IsBackupPresent())
            {
                SQLiteToolbox.Instance.DeleteDatabaseBackup();
            }
            // On supprime le fichier
            SQLiteToolbox.Instance.DeleteCurrentDatabase();

            SQLiteToolbox.Instance.OpenSQLiteConnection(core.AppManagerAccess.Manager.SynchroDirectory);

            foreach (string shapeType in ZenriVanInfos.ShapeTypes)
            {
                SQLiteToolbox.Instance.CreateNewTable(SQLiteToolbox.Instance.GenerateSQLiteModelType(shapeType));
            }

            SQLiteToolbox.Instance.CreateNewTable(typeof(SQLiteModelVersionData));
            SQLiteToolbox.Instance.CreateNewTable(typeof(SQLiteModelSyncTrail));

        }

        /// <summary>
        /// Réinitialiser la base de données SQLite.
        /// </summary>
        public void ResetDatabase()
        {
            // Fermeture de la base de données
            SQLiteToolbox.Instance.CloseSQLiteConnection(true);

            // On supprime et crée à nouveau le backup
            UpdateBackup();

            // On supprime la base de données existante
            SQLiteToolbox.Instance.DeleteCurrentDatabase();

            // On ré-ouvre la base de données
            SQLiteToolbox.Instance.OpenSQLiteConnection(core.AppManagerAccess.Manager.SynchroDirectory);

            // Dans le cas d'un premier démarrage en mode déconnecté, il est nécessaire de créer les tables.
            foreach (string shapeType in ZenriVanInfos.ShapeTypes)
            {
                SQLiteToolbox.Instance.CreateNewTable(SQLiteToolbox.Instance.GenerateSQLiteModelType(shapeType));
            }

            SQLiteToolbox.Instance.CreateNewTable(typeof(SQLiteModelVersionData));
            SQLiteToolbox.Instance.CreateNewTable(typeof(SQLiteModelSyncTrail));
        }

        /// <summary>
        /// Taille de la base en Mo.
        /// </summary>
        /// <returns></returns>
        public static int DatabaseSize()
        {
            // Fermeture de la base de données
            SQLiteToolbox.Instance.CloseSQLiteConnection(true);

            // The connection is closed while the file size is read and reopened afterwards.
            int dbsize = SQLiteToolbox.Instance.DatabaseSize();

            SQLiteToolbox.Instance.OpenSQLiteConnection(core.AppManagerAccess.Manager.SynchroDirectory);

            return dbsize;
        }


        /// <summary>
        /// Remplace le backup de la base de données SQLite.
        /// </summary>
        private void UpdateBackup()
        {
            if (SQLiteToolbox.Instance.IsBackupPresent())
            {
                SQLiteToolbox.Instance.DeleteDatabaseBackup();
            }
            // The old backup is removed first, so only one backup copy exists at a time.
            SQLiteToolbox.Instance.BackupCurrentDatabase();
        }

        /// <summary>
        /// Permet de restaurer le backup pour la base de données SQLite.
        /// </summary>
        public void RestoreBackup()
        {
            // Fermeture de la base de données
            SQLiteToolbox.Instance.CloseSQLiteConnection(true);

            // On supprime la base de données existante
            SQLiteToolbox.Instance.DeleteCurrentDatabase();

            
            // If no backup exists, the current file has already been deleted, so reopening creates
            // an empty database.
            if (SQLiteToolbox.Instance.IsBackupPresent())
            {
                // On récupère le backup
                SQLiteToolbox.Instance.RestoreDatabaseBackup();
                // While the engine runs, a blocking alert about the unavailable network is shown.
                // Otherwise only a toast appears.
                if(Engine.Running){
                    Dialogs.Dialog.ShowAlert(Trad.reseau_non_disponible.UpperFirstChar(),
                        Trad.base_locale_restauree.UpperFirstChar(), Trad.ok.UpperFirstChar());
                }else{
                    Dialogs.Toast.Show(Dialogs.Toast.EBadge.Information, Trad.base_locale_restauree.UpperFirstChar());
                }
            }

            // On ré-ouvre la base de données
            SQLiteToolbox.Instance.OpenSQLiteConnection(core.AppManagerAccess.Manager.SynchroDirectory);
        }
            #endregion

        /// <summary>
        /// Échappe une valeur littérale destinée à une requête SQL.
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            // Doubling single quotes lets the value sit inside a quoted SQL literal. Null passes
            // through as null.
            return value?.Replace("'", "''");
        }

        public static void AppendSyncTrail(string shapetype, string id = "", string name = "")
        {
            // The trail Id is derived from shapetype + id + name, so appending again with the same
            // triple replaces the same row instead of adding a duplicate. Because the parts are
            // joined without a separator, ("A","BC","") and ("AB","C","") map to the same Id.
            var unique = shapetype + id + name;
            Guid hashtotal;
            using (var md5 = MD5.Create())
            {
                var destcryptor = md5.ComputeHash(Encoding.Default.GetBytes(unique));
                // An MD5 digest is exactly 16 bytes, which is the length the Guid byte constructor
                // requires.
                hashtotal = new Guid(destcryptor);
            }
                

            var mc_synctrail = new SQLiteModelSyncTrail()
            {
                Id = hashtotal.ToString(),
                Shapetype = shapetype,
                Identifiant = id,
                Name = name,
                DateDerniereSynchro = DateTime.Now.AddMinutes(-1)
            };

            SQLiteToolbox.Instance.InsertRow(mc_synctrail,true,false,false);
        }

        public static void RemoveSyncTrail(string shapetype, string id = "", string name = "")
        {
            // With no id or name given, only the shapetype filter applies, and only the first
            // matching Id is deleted.
            var purgequery = "SELECT Id FROM SQLiteModelSyncTrail WHERE Shapetype = '" + EscapeSqlValue(shapetype) + "'";
            if (!string.IsNullOrEmpty(id)) purgequery += " AND Identifiant = '" + EscapeSqlValue(id) + "'";
            if (!string.IsNullOrEmpty(name)) purgequery += " AND Name = '" + EscapeSqlValue(name) + "'";

            try
            {
                var id_to_delete = SQLiteToolbox.Instance.GetDatabaseGenericValue<string>(purgequery);
                if (!string.IsNullOrEmpty(id_to_delete)) SQLiteToolbox.Instance.DeleteRow(id_to_delete, typeof(SQLiteModelSyncTrail));
            }
            catch
            {

            }
        }

        public static void RemoveAllSyncTrail()
        {
            var purgequery = "DELETE FROM SQLiteModelSyncTrail";

            try
            {
                // The DELETE is run through the generic-value reader, and the returned value is
                // ignored.
                SQLiteToolbox.Instance.GetDatabaseGenericValue<bool>(purgequery);
            }
            catch
            {

            }
        }

        public static bool IsExpiredSyncTrail(int interval, string shapetype, string id = "", string name = "")
        {
            // Returns the minutes elapsed since the last sync of the matching trail, rounded. Only
            // the first matching row is read when several match.
            var trailquery =  
                 "SELECT ROUND ((julianday(DATETIME('now','localtime'))-julianday(DateDerniereSynchro)) * 1440)" +
                 " FROM SQLiteModelSyncTrail WHERE Shapetype = '" + EscapeSqlValue(shapetype) + "'";

            if (!string.IsNullOrEmpty(id)) trailquery += " AND Identifiant = '" + EscapeSqlValue(id) + "'";
            if (!string.IsNullOrEmpty(name)) trailquery += " AND Name = '" + EscapeSqlValue(name) + "'";

            try
            {
                var elapsedtime = SQLiteToolbox.Instance.GetDatabaseGenericValue<int>(trailquery);
                // A result of 0 counts as expired, and this also covers the case where no trail
                // row exists. A trail written within the last minute also reads 0 because
                // AppendSyncTrail backdates it by one minute, but ROUND can give 1 instead. Any
                // query error reports the trail as not expired.
                return elapsedtime == 0 || elapsedtime > interval;
            }
            catch (System.Exception)
            {
                return false;
            }
        }

        public static void PurgeSyncTrail()
        {
            // This compares calendar dates, not times: a trail is dropped once its sync date is
            // more than 14 days before today's date, in UTC.
            var purgequery =
                 "DELETE FROM SQLiteModelSyncTrail WHERE DATE(DateDerniereSynchro) < DATE('now','-14 day')";

            try
            {
                SQLiteToolbox.Instance.GetDatabaseGenericValue<bool>(purgequery);
            }
            catch (System.Exception)
            {

            }
        }
        public static void ClearObsoleteDataFromEntity(string shapetype, int interval)
        {
            try
            {
                // Age is measured in minutes: the day difference from julianday is multiplied by
                // 1440. With interval 20160, a row synced 15 days ago (21600 minutes) qualifies
                // and one synced 13 days ago (18720 minutes) does not.
                var query = $"SELECT * FROM SQLiteModel{shapetype} WHERE ROUND((julianday(DATETIME('now','localtime'))-julianday(DateDerniereSynchro)) *1440) > {interval} " +
                            $"AND DateDerniereSynchro >= '{DateTime.MinValue.ToString("yyyy-MM-dd HH:mm:ss")}'";
                

                // Only rows whose DateDerniereSynchro is later than DateTime.MinValue are purged,
                // so records that were never stamped with a sync date stay in the table whatever
                // their age.
                var models = AbstractSQLOfflineDataManager.Instance.ToolBox.QueryRows(shapetype, query)?.Where(x => x.DateDerniereSynchro > DateTime.MinValue)?.ToList() ?? new List<DomainObject>();

                List<string> purge_candidates = new List<string>();

                // For these two link types only, a row qualifies when its Shapetype is listed in
                // DomainObject.ALIVE_DATA; every other type purges all aged rows.
                if (shapetype == "RelDocumentFichier" || shapetype == "ProprieteValeur")
                {
                    foreach (var model in models)
                    {
                        if(model is RelDocumentFichier doc_rel)
                        {
                            if (!string.IsNullOrEmpty(doc_rel.Shapetype) && DomainObject.ALIVE_DATA.Contains(doc_rel.Shapetype))
                            {
                                purge_candidates.Add(model.Id);
                            }
                        }else if(model is ProprieteValeur pro_rel)
                        {
                            if (!string.IsNullOrEmpty(pro_rel.Shapetype) && DomainObject.ALIVE_DATA.Contains(pro_rel.Shapetype))
                            {
                                purge_candidates.Add(model.Id);
                            }
                        }
                    }       
                }
                else
                {
                    purge_candidates = models.Select(x => x.Id).ToList();
                }

                if (purge_candidates.Count > 0)
                {
                    int resultRowsAffected = SQLiteToolbox.Instance.DeleteRows(purge_candidates, shapetype);
                    Diagnostic.Log(Diagnostic.ELevelLog.Debug, "SQLLocalManager/ClearObsoleteDataFromEntity", $"{shapetype} ({resultRowsAffected} elems.)");
                    Diagnostic.Monitoring($"Purge de {purge_candidates.Count} éléments de type {shapetype}.", "NB", purge_candidates.Count);
                }
            }
            catch(Exception ex)
            {
                // Any failure during the purge is reported to App Center and swallowed, so one
                // failing type does not stop the next call in ClearObsoleteData.
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex, new Dictionary<string, string>
                {
                    { "message", ex.Message}
                });
            }
        }

        public static void ClearObsoleteData()
        {
            // 20160 minutes is 14 days (14 × 1440), the same window PurgeSyncTrail uses for the
            // trail itself.
            ClearObsoleteDataFromEntity("CommandeAchat",20160);
            ClearObsoleteDataFromEntity("CommandeVente", 20160);
            ClearObsoleteDataFromEntity("ConsigneIntervention", 20160);
            ClearObsoleteDataFromEntity("DemandeAchat", 20160);
            ClearObsoleteDataFromEntity("DemandeIntervention", 20160);
            ClearObsoleteDataFromEntity("DemandeSortieMagasin", 20160);
            ClearObsoleteDataFromEntity("DetailInventaire", 20160);
            ClearObsoleteDataFromEntity("Devis", 20160);
            ClearObsoleteDataFromEntity("Disponibilite", 20160);
            ClearObsoleteDataFromEntity("HistoriqueCompteurMesure", 20160);
            ClearObsoleteDataFromEntity("Inventaire", 20160);
            ClearObsoleteDataFromEntity("Intervention", 20160);
            ClearObsoleteDataFromEntity("LigneCommandeAchat", 20160);
            ClearObsoleteDataFromEntity("LigneCommandeVente", 20160);
            ClearObsoleteDataFromEntity("LigneDepense", 20160);
            ClearObsoleteDataFromEntity("LigneDevis", 20160);
            ClearObsoleteDataFromEntity("LigneLivraisonAchat", 20160);
            ClearObsoleteDataFromEntity("LivraisonAchat", 20160);
            ClearObsoleteDataFromEntity("PropositionPreparation", 20160);
            ClearObsoleteDataFromEntity("ProprieteValeur", 20160);
            ClearObsoleteDataFromEntity("RelDocumentFichier", 20160);
            ClearObsoleteDataFromEntity("SousLigneDepense", 20160);
            ClearObsoleteDataFromEntity("TacheIntervention", 20160);
        }
    }
}
