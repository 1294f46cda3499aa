using System;
using System.IO;
using System.Linq;
using BinarySyncServer;
using Microsoft.AspNetCore.Builder;
using Newtonsoft.Json.Linq;

namespace evrenix.Tests.Start
{
    /// <summary>
    /// A fresh device and the replacement server on a copy of its seed (stubs/server/data), on a
    /// loopback port of its own. Records a test needs are added to the copy before the server
    /// starts (at the first Run or SignIn); what the app saved is read back from ServerFolder.
    /// </summary>
    public sealed class SignedIn : IDisposable
    {
        WebApplication _server;

        public string ServerFolder { get; }
        public string DeviceFolder { get; }
        public string Url => _server?.Urls.First();

        public SignedIn()
        {
            var root = Path.Combine(Path.GetTempPath(), "signedin-" + Guid.NewGuid().ToString("N"));
            ServerFolder = Path.Combine(root, "data");
            DeviceFolder = Path.Combine(root, "device");
            Directory.CreateDirectory(ServerFolder);
            Directory.CreateDirectory(DeviceFolder);
            var seed = AppContext.BaseDirectory;
            while (!Directory.Exists(Path.Combine(seed, "stubs", "server", "data")))
                seed = Path.GetDirectoryName(seed);
            foreach (var file in Directory.GetFiles(Path.Combine(seed, "stubs", "server", "data")))
                File.Copy(file, Path.Combine(ServerFolder, Path.GetFileName(file)));
        }

        /// <summary>
        /// Adds to a data file of the copy: the items of a JSON array to the file's array, or the
        /// keys of a JSON object (options.json, config.json, users.json) to its object.
        /// </summary>
        public SignedIn Add(string file, string json)
        {
            var path = Path.Combine(ServerFolder, file);
            var added = JToken.Parse(json);
            JToken content = File.Exists(path) ? JToken.Parse(File.ReadAllText(path)) : added is JArray ? new JArray() : new JObject();
            if (content is JArray list)
                foreach (var item in (JArray)added)
                    list.Add(item);
            else
                ((JObject)content).Merge(added);
            File.WriteAllText(path, content.ToString());
            return this;
        }

        /// <summary>The device's screens while it takes the commands (see Device.Run).</summary>
        public string Run(params string[] commands)
        {
            Start();
            return Device.Run(DeviceFolder, commands);
        }

        /// <summary>
        /// Signs TECH1 in on the device (as the README's first run), waits for the home page and the
        /// end of the first sync, then takes the commands; returns every screen printed.
        /// </summary>
        public string SignIn(params string[] commands)
        {
            Start();
            return Device.Run(DeviceFolder, new[] { "tap Configurer", "type 2 TECH1", "type 4 tech1", "type 6 " + Url, "tap Connexion", "wait (DashboardView", "synced" }.Concat(commands).ToArray());
        }

        /// <summary>The screens printed after the last one that starts with the title.</summary>
        public static string After(string screens, string title)
        {
            int index = screens.LastIndexOf("== " + title, StringComparison.Ordinal);
            return index < 0 ? "" : screens.Substring(index);
        }

        /// <summary>Starts the server, whose Url is known from then on (Run and SignIn start it).</summary>
        public void Start()
        {
            if (_server != null)
                return;
            _server = SyncServer.Create(new[] { "--urls", "http://127.0.0.1:0", "--data", ServerFolder });
            _server.StartAsync().GetAwaiter().GetResult();
        }

        public void Dispose()
        {
            _server?.StopAsync().GetAwaiter().GetResult();
            try { Directory.Delete(Path.GetDirectoryName(ServerFolder), true); } catch (IOException) { }
        }
    }
}
