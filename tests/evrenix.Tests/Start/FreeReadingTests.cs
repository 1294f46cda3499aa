using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace evrenix.Tests.Start
{
    /// <summary>
    /// Free readings (property descriptions with a reading nature) typed in a reading report of
    /// NumITV1, through the app as it starts, signed in as TECH1 on records added to the seed.
    /// </summary>
    public class FreeReadingTests
    {
        /// <summary>
        /// NumITV1's plus menu, "Ajouter autre releve", a new annual report saved, then its free
        /// reading of that description chosen from the row's swipe items.
        /// </summary>
        static string[] AddReading(string libelle) => new[] { "until 3. tap: Bernard Claire", "swipe left 3", "until swipe: addReleveLibre.png",
            "tap addReleveLibre.png", "until [" + libelle + "]", "choose " + libelle, "wait (FormReleveLibreView)" };

        /// <summary>
        /// Each description's value field shows in the free reading's form (an integer and a text
        /// field); what is typed is saved in the report and reaches the server after the sync.
        /// </summary>
        [Fact]
        public void AFreeReadingIsTypedSavedAndReachesTheServer()
        {
            using var device = new SignedIn()
                .Add("CodeLibelle.json", "[{ \"Id\": \"TYPE_PROP#INT\", \"Code\": \"INT\", \"Libelle\": \"Entier\", \"ClasseId\": \"TYPE_PROP\", \"Actif\": true }, "
                    + "{ \"Id\": \"TYPE_PROP#STRING\", \"Code\": \"STRING\", \"Libelle\": \"Chaîne\", \"ClasseId\": \"TYPE_PROP\", \"Actif\": true }]")
                .Add("ProprieteDesc.json", "[{ \"Id\": \"PD1\", \"Code\": \"PRES\", \"Libelle\": \"Pression circuit\", \"TypeProprieteId\": \"TYPE_PROP#INT\", \"NatureReleveId\": \"NREL-NORMAL\", \"Actif\": true }, "
                    + "{ \"Id\": \"PD2\", \"Code\": \"ETAT\", \"Libelle\": \"Etat du joint\", \"TypeProprieteId\": \"TYPE_PROP#STRING\", \"NatureReleveId\": \"NREL-NORMAL\", \"Actif\": true }]");

            var screens = device.SignIn(new[] { "tap Favoris", "until tap: (2) · Mes interventions en cours", "tap 5", "until tap: NumITV1", "tap 8",
                "wait Recap (ContentPage)", "until image button: plus.png", "tap plus.png", "until tap: Ajouter autre releve", "tap Ajouter autre releve",
                "until [Rapport annuel]", "choose Rapport annuel", "wait (FormRapportReleveView)", "tap Enregistrer" }
                .Concat(AddReading("Pression circuit")).Concat(new[] { "until 9. entry: 0", "type 9 42", "tap Enregistrer", "until item: Pression circuit" })
                .Concat(AddReading("Etat du joint")).Concat(new[] { "until 9. entry: [", "type 9 Joint usé", "tap Enregistrer", "until item: Etat du joint",
                    "back", "sleep 2", "back", "sleep 2", "back", "sleep 2", "tap Favoris", "until button: Information", "tap Information", "wait (JournalView)",
                    "tap Synchroniser", "wait busy: ...", "until 5. button: Synchroniser" }).ToArray());

            var form = SignedIn.After(screens, "Rapport annuel (FormReleveLibreView)");
            Assert.Contains("entry: Joint usé", form);
            var readings = JArray.Parse(File.ReadAllText(Path.Combine(device.ServerFolder, "HistoriqueCompteurMesure.json")));
            Assert.Equal(42, (int)readings.Single(r => (string)r["ProprieteDescId"] == "PD1")["ValeurInt"]);
            Assert.Equal("Joint usé", (string)readings.Single(r => (string)r["ProprieteDescId"] == "PD2")["ValeurString"]);
        }
    }
}
