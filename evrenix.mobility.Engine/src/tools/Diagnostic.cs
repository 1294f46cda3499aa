using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using core;

namespace tools
{
    /// <summary>
    /// Application journal. Log appends a line to log.txt in the base directory; Monitoring appends
    /// a measure (duration, count or size) to monitoring.csv in the synchro directory. Both files are
    /// read back by ReadLogs and ReadMonitoring and attached by the support e-mail.
    /// </summary>
    public static class Diagnostic
    {
        /// <summary>
        /// Log levels, with every spelling the callers use.
        /// </summary>
        public enum ELevelLog
        {
            Debug, DEBUG = Debug,
            Context,
            Info, INFO = Info,
            Warn, WARN = Warn, Warning = Warn, WARNING = Warn, warning = Warn,
            Error, ERROR = Error, error = Error, Erreur = Error,
            Critical,
            Fatal, FATAL = Fatal, FatalError = Fatal
        }

        /// <summary>
        /// One line of monitoring.csv. TimeSpan holds seconds for a Timer, a count for NB and
        /// kilobytes for DATA.
        /// </summary>
        public class MonitoringItem
        {
            public DateTime Date { get; set; }
            public string Message { get; set; }
            public string State { get; set; }
            public long TimeSpan { get; set; }
        }

        private const string LOG_FILE = "log.txt";
        private const string MONITORING_FILE = "monitoring.csv";
        private const char SEPARATEUR = ';';
        private static readonly object _verrou = new object();

        private static string LogPath
        {
            get
            {
                string dir = AppManagerAccess.Manager?.BaseDirectory;
                return string.IsNullOrEmpty(dir) ? null : Path.Combine(dir, LOG_FILE);
            }
        }

        private static string MonitoringPath
        {
            get
            {
                string dir = AppManagerAccess.Manager?.SynchroDirectory;
                return string.IsNullOrEmpty(dir) ? null : Path.Combine(dir, MONITORING_FILE);
            }
        }

        private static string OneLine(string s)
        {
            return (s ?? string.Empty).Replace("\r", " ").Replace("\n", " ").Replace(SEPARATEUR, ',');
        }

        /// <summary>
        /// Writes "date;title [level];message;exception" to the log file. The exception's innermost
        /// message is kept. Always echoes to the debug output; "show" is left to the callers' UI.
        /// </summary>
        public static void Log(ELevelLog level, string title, string message, Exception ex = null, bool show = false)
        {
            string exception = null;
            if (ex != null)
            {
                Exception inner = ex;
                while (inner.InnerException != null) inner = inner.InnerException;
                exception = inner.GetType().Name + ": " + inner.Message;
            }
            string line = string.Join(SEPARATEUR.ToString(), DateTime.Now.ToString("s", CultureInfo.InvariantCulture),
                OneLine(title) + " [" + level + "]", OneLine(message), OneLine(exception));
            System.Diagnostics.Debug.WriteLine(line);
            Append(LogPath, line);
        }

        public static void Monitoring(string message, string state, TimeSpan duree, bool log = false)
        {
            Monitoring(message, state, (long)Math.Round(duree.TotalSeconds), log);
        }

        public static void Monitoring(string message, string state, long valeur, bool log = false)
        {
            string line = string.Join(SEPARATEUR.ToString(), DateTime.Now.ToString("s", CultureInfo.InvariantCulture), OneLine(message), OneLine(state), valeur.ToString(CultureInfo.InvariantCulture));
            Append(MonitoringPath, line);
            if (log) Log(ELevelLog.Info, state, message + " : " + valeur);
        }

        private static void Append(string path, string line)
        {
            if (path == null) return;
            try
            {
                lock (_verrou)
                {
                    File.AppendAllText(path, line + Environment.NewLine);
                }
            }
            catch (IOException) { }
            catch (UnauthorizedAccessException) { }
        }

        private static List<string[]> ReadLines(string path)
        {
            if (path == null || !File.Exists(path)) return new List<string[]>();
            lock (_verrou)
            {
                return File.ReadAllLines(path).Where(l => l.Length > 0).Select(l => l.Split(SEPARATEUR)).ToList();
            }
        }

        /// <summary>
        /// Log entries, newest first: Title is "title [level]", SubTitle the date, Description the
        /// message and the exception.
        /// </summary>
        public static List<ModelItem> ReadLogs()
        {
            return ReadLines(LogPath).Where(p => p.Length >= 3).Select(p => new ModelItem
            {
                Title = p[1],
                SubTitle = p[0],
                Description = p.Length > 3 && p[3].Length > 0 ? p[2] + Environment.NewLine + p[3] : p[2]
            }).Reverse().ToList();
        }

        public static List<MonitoringItem> ReadMonitoring()
        {
            var retour = new List<MonitoringItem>();
            foreach (var p in ReadLines(MonitoringPath).Where(p => p.Length >= 4))
            {
                DateTime date;
                long valeur;
                if (!DateTime.TryParse(p[0], CultureInfo.InvariantCulture, DateTimeStyles.None, out date)) continue;
                long.TryParse(p[3], NumberStyles.Integer, CultureInfo.InvariantCulture, out valeur);
                retour.Add(new MonitoringItem { Date = date, Message = p[1], State = p[2], TimeSpan = valeur });
            }
            return retour;
        }
    }
}
