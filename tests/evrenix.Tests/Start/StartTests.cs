using System.IO;
using System.Linq;
using Xunit;

namespace evrenix.Tests.Start
{
    /// <summary>
    /// The program started as Android starts it (MainActivity through the device's lifecycle),
    /// driven by the device's commands.
    /// </summary>
    public class StartTests
    {
        /// <summary>
        /// The sign-in page comes first; a session configured on its form (typed into the
        /// entries, saved by Connexion even with no server to answer) is then in its list.
        /// </summary>
        [Fact]
        public void SignInPageListsTheSessionConfiguredOnIt()
        {
            var folder = Device.NewDataFolder();
            try
            {
                var screens = Device.Run(folder, "tap Configurer", "type 1 tech1", "type 2 secret", "type 3 http://127.0.0.1:9", "tap Connexion", "choose OK", "back");

                Assert.StartsWith("== ", screens);
                Assert.Contains("(SessionsUtilisateursView)", screens.Split('\n').First());
                var last = screens.Substring(screens.LastIndexOf("(SessionsUtilisateursView)"));
                Assert.Contains("item: TECH1", last);
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
