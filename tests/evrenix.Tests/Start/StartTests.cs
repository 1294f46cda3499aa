using System.IO;
using System.Linq;
using Xunit;

namespace evrenix.Tests.Start
{
    /// <summary>
    /// The program started as Android starts it (MainActivity through the device's lifecycle).
    /// </summary>
    public class StartTests
    {
        /// <summary>
        /// On a fresh device the sign-in page is the first screen; its session list is empty, so
        /// the page offers to configure a session instead.
        /// </summary>
        [Fact]
        public void FreshDeviceShowsTheSignInPage()
        {
            var folder = Device.NewDataFolder();
            try
            {
                var screen = Device.Run(folder, "tap Configurer").Split('\n');

                Assert.Equal("== (SessionsUtilisateursView) ==", screen.First(line => line.StartsWith("== ") && line != "== (NavigationPage) =="));
                Assert.Contains(screen, line => line.Trim() == "1. button: Configurer");
                Assert.True(File.Exists(Path.Combine(folder, "evrenix", "deviceid")));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
