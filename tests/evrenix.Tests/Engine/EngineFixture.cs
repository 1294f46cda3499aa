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
    /// The engine on a temporary SQLite file: SQLLocalManager as the offline store, AppData as the
    /// app wires it (CacheAppDataManager over files, as LocalManager keeps them) holding the
    /// pending save states. The data managers can be set once per process, so every engine test
    /// shares this fixture.
    /// </summary>
    public class EngineFixture : IDisposable
    {
        public string Directory { get; } = Path.Combine(Path.GetTempPath(), "engine-tests-" + Guid.NewGuid().ToString("N"));
        public Dictionary<string, SaveState> States => DataManager.AppData.GetSaveStates();
        public Dictionary<string, string> Config { get; } = new Dictionary<string, string>();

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
            DataManager.SetAppDataManager(new CacheAppDataManager(new DeviceFiles()));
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

    /// <summary>The app's state files (sessions, save states, context), BinaryFormatter as LocalManager writes them.</summary>
    public class DeviceFiles : AbstractFileOfflineDataManager
    {
        protected override T getObjectsFromFiles<T>(string filename)
        {
            if (!File.Exists(filename)) return new T();
            using (Stream s = File.OpenRead(filename))
                return (T)new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter().Deserialize(s);
        }

        protected override void objectsFoFile(object models, string fileName)
        {
            System.IO.Directory.CreateDirectory(Path.GetDirectoryName(fileName));
            using (Stream s = File.Create(fileName))
                new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter().Serialize(s, models);
        }
    }

    [CollectionDefinition("Engine")]
    public class EngineCollection : ICollectionFixture<EngineFixture>
    {
    }
}
