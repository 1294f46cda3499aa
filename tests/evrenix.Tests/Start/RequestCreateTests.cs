using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;
using static evrenix.Tests.Start.ParcTests;

namespace evrenix.Tests.Start
{
    /// <summary>
    /// A request created from an equipment's plus menu (Creer demande di), through the app as it
    /// starts, signed in as TECH1 on records added to the seed.
    /// </summary>
    public class RequestCreateTests
    {
        /// <summary>
        /// Pompe de relevage (PARC7, under the seed's Lycée Ampère PARC5): a coded, active machine;
        /// requests may be typed freely, so its plus menu offers Creer demande di.
        /// </summary>
        static SignedIn WithPompe(SignedIn device) => device
            .Add("ElementParc.json", "[{ \"Id\": \"PARC7\", \"CodeParc\": \"00030002\", \"Libelle\": \"Pompe de relevage\", \"TypeElementParcId\": \"TYPE_ELEMENT_PARC#TECHMACHIN\", "
                + "\"AdresseId\": \"CLI2\", \"PereId\": \"PARC5\", \"Niveau\": 2, \"Actif\": true }]")
            .Add("config.json", "{ \"synchro.demandeIntervention.saisieLibre\": \"true\" }");

        /// <summary>From a page one level under the home page: the journal's sync, done.</summary>
        static readonly string[] Sync = { "back", "sleep 2", "tap Favoris", "until button: Information", "tap Information", "wait (JournalView)",
            "tap Synchroniser", "sleep 2", "until 5. button: Synchroniser" };

        /// <summary>
        /// The create form's priority row opens the priority choice; the request reaches the
        /// server with the chosen priority under an id with no '-', so its sheet shows its number,
        /// not "Non synchronise"; addressed to TECH1, it is counted in the menu's Demandes à
        /// traiter and listed there once synchronised.
        /// </summary>
        [Fact]
        public void ANewRequestKeepsItsPriorityAndShowsItsServerNumber()
        {
            using var device = WithPompe(new SignedIn());

            var screens = device.SignIn(OpenPompe.Concat(new[] { "tap plus.png", "until tap: Creer demande di", "tap Creer demande di", "until tap: Select priorite",
                "tap 6", "wait [Curatif]", "choose Curatif", "tap 12", "wait (SelectionCodeLibelleView)", "until tap: Normale", "tap 6", "until picker: Curatif",
                "tap 31", "until tap: Paul Martin", "tap 7", "until tap: Paul Martin · ", "type 17 Fuite pompe", "tap Enregistrer", "until tap: ENVOYÉE", "back", "until image button: plus.png", "back", "until tap: Pompe de relevage" })
                .Concat(Sync).Concat(new[] { "back", "until tap: (3) · Demandes à traiter", "tap 10", "wait (ListeDemandeInterventionView)", "until Fuite pompe" }).ToArray());

            var request = (JObject)JArray.Parse(File.ReadAllText(Path.Combine(device.ServerFolder, "DemandeIntervention.json"))).Last();
            Assert.Equal("Fuite pompe", (string)request["Libelle"]);
            Assert.Equal("PRIORITE_ITV#P2", (string)request["PrioriteId"]);
            Assert.DoesNotContain("-", (string)request["Id"]);
            Assert.Contains("label: Num" + (string)request["Id"], screens);
            Assert.DoesNotContain("label: Non synchronise", screens);
            Assert.Contains("tap: Fuite pompe", SignedIn.After(screens, "(ListeDemandeInterventionView)"));
        }
    }
}
