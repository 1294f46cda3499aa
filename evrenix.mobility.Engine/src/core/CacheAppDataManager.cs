/*
 * Serves application data (filters, recap filters, context and save states) from the cache layer.
 * Config, options and saved login sessions are read and written directly through the wrapped file
 * manager. LoadCache fills the four cached shapes from files only when a session user exists, and
 * otherwise starts them empty. Sessions are stored with an optionally encoded password and an id
 * built from URL, base and user. Deleting or clearing a session also removes two per-session
 * folders, named from a hash of the URL and user.
 */
using data;
using service;
using System.Collections.Generic;
using System.Linq;
using tools;
using evrenix.mobility.Engine;
using System;
using evrenix.mobility.UIKit.Dialogs;
using dao;

namespace core
{
    public class CacheAppDataManager : AbstractCacheDataManager, IAppDataManager
    {
        /// <summary>
        /// The four cached shapes. C# runs this initializer before the base constructor, so the
        /// array is already set when that constructor calls LoadCache.
        /// </summary>
        private string []shapeType = new string[] {"Filre", "Recapitulatif", "Context", "SaveStates" };

        /// <summary>
        /// preloadCache defaults to true here, so the cache is filled on construction.
        /// </summary>
        public CacheAppDataManager(AbstractFileOfflineDataManager _offligneManager, bool preloadCache = true) : base(_offligneManager, preloadCache)
        {
        }

        public override void LoadCache()
        {
            cache = new Dictionary<string, Dictionary<string, ModelBase>>();
            // Without a session user each shape still gets an empty dictionary, so modelsFromFiles
            // returns empty rather than null for them.
            if (EvrenixServices.SessionUser != null)
            {
                foreach (string shapeType in shapeType)
                {
                    cache[shapeType] = offligneManager.modelsFromFiles(shapeType);
                }
            }
            else
            {
                foreach (string shapeType in shapeType)
                {
                    cache[shapeType] = new Dictionary<string, ModelBase>();
                }

            }


        }

        public void SaveState(SaveState saveState)
        {
            Append("SaveStates", saveState);
        }

        public Dictionary<string, SaveState> GetSaveStates()
        {
           var saveStates = modelsFromFiles("SaveStates");
            if (saveStates == null)
                return new Dictionary<string, SaveState>(); 
            // ToArray snapshots the entries before copying; any value that is not a SaveState
            // becomes null through the as cast.
            return saveStates.ToArray().ToDictionary(kvp => (kvp.Key), kvp => kvp.Value as SaveState);
        }

        public void ResetSaveStates()
        {
            Reset("SaveStates");
        }

        public void RemoveSaveStates(List<SaveState> states)
        {
            Remove("SaveStates", states.Cast<ModelBase>());
        }

        /// <summary>
        /// The false flag selects the common file and true the user file, which is how
        /// GetConfigProperties reads them back.
        /// </summary>
        public virtual void SaveCommonConfig(IDictionary<string, string> config)
        {
            offligneManager.modelsToFiles("config", new Dictionary<string, string>(config), false);
        }

        public virtual void SaveConfig(IDictionary<string, string> config)
        {
            offligneManager.modelsToFiles("config", new Dictionary<string, string>(config), true);
        }

        public virtual void SaveOptions(IDictionary<string, string> options)
        {
            offligneManager.modelsToFiles("options", new Dictionary<string, string>(options), true);
        }

        public virtual IDictionary<string, string> GetOptions()
        {
            // Reads the user-flagged file, the same one SaveOptions writes.
            var options = offligneManager.modelsFromFiles<Dictionary<string, string>>("options", true);
            return options;
        }

        /// <summary>
        /// Common config is read first, then user entries are merged in: a user key is added when
        /// missing, and overrides a common value only when the user value is non-empty.
        /// </summary>
        public virtual IDictionary<string, string> GetConfigProperties()
        {
            var config = offligneManager.modelsFromFiles<Dictionary<string, string>>("config", false);
            // On rajoute les champs communs aux utilisateurs (ne sont pas des paramètres utilisateurs) s'ils sont absents ou si leur valeur n'est pas vide.
            var p = from entry in offligneManager.modelsFromFiles<Dictionary<string, string>>("config", true) 
                    where !config.ContainsKey(entry.Key) || !string.IsNullOrEmpty(entry.Value)
                    select entry;
            foreach (var entry in p)
            {
                // Example: user {a:"1"} and common {a:"", b:"2"} give {a:"1", b:"2"}; user
                // {a:""} would keep the common value of a.
                config[entry.Key] = entry.Value;
            }

            return config;
        }


        public ModelContextState LoadContext()
        {
            var models = modelsFromFiles("Context");
            ModelContextState context = null;
            // A new context gets a fresh Guid id but is not stored until SaveContext is called.
            if (models == null || models.Count == 0)
            {
                context = new ModelContextState()
                {
                    Id = Guid.NewGuid().ToString()
                };
            }
            else
            {
                // Only the first stored value is used.
                context = (models.Values.ToList()[0] as ModelContextState);
            }

            if (context.LocalPreference == null)
            {
                context.LocalPreference = new LocalPreference();
            }

            return context;
        }

        public void SaveContext(ModelContextState context)
        {
            if (context == null) return;
            // LoadCache always creates a Context entry, so this returns the cached dictionary.
            // modelsToFiles then writes it out unless buffering is on.
            var cntxts = modelsFromFiles("Context");
            cntxts[context.Id] = context;
            modelsToFiles("Context", cntxts);
        }

        public virtual List<SessionUserState> LoadSessions()
        {
            var models = offligneManager.modelsFromFiles<Dictionary<string, ModelBase>>("sessions", false);
            var sessions = models.Values.Cast<SessionUserState>().ToList();
            foreach (var s in sessions)
            {
                try
                {
                    // A value that fails to decode is kept as stored.
                    s.Mdp = EvrenixUtils.Decode(s.Mdp);
                }
                catch { }
            }

            return sessions;
        }

        public virtual void SaveSession(SessionUserState session)
        {
            if (session == null) return;
            var mdp = session.Mdp;
            // The password is encoded only when sauvegarderPassword is on; otherwise null is
            // stored. The finally block puts the caller's plain value back either way.
            session.Mdp = session.Mdp != null && ConfigurationManagerAccess.Manager.GetBoolValue("sauvegarderPassword") ? EvrenixUtils.Encode(session.Mdp) : null;
            try
            {
                var models = offligneManager.modelsFromFiles<Dictionary<string, ModelBase>>("sessions", false);
                // Entries that never connected, with DateLastConnexion at MinValue, are removed by
                // their Id.
                models.Values.Where(x => ((SessionUserState)x).DateLastConnexion == DateTime.MinValue).ToList().ForEach(x => models.Remove(((SessionUserState)x).Id));
                // The old key is removed before the id is rebuilt, so a session whose URL, base or
                // user changed leaves no stale entry. For example, Url srv, Base B1 and User u1
                // give srv#B1#u1.
                if (session.Id != null) models.Remove(session.Id);
                session.Id = $"{session.Url}#{session.Base}#{session.User}";
                models[session.Id] = session;
                offligneManager.modelsToFiles("sessions", models, false);
            }
            finally
            {
                session.Mdp = mdp;
            }
        }

        public virtual void DeleteSession(SessionUserState session)
        {
            if (session == null) return;
            var models = offligneManager.modelsFromFiles<Dictionary<string, ModelBase>>("sessions", false);
            if (!models.Remove(session.Id))
            {
                // When the key lookup fails, an entry whose model Id matches is searched for. If
                // none matches, FirstOrDefault yields a null key, and the ArgumentNullException
                // from Remove is swallowed.
                var migratedSession = models.FirstOrDefault(entry => entry.Value.Id == session.Id);
                try
                {
                    models.Remove(migratedSession.Key);
                }
                catch { }
            }
            else
            {
                string url = session?.Url ?? "";
                // The folder name is the MD5 of the URL hash code, a bar and the user, giving 16
                // bytes, exactly what the Guid constructor takes. Uppercased, it matches the name
                // ClearDataSession builds.
                string key = EvrenixUtils.HashCode(url) + "|" + session.User;
                var md5 = System.Security.Cryptography.MD5.Create();
                var hash = md5.ComputeHash(System.Text.Encoding.Default.GetBytes(key));
                var uuid = new System.Guid(hash).ToString().ToUpper();

                // Both folders are deleted recursively, and only when the session was removed by
                // its key.
                var directorySynchro = System.IO.Path.Combine(AppManagerAccess.Manager.SynchroDirectory, uuid);
                if (System.IO.Directory.Exists(directorySynchro)) System.IO.Directory.Delete(directorySynchro, true);

                var directoryUpdate = System.IO.Path.Combine(AppManagerAccess.Manager.UpdateDirectory, uuid);
                if (System.IO.Directory.Exists(directoryUpdate)) System.IO.Directory.Delete(directoryUpdate, true);
            }

            // The file is rewritten even when nothing matched.
            offligneManager.modelsToFiles("sessions", models, false);
        }

        public virtual void ClearDataSession(SessionUserState session)
        {
            if (session == null) return;

            // Uses the same folder-name derivation as DeleteSession, but keeps the stored session
            // entry.
            string url = session?.Url ?? "";
            string key = EvrenixUtils.HashCode(url) + "|" + session.User;
            var md5 = System.Security.Cryptography.MD5.Create();
            var hash = md5.ComputeHash(System.Text.Encoding.Default.GetBytes(key));
            var uuid = new System.Guid(hash).ToString().ToUpper();

            var directorySynchro = System.IO.Path.Combine(AppManagerAccess.Manager.SynchroDirectory, uuid);
            if (System.IO.Directory.Exists(directorySynchro)) System.IO.Directory.Delete(directorySynchro, true);

            var directoryUpdate = System.IO.Path.Combine(AppManagerAccess.Manager.UpdateDirectory, uuid);
            if (System.IO.Directory.Exists(directoryUpdate)) System.IO.Directory.Delete(directoryUpdate, true);
        }

        public List<Filtre> GetFiltres()
        {
            List<Filtre> filtres = new List<Filtre>();
            // Each source has its own try, so a failure reading one is logged and the other's
            // filters are still returned.
            try
            {
                // From Filre only filters not flagged Recapitulatif are taken; a value that is not
                // a Filtre throws on the cast and is logged.
                var liste = modelsFromFiles("Filre");
                if (liste != null)
                    filtres.AddRange(liste.Values.ToList().Where(x => !((Filtre)x).Recapitulatif).Select(x => x as Filtre).ToList());
            }
            catch (Exception ex)
            {
               Diagnostic.Log(Diagnostic.ELevelLog.Error, $"Chargement du fichier filtre", ex.Message, ex, true);
            }
            try
            {
                var liste = modelsFromFiles("Recapitulatif");
                if (liste != null)
                    filtres.AddRange(liste.Values.ToList().Select(x => x as Filtre).ToList());
            }
            catch (Exception ex)
            {
                Diagnostic.Log(Diagnostic.ELevelLog.Error, $"Chargement du fichier recapitulatif", ex.Message, ex, true);
            }

            return filtres;
        }

        public void ResetFiltres(bool all)
        {
            if (all)
            {
                Reset("Filre");
            }
            else
            {
                var filtres = GetFiltres();
                var removed = new List<Filtre>();
                foreach (var f in filtres.ToArray())
                {
                    // Filters whose ShapeType is in ALIVE_DATA are dropped. Looping over the
                    // ToArray copy lets the list be edited inside the loop.
                    if (DomainObject.ALIVE_DATA.Contains(f.ShapeType))
                    {
                        filtres.Remove(f);
                        removed.Add(f);
                    }
                }

                // The dropped filters are removed from the stored set and the kept filters are
                // appended back.
                RemoveFiltres(removed);
                SaveFiltres(filtres);
            }

            // Recap filters are cleared in both branches.
            Reset("Recapitulatif");
        }

        public void SaveFiltre(Filtre filtre)
        {
            // The Recapitulatif flag decides which shape stores the filter.
            if (filtre.Recapitulatif)
                Append("Recapitulatif", filtre);
            else
                Append("Filre", filtre);
        }

        public void SaveFiltres(List<Filtre> filtres)
        {
            Append("Filre", filtres.Cast<ModelBase>().ToList());
        }

        public void RemoveFiltres(List<Filtre> filtres)
        {
            Remove("Filre", filtres.Cast<ModelBase>().ToList());
        }

        public void SaveFiltresRecap(List<Filtre> filtres)
        {
            Append("Recapitulatif", filtres.Cast<ModelBase>().ToList());
        }

        public void RemoveFiltresRecap(List<Filtre> filtres)
        {
            Remove("Recapitulatif", filtres.Cast<ModelBase>().ToList());
        }
    }
}
