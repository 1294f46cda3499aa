using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace evrenix.Tests.Start
{
    /// <summary>
    /// The intervention sheet's supplies, from the start: a return to stock and a store request,
    /// each up to the server after the journal's sync; the report's dates.
    /// </summary>
    public class SupplyJobsTests
    {
        /// <summary>Opens the seed's intervention ITV1 and its supplies list from the home menu.</summary>
        static readonly string[] OpenSupplies = { "tap Favoris", "until tap: (2) · Mes interventions en cours", "tap 5", "until tap: NumITV1", "tap 8",
            "until tap: Fournitures", "tap Fournitures", "wait Fournitures (ListeFournitureView)", "until item: Electrode d'allumage · ART2" };

        /// <summary>From the supplies list back to the home menu (one back more is harmless there), then the journal's sync, done.</summary>
        static readonly string[] Sync = { "back", "sleep 1", "back", "sleep 1", "back", "sleep 2", "tap Favoris", "until button: Information", "tap Information",
            "wait (JournalView)", "tap Synchroniser", "wait busy: ...", "until 5. button: Synchroniser" };

        static string[] Then(params string[] commands) => OpenSupplies.Concat(commands).Concat(Sync).ToArray();

        static JArray Stored(SignedIn device, string file) => JArray.Parse(File.ReadAllText(Path.Combine(device.ServerFolder, file)));

        /// <summary>
        /// A stock issue of 3 swiped to Reintegrer: the typed 2 is returned to stock (a T21 line),
        /// the issue shows what is left and both reach the server, which counts the return on the
        /// issue line: a device signed in after the sync shows what is left, and only that can be
        /// returned.
        /// </summary>
        [Fact]
        public void AReturnToStockKeepsTheTypedQuantityUpToTheServer()
        {
            using var device = new SignedIn()
                .Add("LigneDepense.json", "[{ Id: 'SUP-SOR1', Libelle: 'Filtre F7 592x592', DateAchatVente: '2026-12-14T10:00:00', QuantiteAchatVente: 3, ImputationPersonneId: 'TECH1', "
                    + "ImputationInterventionId: 'ITV1', ImputationEtablissementId: 'SITE1', ArticleId: 'ART1', MagasinId: 'MAG2', TypeMouvementId: 'TYPE_MOUVEMENT#T20', "
                    + "TypeAchatVenteId: 'TYPE_ACHAT_VENTE#VPI', UniteAchatVenteId: 'U', PrixUnitaire: 42.0, Montant: 126.0, Realise: true, Actif: true }]");

            var screens = device.SignIn(Then("until ETAGÈRE 1 · SORTIE · Qte · 3,00", "swipe left 4", "until swipe: Reintegrer", "tap Reintegrer",
                "wait (FormReintegrationStockView)", "until label: QUANTITE MAX A REINTEGRER", "type 9 2", "tap Enregistrer", "until ETAGÈRE 1 · SORTIE · Qte · 1,00"));

            Assert.Contains("entry: 2", SignedIn.After(screens, "(FormReintegrationStockView)"));
            Assert.Contains("ETAGÈRE 1 · SORTIE · Qte · 1,00", SignedIn.After(screens, "Fournitures (ListeFournitureView)"));
            var retour = Stored(device, "LigneDepense.json").Single(l => (string)l["TypeMouvementId"] == "TYPE_MOUVEMENT#T21");
            Assert.Equal(2m, (decimal)retour["QuantiteAchatVente"]);
            Assert.Equal("ART1", (string)retour["ArticleId"]);
            Assert.Equal(2m, (decimal)Stored(device, "LigneDepense.json").Single(l => (string)l["Id"] == "SUP-SOR1")["QuantiteReintegree"]);
            Directory.Delete(device.DeviceFolder, true);
            Directory.CreateDirectory(device.DeviceFolder);
            var after = device.SignIn(OpenSupplies.Concat(new[] { "until ETAGÈRE 1 · SORTIE · Qte · 1,00", "swipe left 4", "until swipe: Reintegrer", "tap Reintegrer",
                "wait (FormReintegrationStockView)", "until label: QUANTITE MAX A REINTEGRER" }).ToArray());
            Assert.Contains("ETAGÈRE 1 · SORTIE · Qte · 1,00", after);
            Assert.Matches(@"label: QUANTITE MAX A REINTEGRER\s+\d+\. label: 1\r?\n", SignedIn.After(after, "(FormReintegrationStockView)"));
        }

        /// <summary>
        /// A store request for a stocked article: a typed quantity of 0 is refused; the typed 3
        /// is saved and reaches the server.
        /// </summary>
        [Fact]
        public void AStoreRequestChecksTheTypedQuantity()
        {
            using var device = new SignedIn();

            // After the save the article's selection page may stay under the form: one back more (harmless at the home menu).
            var screens = device.SignIn(Then("until button: Demander article", "tap Demander article", "until switch: on", "tap 4",
                "until tap: Filtre F7 592x592 · ART1", "tap 8", "wait (FormDemandeArticleView)", "until entry: 1", "type 15 0", "tap Enregistrer", "wait Erreur validation message",
                "type 15 3", "tap Enregistrer", "wait Success dsm", "sleep 1", "back"));

            Assert.Contains("Erreur validation message", screens);
            var request = Stored(device, "DemandeSortieMagasin.json").Single(d => (string)d["ImputationInterventionId"] == "ITV1" && (string)d["ArticleId"] == "ART1");
            Assert.Equal(3m, (decimal)request["QuantiteDemande"]);
        }

        /// <summary>
        /// With the real dates on (synchro.signature.reel), ITV1 started, completed and sent to
        /// Signer: the report merged on the embedded template prints its actual start and end.
        /// </summary>
        [Fact]
        public void TheReportPrintsTheStartAndEndDates()
        {
            using var device = new SignedIn().Add("config.json", "{ \"synchro.signature.reel\": \"true\" }");
            var interventions = Stored(device, "Intervention.json");
            var itv1 = interventions.Single(i => (string)i["Id"] == "ITV1");
            itv1["DebutReel"] = "2026-12-14T08:10:00";
            itv1["FinReel"] = "2026-12-14T09:40:00";
            File.WriteAllText(Path.Combine(device.ServerFolder, "Intervention.json"), interventions.ToString());

            device.SignIn("tap Favoris", "until tap: (2) · Mes interventions en cours", "tap 5", "until tap: NumITV1", "tap 8", "until tap: PARC",
                "tap kebab.png", "until tap: Demarrer", "tap Demarrer", "until Pointage demarre", "tap kebab.png", "until tap: Realiser", "tap Realiser",
                "choose Oui", "until tap: Pointages", "tap kebab.png", "until tap: Signer", "tap Signer", "choose Non", "until button: SIGNER CLIENT");

            var report = File.ReadAllText(Directory.GetFiles(Path.Combine(device.DeviceFolder, "evrenix", "update"), "_*.pdf", SearchOption.AllDirectories).Single());
            Assert.Contains("Debut : 14/12/2026 08:10", report);
            Assert.Contains("Fin : 14/12/2026 09:40", report);
        }
    }
}
