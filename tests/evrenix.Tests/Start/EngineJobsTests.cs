using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace evrenix.Tests.Start
{
    /// <summary>
    /// Jobs that rest on the engine (filters, the user's folder, options, view model order),
    /// through the app as it starts, on TECH1's intervention ITV1 of the seed.
    /// </summary>
    public class EngineJobsTests
    {
        // Opens ITV1 (the list's second row) from the menu's summary line, once the menu shows it.
        static readonly string[] OpenItv1 = { "tap Favoris", "until tap: (2) · Mes interventions en cours", "tap 5", "until tap: NumITV1", "tap 8", "until label: Chaudière en panne" };

        /// <summary>
        /// The sheet of ITV1 stays open; its time entries (the seed's and one added, stored
        /// TYPE_MOUVEMENT#T40, filtered by the code T40) are listed; a reading of its report opens.
        /// </summary>
        [Fact]
        public void AnInterventionShowsItsTimeEntriesAndAReadingOfItsReportOpens()
        {
            using var device = new SignedIn();
            device.Add("LigneDepense.json", "[" + Pointage("PTG11", "09:00", 1.5) + "]")
                .Add("config.json", "{ \"affichage.onglet.releves\": \"true\" }");

            var screens = device.SignIn(OpenItv1.Concat(new[] { "tap Pointages", "until DUREE · 1h30", "back", "tap Rapports releves",
                "until tap: Compteur gaz chaudière", "tap 5", "wait (FormReleveCompteurView)" }).ToArray());

            var pointages = SignedIn.After(screens, "(ListePointageView)");
            Assert.Contains("DUREE · 1h30", pointages);
            Assert.Contains("DUREE · 2h00", pointages);
            Assert.Contains("label: Compteur gaz chaudière - (CPT1)", SignedIn.After(screens, "Releve compteur (FormReleveCompteurView)"));
        }

        /// <summary>
        /// "En cours" chosen on the status line (the server sends no CR option) is saved; the next
        /// launch of the same user opens the same local store and its sync sends the change.
        /// </summary>
        [Fact]
        public void AStatusChosenBeforeARestartReachesTheServer()
        {
            using var device = new SignedIn();

            var first = device.SignIn(OpenItv1.Concat(new[] { "tap A FAIRE", "wait Select statut intervention", "choose En cours", "until tap: EN COURS" }).ToArray());
            device.Run("tap 2", "wait (FormulaireLogin)", "type 4 tech1", "tap Connexion", "wait (DashboardView", "tap Favoris", "tap Information",
                "wait (JournalView)", "tap Synchroniser", "wait busy: ...", "until 6. button: Synchroniser");

            Assert.Contains("tap: EN COURS", first);
            var itv1 = JArray.Parse(File.ReadAllText(Path.Combine(device.ServerFolder, "Intervention.json"))).First(i => (string)i["Id"] == "ITV1");
            Assert.Equal("ITVENCOURS", (string)itv1["StatutId"]);
            Assert.Single(Directory.GetDirectories(Path.Combine(device.DeviceFolder, "evrenix", "synchro")));
        }

        static string Pointage(string id, string heure, double duree)
        {
            return "{ \"Id\": \"" + id + "\", \"ImputationInterventionId\": \"ITV1\", \"ImputationPersonneId\": \"TECH1\", \"TypeMouvementId\": \"TYPE_MOUVEMENT#T40\", "
                + "\"DateAchatVente\": \"2026-12-13T" + heure + ":00\", \"QuantiteAchatVente\": " + duree.ToString(System.Globalization.CultureInfo.InvariantCulture) + ", \"Actif\": true }";
        }
    }
}
