using System;
using System.IO;
using System.Linq;
using BinarySyncServer;
using Xunit;

namespace evrenix.Tests.Start
{
    /// <summary>
    /// A renderer 001 exports, created by the device for its control on a shown page.
    /// </summary>
    public class RendererTests
    {
        /// <summary>
        /// After a sign-in the sign-in page lists the session; its row is a CustomTappedStackLayout
        /// whose command runs only through CustomTappedStackLayoutRenderer's click. Tapping it
        /// opens the sign-in form filled with that session's user and server.
        /// </summary>
        [Fact]
        public void TappingASessionRowOpensTheFormForThatSession()
        {
            var root = Path.Combine(Path.GetTempPath(), "renderer-" + Guid.NewGuid().ToString("N"));
            var data = Path.Combine(root, "data");
            Directory.CreateDirectory(data);
            var seed = AppContext.BaseDirectory;
            while (!Directory.Exists(Path.Combine(seed, "stubs", "server", "data")))
                seed = Path.GetDirectoryName(seed);
            foreach (var file in Directory.GetFiles(Path.Combine(seed, "stubs", "server", "data")))
                File.Copy(file, Path.Combine(data, Path.GetFileName(file)));
            var server = SyncServer.Create(new[] { "--urls", "http://127.0.0.1:0", "--data", data });
            server.StartAsync().GetAwaiter().GetResult();
            var folder = Device.NewDataFolder();
            try
            {
                var url = server.Urls.First();
                Device.Run(folder, "tap Configurer", "type 2 TECH1", "type 4 tech1", "type 6 " + url, "tap Connexion", "wait (DashboardView");

                var screens = Device.Run(folder, "tap 2").Split("== (FormulaireLogin) ==");

                Assert.Equal(2, screens.Length);
                var form = screens[1].Split('\n').Select(line => line.Trim()).ToList();
                Assert.Contains("2. entry: TECH1", form);
                Assert.Contains("6. entry: " + url, form);
            }
            finally
            {
                server.StopAsync().GetAwaiter().GetResult();
                Directory.Delete(folder, true);
                Directory.Delete(root, true);
            }
        }
    }
}
