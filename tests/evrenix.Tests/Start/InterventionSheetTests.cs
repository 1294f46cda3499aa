using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace evrenix.Tests.Start
{
    /// <summary>
    /// The intervention sheet's jobs, from the start: its status badge, the
    /// form's field rules, a new intervention from the list's plus, the time entries' headings.
    /// </summary>
    public class InterventionSheetTests
    {
        static readonly string[] OpenList = { "tap Favoris", "until tap: (2) · Mes interventions en cours", "tap 5", "until tap: NumITV1" };

        static string[] OpenItv1(params string[] commands) => OpenList.Concat(new[] { "tap NumITV1 · Chaudière en panne · PREVU A · Clinique du Parc", "until label: Chaudière en panne" }).Concat(commands).ToArray();

        static JArray Stored(SignedIn device, string file) => JArray.Parse(File.ReadAllText(Path.Combine(device.ServerFolder, file)));

        /// <summary>Back to the home page (so many pages up), then a sync from the journal.</summary>
        static string[] Sync(int backs) => Enumerable.Repeat("back", backs).Concat(new[] { "tap Favoris", "until button: Information", "tap Information", "until Synchroniser", "tap Synchroniser", "sleep 10", "tap Synchroniser", "sleep 5" }).ToArray();

        /// <summary>
        /// Terminée chosen on the status badge finishes the intervention and keeps its other fields,
        /// on the server after the sync.
        /// </summary>
        [Fact]
        public void StatusBadgeFinishesTheInterventionKeepingItsFields()
        {
            using var device = new SignedIn();

            var screens = device.SignIn(OpenItv1(new[] { "tap A FAIRE", "wait Select statut intervention", "choose Terminée", "wait Ask terminer intervention", "choose Valider", "sleep 3", "?" }.Concat(Sync(2)).ToArray()));

            var itv1 = Stored(device, "Intervention.json").Single(i => (string)i["Id"] == "ITV1");
            Assert.Equal("ITVTERMIN", (string)itv1["StatutId"]);
            Assert.Equal(new[] { "Chaudière en panne", "PARC2", "DEM1", "TECH1", "TYPE_MAINTENANCE#CUR", "PRIORITE_ITV#P1", "NATURE#CVC" },
                new[] { "Libelle", "ParcId", "DemandeurId", "ResponsableId", "TypeMaintenanceId", "PrioriteId", "NatureTechniqueId" }.Select(k => (string)itv1[k]));
        }

        /// <summary>
        /// With the label and the maintenance type required, an empty new form is refused.
        /// </summary>
        [Fact]
        public void FieldRulesRefuseAnEmptyForm()
        {
            using var device = new SignedIn()
                .Add("options.json", "{ \"intervention.Libelle.required\": \"true\", \"intervention.TypeMaintenance.required\": \"true\" }");

            var screens = device.SignIn(OpenList.Concat(new[] { "tap plus", "until button: Enregistrer", "tap Enregistrer", "wait Erreur validation message" }).ToArray());

            Assert.Contains("~~ Error: Erreur validation message", screens);
        }

        /// <summary>A new intervention from the list's plus starts A faire, on its sheet and on the server.</summary>
        [Fact]
        public void NewInterventionFromTheListStartsAFaire()
        {
            using var device = new SignedIn();

            var screens = device.SignIn(OpenList.Concat(new[] { "tap plus", "until button: Enregistrer", "type 13 Fuite toiture", "tap Enregistrer", "until tap: A FAIRE" }).Concat(Sync(3)).ToArray());

            Assert.DoesNotContain("Erreur sur l'appel", screens);
            Assert.Equal("ITVAFAIRE", (string)Stored(device, "Intervention.json").Single(i => (string)i["Libelle"] == "Fuite toiture")["StatutId"]);
        }

        /// <summary>Time entries: a planned one reads PREVU LE, a done one REALISE LE.</summary>
        [Fact]
        public void TimeEntryHeadingsFollowTheirState()
        {
            using var device = new SignedIn()
                .Add("LigneDepense.json", "[{ Id: 'PTG11', DateAchatVente: '2026-12-13T09:00:00', QuantiteAchatVente: 1.5, ImputationPersonneId: 'TECH1', ImputationInterventionId: 'ITV1', "
                    + "TypeMouvementId: 'TYPE_MOUVEMENT#T40', Realise: true, Actif: true }]");

            var screens = device.SignIn(OpenItv1("tap Pointages", "until DUREE · 1h30"));

            var pointages = SignedIn.After(screens, "(ListePointageView)");
            Assert.Contains("item: PREVU LE · 14/12/2026", pointages);
            Assert.Contains("item: REALISE LE · 13/12/2026", pointages);
        }
    }
}
