using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace evrenix.Tests.Start
{
    /// <summary>
    /// Free readings (property descriptions with a reading nature) and a meter reading typed in a
    /// reading report of NumITV1, through the app as it starts, signed in as TECH1 on records added
    /// to the seed.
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

        /// <summary>
        /// A list reading's clear entry, chosen in its picker, saves no value: the reading reaches
        /// the server not done and without the entry's label as its value.
        /// </summary>
        [Fact]
        public void TheClearEntryOfAListReadingSavesNoValue()
        {
            using var device = new SignedIn()
                .Add("CodeLibelle.json", "[{ \"Id\": \"TYPE_PROP#ENUM\", \"Code\": \"ENUM\", \"Libelle\": \"Liste\", \"ClasseId\": \"TYPE_PROP\", \"Actif\": true }]")
                .Add("ProprieteDesc.json", "[{ \"Id\": \"PD3\", \"Code\": \"ASPECT\", \"Libelle\": \"Aspect du joint\", \"TypeProprieteId\": \"TYPE_PROP#ENUM\", \"Format\": \"Bon;Usé\", \"NatureReleveId\": \"NREL-NORMAL\", \"Actif\": true }]");

            device.SignIn(new[] { "tap Favoris", "until tap: (2) · Mes interventions en cours", "tap 5", "until tap: NumITV1", "tap 8",
                "wait Recap (ContentPage)", "until image button: plus.png", "tap plus.png", "until tap: Ajouter autre releve", "tap Ajouter autre releve",
                "until [Rapport annuel]", "choose Rapport annuel", "wait (FormRapportReleveView)", "tap Enregistrer" }
                .Concat(AddReading("Aspect du joint")).Concat(new[] { "until 9. picker: [", "tap 9", "choose Picker clear value title", "tap Enregistrer",
                    "until item: Aspect du joint", "back", "sleep 2", "back", "sleep 2", "back", "sleep 2", "tap Favoris", "until button: Information",
                    "tap Information", "wait (JournalView)", "tap Synchroniser", "wait busy: ...", "until 5. button: Synchroniser" }).ToArray());
            var reading = JArray.Parse(File.ReadAllText(Path.Combine(device.ServerFolder, "HistoriqueCompteurMesure.json"))).Single(r => (string)r["ProprieteDescId"] == "PD3");
            Assert.Equal("", (string)reading["ValeurString"] ?? "");
            Assert.False((bool?)reading["ReleveFait"] ?? false);
        }

        /// <summary>
        /// CPT31's reading in RAP1 typed as 2181 reaches the server, which makes it the counter's
        /// last one: a device signed in after the sync shows it as the previous reading and refuses
        /// a lower one.
        /// </summary>
        [Fact]
        public void AMeterReadingBecomesItsCountersLastOne()
        {
            string[] open = { "tap Favoris", "until tap: (2) · Mes interventions en cours", "tap 5", "until tap: NumITV1", "tap 8", "wait Recap (ContentPage)",
                "until image button: plus.png", "tap Rapports releves", "wait (ListeRapportRelevesView", "until tap: Heures brûleur", "tap 9", "wait (FormReleveCompteurView" };
            using var device = new SignedIn()
                .Add("CompteurMesure.json", "[{ \"Id\": \"CPT31\", \"Libelle\": \"Heures brûleur\", \"CodeParc\": \"00020001\", \"ElementParcId\": \"PARC2\", \"TypeCompteurId\": \"TYPE_COMPTEUR#CPT\", "
                    + "\"UniteComptageMesureId\": \"UNITE_COMPTEUR#KWH\", \"SensValeurRelevee\": true, \"BorneMax\": 999999, \"LimiteCompteur\": 999999, \"ValeurLue\": 2115, \"DateHeureReleve\": \"" + System.DateTime.Today.AddDays(-3).ToString("yyyy-MM-dd") + "T09:00:00\", \"Actif\": true }]")
                .Add("HistoriqueCompteurMesure.json", "[{ \"Id\": \"REL31\", \"Libelle\": \"Heures brûleur\", \"CompteurMesureId\": \"CPT31\", \"ElementParcId\": \"PARC2\", "
                    + "\"InterventionId\": \"ITV1\", \"RapportId\": \"RAP1\", \"NumeroOrdre\": 3, \"Actif\": true }]");

            device.SignIn(open.Concat(new[] { "until 12. entry: 0", "type 12 2181", "tap Enregistrer", "until 9. tap: Heures brûleur", "back", "sleep 2", "back", "sleep 2" })
                .Concat(ParcTests.Sync).ToArray());

            Assert.Equal(2181, (int)ParcTests.Stored(device, "CompteurMesure.json", "CPT31")["ValeurLue"]);
            Directory.Delete(device.DeviceFolder, true);
            Directory.CreateDirectory(device.DeviceFolder);
            var form = SignedIn.After(device.SignIn(open.Concat(new[] { "until 11. entry: 2181", "type 11 2150", "tap Enregistrer", "wait ~~" }).ToArray()), "Releve compteur (FormReleveCompteurView)");
            Assert.Contains("tap: Releve precedent · 2\u202f181,000 kWh", form);
            Assert.Contains("~~ Error: Dernier releve a le 2181", form);
        }
    }
}
