using System.Linq;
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
            using var device = new SignedIn();
            device.SignIn();

            var screens = device.Run("tap 2").Split("== (FormulaireLogin) ==");

            Assert.Equal(2, screens.Length);
            var form = screens[1].Split('\n').Select(line => line.Trim()).ToList();
            Assert.Contains("2. entry: TECH1", form);
            Assert.Contains("6. entry: " + device.Url, form);
        }
    }
}
