using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using core;
using data;
using SQLite;
using Xunit;

namespace evrenix.Tests.Engine
{
    /// <summary>
    /// Test doubles for the platform side the program wires at start (IApp, settings, the app's
    /// own state store), built with DispatchProxy: each member answers from a table, the others
    /// return their type's default.
    /// </summary>
    public class Double : DispatchProxy
    {
        public Dictionary<string, Func<object[], object>> Membres = new Dictionary<string, Func<object[], object>>();

        public static T Create<T>(Dictionary<string, Func<object[], object>> membres)
        {
            T proxy = DispatchProxy.Create<T, Double>();
            ((Double)(object)proxy).Membres = membres;
            return proxy;
        }

        protected override object Invoke(MethodInfo method, object[] args)
        {
            if (Membres.TryGetValue(method.Name, out var f)) return f(args);
            return method.ReturnType.IsValueType && method.ReturnType != typeof(void) ? Activator.CreateInstance(method.ReturnType) : null;
        }
    }

    /// <summary>
    /// The engine on a temporary SQLite file: SQLLocalManager as the offline store, an in-memory
    /// AppData keeping the pending save states. The data managers can be set once per process, so
    /// every engine test shares this fixture.
    /// </summary>
    public class EngineFixture : IDisposable
    {
        public string Directory { get; } = Path.Combine(Path.GetTempPath(), "engine-tests-" + Guid.NewGuid().ToString("N"));
        public Dictionary<string, SaveState> States { get; } = new Dictionary<string, SaveState>();
        public List<Filtre> Filtres { get; } = new List<Filtre>();
        public Dictionary<string, string> Config { get; } = new Dictionary<string, string>();
        public ModelContextState Context { get; set; } = new ModelContextState();

        public EngineFixture()
        {
            System.IO.Directory.CreateDirectory(Directory);
            AppManagerAccess.Manager = Double.Create<IApp>(new Dictionary<string, Func<object[], object>>
            {
                ["get_SynchroDirectory"] = a => Directory,
                ["get_CommonSynchroDirectory"] = a => Directory,
                ["get_BaseDirectory"] = a => Directory,
                ["get_UpdateDirectory"] = a => Directory,
                ["SignalStrenght"] = a => service.ESignalStrength.None,
                ["BackgroundWork"] = a => { ((Action)a[0])(); ((Action)a[1])?.Invoke(); return null; },
            });
            ConfigurationManagerAccess.Manager = Double.Create<IConfigurationManager>(new Dictionary<string, Func<object[], object>>
            {
                ["GetValue"] = a => Config.TryGetValue((string)a[0], out var v) ? v : (string)a[1],
                ["GetBoolValue"] = a => a.Length > 1 && (bool)a[1],
                ["GetBoolPersonnalisation"] = a => (bool)a[1],
                ["GetPersonnalisation"] = a => Config.TryGetValue((string)a[0], out var v) ? v : "",
                ["GetIntValue"] = a => a.Length > 1 ? a[1] : 0,
                ["GetIntPersonnalisation"] = a => a[1],
                ["GetDecimalPersonnalisation"] = a => a[1],
                ["GetEnumValue"] = a => a[1],
            });
            DataManager.SetAppDataManager(Double.Create<IAppDataManager>(new Dictionary<string, Func<object[], object>>
            {
                ["SaveState"] = a => { var s = (SaveState)a[0]; States[s.Id] = s; return null; },
                ["GetSaveStates"] = a => new Dictionary<string, SaveState>(States),
                ["RemoveSaveStates"] = a => { foreach (var s in (List<SaveState>)a[0]) States.Remove(s.Id); return null; },
                ["GetFiltres"] = a => Filtres,
                ["LoadSessions"] = a => new List<SessionUserState>(),
                ["LoadContext"] = a => Context,
                ["SaveContext"] = a => { Context = (ModelContextState)a[0]; return null; },
            }));
            service.EvrenixServices.SessionUser = new SessionUserState { User = "TECH1", Url = "http://127.0.0.1" };
            var local = new SQLLocalManager();
            local.ResetCache();
            DataManager.SetOfflineDataManager(local);
        }

        public void Dispose()
        {
            SQLiteToolbox.Instance.CloseSQLiteConnection(true);
            try { System.IO.Directory.Delete(Directory, true); } catch (IOException) { }
        }
    }

    [CollectionDefinition("Engine")]
    public class EngineCollection : ICollectionFixture<EngineFixture>
    {
    }
}
