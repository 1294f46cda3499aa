/*
 * Keeps a lazily created singleton that owns one sqlite-net connection to a file in a working
 * directory, the synchronisation directory unless OpenSQLiteConnection chose another. The
 * connection reopens on its first use after a close. Every database call runs inside lock
 * (_verrou), serialising callers from any thread on that connection. Shape-type names map to
 * SQLiteModel types by reflection, and reads, batched id lookups, inserts and deletes work from
 * those types' table mappings. Background inserts are tracked until WaitPendingTransaction joins
 * them, and the file methods copy, restore or delete the database and its backup on disk.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using core;
using tools;

namespace SQLite
{
    /// <summary>
    /// The local SQLite database (sqlite-net): one table per SQLiteModel* type, a backup copy, and
    /// the queries SQLLocalManager and the synchronisation run. Dates are stored as ISO text so the
    /// given SQL can compare and format them. Parameters written by QueryStatementFromFiltre
    /// (@p_…) are bound from their names. The one connection is used by one thread at a time:
    /// a query on another thread while it is closed, or beside another query, crashed the app.
    /// </summary>
    public class SQLiteToolbox
    {
        public const string DATABASE_NAME = "evrenix.db3";
        public const string BACKUP_NAME = "evrenix.db3.bak";

        /// <summary>
        /// Lazy&lt;T&gt; in its default mode builds exactly one instance, on the first read of
        /// Instance, even when several threads race for it.
        /// </summary>
        private static readonly Lazy<SQLiteToolbox> _instance = new Lazy<SQLiteToolbox>(() => new SQLiteToolbox());
        public static SQLiteToolbox Instance => _instance.Value;

        private static readonly Regex _parametres = new Regex(@"@p_[0-9a-f]*", RegexOptions.Compiled);

        private readonly object _verrou = new object();
        private SQLiteConnection _connection;
        private string _directory;
        /// <summary>
        /// Guarded by locking the list itself rather than _verrou, so registering or checking a
        /// task never waits behind a running query.
        /// </summary>
        private readonly List<Task> _pendingTransactions = new List<Task>();

        private SQLiteToolbox()
        {
        }

        /// <summary>
        /// _directory stays null until OpenSQLiteConnection runs, so until then the path follows
        /// AppManagerAccess.Manager.SynchroDirectory, read again on every access.
        /// </summary>
        private string DatabasePath => Path.Combine(_directory ?? AppManagerAccess.Manager.SynchroDirectory, DATABASE_NAME);
        private string BackupPath => Path.Combine(_directory ?? AppManagerAccess.Manager.SynchroDirectory, BACKUP_NAME);

        private SQLiteConnection Connection
        {
            get
            {
                lock (_verrou)
                {
                    // The Monitor lock is reentrant, so OpenSQLiteConnection taking _verrou again
                    // from here does not deadlock. The connection is returned after the lock is
                    // released, which is why the callers below take _verrou around their own use.
                    if (_connection == null) OpenSQLiteConnection(_directory ?? AppManagerAccess.Manager.SynchroDirectory);
                    return _connection;
                }
            }
        }

        #region Connexion
        public void OpenSQLiteConnection(string directory)
        {
            lock (_verrou)
            {
                // Reopening the same directory is a no-op. A different directory string, even one
                // naming the same folder in another form, closes the current connection and opens
                // the file there.
                if (_connection != null && directory == _directory) return;
                _connection?.Close();
                _directory = directory;
                // Does nothing if the folder already exists, so the database file can always be
                // created.
                Directory.CreateDirectory(directory);
                _connection = new SQLiteConnection(new SQLiteConnectionString(DatabasePath, storeDateTimeAsTicks: false));
            }
        }

        public void CloseSQLiteConnection(bool waitPending = false)
        {
            // Waiting happens before _verrou is taken because queued inserts need that lock to
            // finish; waiting while holding it would block them for good.
            if (waitPending) WaitPendingTransaction();
            lock (_verrou)
            {
                _connection?.Close();
                _connection = null;
            }
        }
        #endregion

        #region Tables
        /// <summary>
        /// The SQLiteModel type of a shape type (the part before any dot), or null.
        /// </summary>
        public Type GenerateSQLiteModelType(string shapeType)
        {
            if (string.IsNullOrEmpty(shapeType)) return null;
            // "A.B" becomes "A", then the type name SQLiteModelA in SQLiteModelBase's namespace
            // and assembly. Assembly.GetType returns null when no such type exists.
            if (shapeType.Contains('.')) shapeType = shapeType.Split('.')[0];
            return typeof(SQLiteModelBase).Assembly.GetType(typeof(SQLiteModelBase).Namespace + ".SQLiteModel" + shapeType);
        }

        /// <summary>
        /// Creates the table, or adds its missing columns; with recreate the table is emptied
        /// first by dropping it.
        /// </summary>
        public void CreateNewTable(Type sqliteModelType, bool recreate = false)
        {
            if (sqliteModelType == null) return;
            lock (_verrou)
            {
                // The mapping is taken before any drop so the table name is known; CreateTable
                // then builds the table from the type afresh.
                var mapping = Connection.GetMapping(sqliteModelType);
                if (recreate) Connection.DropTable(mapping);
                Connection.CreateTable(sqliteModelType);
            }
        }

        public void TruncateTable(Type sqliteModelType)
        {
            if (sqliteModelType == null) return;
            // DeleteAll removes every row but keeps the table and its columns.
            lock (_verrou) Connection.DeleteAll(Connection.GetMapping(sqliteModelType));
        }
        #endregion

        #region Lecture
        private SQLiteCommand Command(string query)
        {
            var cmd = Connection.CreateCommand(query);
            // Each distinct name is bound once, with its value looked up by that name in
            // FiltreExtensions.ValeurParametre; the query text carries only the name.
            foreach (string nom in _parametres.Matches(query).Cast<Match>().Select(m => m.Value).Distinct())
                cmd.Bind(nom, FiltreExtensions.ValeurParametre(nom));
            return cmd;
        }

        /// <summary>
        /// Every row of the shape type's table; null when the table cannot be read.
        /// </summary>
        public List<SQLiteModelBase> GetAllRows(string shapeType)
        {
            Type t = GenerateSQLiteModelType(shapeType);
            if (t == null) return null;
            try
            {
                // Only SQLiteException is caught here, so any other failure reaches the caller.
                return GetRowsFromQuery(t, "SELECT * FROM SQLiteModel" + shapeType);
            }
            catch (SQLiteException ex)
            {
                Diagnostic.Log(Diagnostic.ELevelLog.Warn, "GetAllRows", ex.Message, ex);
                return null;
            }
        }

        public List<SQLiteModelBase> GetRowsFromQuery(Type sqliteModelType, string query)
        {
            // ExecuteQuery<object> with an explicit mapping builds instances of the mapped
            // SQLiteModel type, which are then cast to SQLiteModelBase.
            lock (_verrou) return Command(query).ExecuteQuery<object>(Connection.GetMapping(sqliteModelType)).Cast<SQLiteModelBase>().ToList();
        }

        public SQLiteModelBase GetRow(string id, Type sqliteModelType)
        {
            if (id == null || sqliteModelType == null) return null;
            // Find returns null when no row has that primary key.
            lock (_verrou) return (SQLiteModelBase)Connection.Find(id, Connection.GetMapping(sqliteModelType));
        }

        /// <summary>
        /// The rows of the given ids; null when the query fails.
        /// </summary>
        public List<SQLiteModelBase> GetRowsFromIds(string shapeType, List<string> ids)
        {
            Type t = GenerateSQLiteModelType(shapeType);
            try
            {
                var retour = new List<SQLiteModelBase>();
                lock (_verrou)
                {
                    var mapping = Connection.GetMapping(t);
                    // Nulls and duplicates are removed before batching. Each batch's ids are bound
                    // as ? parameters rather than spliced into the SQL, e.g. 1,200 ids run as
                    // three queries of 500, 500 and 200.
                    foreach (var lot in Lots(ids.Where(x => x != null).Distinct()))
                    {
                        string query = "SELECT * FROM " + mapping.TableName + " WHERE Id IN (" + string.Join(",", lot.Select(x => "?")) + ")";
                        retour.AddRange(Connection.Query(mapping, query, lot.Cast<object>().ToArray()).Cast<SQLiteModelBase>());
                    }
                }
                return retour;
            }
            catch (Exception ex)
            {
                Diagnostic.Log(Diagnostic.ELevelLog.Warn, "GetRowsFromIds", ex.Message, ex);
                return null;
            }
        }

        /// <summary>
        /// The ids of the list that stand in the table.
        /// </summary>
        public List<string> Exists(string shapeType, IEnumerable<string> ids)
        {
            var retour = new List<string>();
            lock (_verrou)
            {
                // Unlike GetRowsFromIds this catches nothing. The result follows SQLite's row
                // order, and duplicate ids in the input come back once, so it can be shorter than
                // the list given.
                var mapping = Connection.GetMapping(GenerateSQLiteModelType(shapeType));
                foreach (var lot in Lots(ids))
                {
                    string query = "SELECT Id FROM " + mapping.TableName + " WHERE Id IN (" + string.Join(",", lot.Select(x => "?")) + ")";
                    retour.AddRange(Connection.QueryScalars<string>(query, lot.Cast<object>().ToArray()));
                }
            }
            return retour;
        }

        public string[] GetIdsFromTable(string query)
        {
            lock (_verrou) return Command(query).ExecuteQueryScalars<string>().ToArray();
        }

        public List<T> GetDataFromTable<T>(T modele, string query) where T : new()
        {
            lock (_verrou) return Command(query).ExecuteQuery<T>();
        }

        /// <summary>
        /// The first value a SELECT returns; for any other statement, the number of rows it
        /// changed (as T).
        /// </summary>
        public T GetDatabaseGenericValue<T>(string query)
        {
            int rows;
            lock (_verrou)
            {
                // Only text that starts with SELECT takes the scalar path, so a query beginning
                // with WITH runs as a non-query.
                if (query.TrimStart().StartsWith("SELECT", StringComparison.OrdinalIgnoreCase))
                    return Command(query).ExecuteScalar<T>();
                rows = Command(query).ExecuteNonQuery();
            }
            // E.g. an UPDATE touching 3 rows gives true for bool and 3 for long; a T that
            // Convert.ChangeType cannot make from an int throws.
            if (typeof(T) == typeof(bool)) return (T)(object)(rows > 0);
            return (T)Convert.ChangeType(rows, typeof(T));
        }

        private static IEnumerable<List<string>> Lots(IEnumerable<string> ids)
        {
            const int taille = 500;
            // Materialised once so GetRange can slice it; an empty input yields no batches, so no
            // statement runs.
            var liste = ids.ToList();
            for (int i = 0; i < liste.Count; i += taille)
                yield return liste.GetRange(i, Math.Min(taille, liste.Count - i));
        }

        public static string QueryStatementFromFiltre(data.Filtre filtre, string table)
        {
            return filtre.QueryStatementFromFiltre(table);
        }
        #endregion

        #region Ecriture
        /// <summary>
        /// Inserts one row; an existing row of the same Id is replaced when allowed, kept otherwise.
        /// With async the insert runs in the background (see WaitPendingTransaction).
        /// </summary>
        public int InsertRow(SQLiteModelBase row, bool allowReplaceIfExists, bool async, bool createTable)
        {
            return InsertMultipleRows(new List<SQLiteModelBase> { row }, async, createTable, allowReplaceIfExists);
        }

        public int InsertMultipleRows(List<SQLiteModelBase> rows, bool async, bool createTable, bool allowReplaceIfExists)
        {
            if (rows == null || rows.Count == 0) return 0;
            // One insert at a time: the connection's transaction (a savepoint) is not shared
            // between threads.
            Func<int> insert = () =>
            {
                lock (_verrou)
                {
                    if (createTable) CreateNewTable(rows[0].GetType());
                    // The extra clause becomes INSERT OR REPLACE or INSERT OR IGNORE on Id
                    // conflicts, and true wraps all rows in one transaction.
                    return Connection.InsertAll(rows, allowReplaceIfExists ? "OR REPLACE" : "OR IGNORE", true);
                }
            };
            if (!async) return insert();
            lock (_pendingTransactions)
            {
                // Finished tasks are pruned on each registration, so the list holds only inserts
                // that may still be running.
                _pendingTransactions.RemoveAll(t => t.IsCompleted);
                _pendingTransactions.Add(Task.Run(insert));
            }
            // The number queued, not the number written: rows skipped by OR IGNORE, or a failed
            // insert, only show up later, failures only in WaitPendingTransaction's log.
            return rows.Count;
        }

        public int DeleteRow(string id, Type sqliteModelType)
        {
            // Deletes by primary key and returns the rows removed, 0 when the id is absent.
            lock (_verrou) return Connection.Delete(id, Connection.GetMapping(sqliteModelType));
        }

        public int DeleteRows(List<string> ids, string shapeType)
        {
            int rows = 0;
            lock (_verrou)
            {
                var mapping = Connection.GetMapping(GenerateSQLiteModelType(shapeType));
                foreach (var lot in Lots(ids.Where(x => x != null).Distinct()))
                    rows += Connection.Execute("DELETE FROM " + mapping.TableName + " WHERE Id IN (" + string.Join(",", lot.Select(x => "?")) + ")", lot.Cast<object>().ToArray());
            }
            return rows;
        }

        public bool NeedWaitPendingTransaction()
        {
            lock (_pendingTransactions)
            {
                return _pendingTransactions.Any(t => !t.IsCompleted);
            }
        }

        public void WaitPendingTransaction()
        {
            Task[] taches;
            lock (_pendingTransactions)
            {
                taches = _pendingTransactions.ToArray();
                // Taking a snapshot and clearing the list means inserts queued after this point
                // are not waited for by this call.
                _pendingTransactions.Clear();
            }
            try
            {
                // WaitAll returns only after every task has ended, then throws one
                // AggregateException if any task failed; its first inner message is logged with
                // the whole exception.
                Task.WaitAll(taches);
            }
            catch (AggregateException ex)
            {
                Diagnostic.Log(Diagnostic.ELevelLog.Error, "WaitPendingTransaction", ex.InnerException?.Message, ex);
            }
        }
        #endregion

        #region Fichier de la base
        public bool IsBackupPresent()
        {
            return File.Exists(BackupPath);
        }

        public void BackupCurrentDatabase()
        {
            // Overwrites any earlier backup; without a database file nothing is copied and the old
            // backup stays.
            if (File.Exists(DatabasePath)) File.Copy(DatabasePath, BackupPath, true);
        }

        public void RestoreDatabaseBackup()
        {
            // Overwrites the database file with the backup; without a backup the database is left
            // as it is.
            if (File.Exists(BackupPath)) File.Copy(BackupPath, DatabasePath, true);
        }

        public void DeleteDatabaseBackup()
        {
            if (File.Exists(BackupPath)) File.Delete(BackupPath);
        }

        public void DeleteCurrentDatabase()
        {
            if (File.Exists(DatabasePath)) File.Delete(DatabasePath);
        }

        /// <summary>
        /// Size of the database file in MB.
        /// </summary>
        public int DatabaseSize()
        {
            // Integer division truncates, so a 1.9 MB file reports 1, and anything under 1 MB
            // reports 0, the same as a missing file.
            return File.Exists(DatabasePath) ? (int)(new FileInfo(DatabasePath).Length / (1024 * 1024)) : 0;
        }
        #endregion
    }
}
