using System;
using Xunit;

namespace evrenix.Tests.Start
{
    /// <summary>
    /// The saved session after a log-out, and the culture the server's configuration names, through
    /// the app as it starts, signed in as TECH1 on the seed (which keeps no passwords, culture fr-FR).
    /// </summary>
    public class SessionCultureTests
    {
        /// <summary>
        /// With passwords not kept, the session tapped after a log-out opens the form for the
        /// password, and the typed one signs in to the home page.
        /// </summary>
        [Fact]
        public void TheSessionTappedAfterALogOutAsksForThePassword()
        {
            using var device = new SignedIn();

            var screens = device.SignIn("tap Favoris", "wait Mes interventions en cours", "tap Se deconnecter", "until (SessionsUtilisateursView)",
                "tap 2", "until (FormulaireLogin)", "type 4 tech1", "tap Connexion", "until Paul Martin (DashboardView");

            var again = SignedIn.After(screens, "(SessionsUtilisateursView)");
            Assert.Contains("== (FormulaireLogin) ==", again);
            Assert.Contains("== Paul Martin (DashboardViewDetail) ==", again);
            Assert.DoesNotContain("Le mot de passe saisi n'est pas le bon", again);
        }

        /// <summary>The screens read fr-FR: the quotes' amounts and the journal's date of the last sync.</summary>
        [Fact]
        public void TheScreensShowTheConfiguredCulture()
        {
            using var device = new SignedIn();

            var screens = device.SignIn("tap Devis", "until D26-0101", "back", "sleep 2", "tap Favoris", "until button: Information", "tap Information",
                "until Derniere synchro date");

            Assert.Contains("Remplacement électrode chaudière · 272,75 · D26-0101", screens);
            Assert.Contains("label: Derniere synchro date " + DateTime.Today.ToString("dd/MM/yyyy"), screens);
        }
    }
}
