using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace evrenix.Tests.Start
{
    /// <summary>
    /// An equipment moved from its sheet and repairables sent to a workshop from an intervention
    /// sheet, through the app as it starts, each kept by the server after the journal's syncs.
    /// </summary>
    public class MoveTransferTests
    {
        /// <summary>From the opened menu: the journal's sync, done.</summary>
        static readonly string[] Sync = { "until button: Information", "tap Information", "wait (JournalView)", "tap Synchroniser", "sleep 2", "until 5. button: Synchroniser" };

        static JObject Stored(SignedIn device, string id)
        {
            return (JObject)JArray.Parse(File.ReadAllText(Path.Combine(device.ServerFolder, "ElementParc.json"))).Single(o => (string)o["Id"] == id);
        }

        /// <summary>
        /// Pompe de relevage (with its Moteur de pompe) moved from Lycée Ampère to Clinique du Parc:
        /// the server puts it, with a code of its own, under its new parent, its child and its
        /// counter and the quote charged to it following; a second sync keeps it there; the moving
        /// device finds the counter on its sheet, and a device signed in after it the counter and the quote.
        /// </summary>
        [Fact]
        public void AMovedEquipmentStaysUnderItsNewParent()
        {
            using var device = new SignedIn().Add("ElementParc.json", "[{ \"Id\": \"PARC7\", \"CodeParc\": \"00030002\", \"Libelle\": \"Pompe de relevage\", "
                + "\"TypeElementParcId\": \"TYPE_ELEMENT_PARC#TECHMACHIN\", \"AdresseId\": \"CLI2\", \"PereId\": \"PARC5\", \"Niveau\": 2, \"Actif\": true }, "
                + "{ \"Id\": \"PARC9\", \"CodeParc\": \"000300020001\", \"Libelle\": \"Moteur de pompe\", \"TypeElementParcId\": \"TYPE_ELEMENT_PARC#TECHMACHIN\", "
                + "\"AdresseId\": \"CLI2\", \"PereId\": \"PARC7\", \"Niveau\": 3, \"Actif\": true }]")
                .Add("CompteurMesure.json", "[{ \"Id\": \"CPT9\", \"Libelle\": \"Heures de marche pompe\", \"CodeParc\": \"00030002\", \"ElementParcId\": \"PARC7\", "
                + "\"TypeCompteurId\": \"TYPE_COMPTEUR#CPT\", \"UniteComptageMesureId\": \"UNITE_COMPTEUR#KWH\", \"SuiviHistorique\": true, \"ValeurLue\": 1250, \"Actif\": true }]")
                .Add("Devis.json", "[{ \"Id\": \"DEV4\", \"DateCreation\": \"" + System.DateTime.Today.AddDays(-2).ToString("yyyy-MM-dd") + "T10:00:00\", \"Code\": \"D26-0103\", \"Indice\": 1, "
                + "\"Libelle\": \"Révision pompe\", \"ClientId\": \"CLI2\", \"StatutId\": \"DEVCREE\", \"ImputationsCodeParc\": \"00020001#00030002#000300020001#\", \"Actif\": true }]");

            var screens = device.SignIn(new[] { "until tap: Parc", "tap Parc", "until tap: Lycée Ampère", "tap 6", "until tap: Pompe de relevage", "tap 4",
                "wait Recap (ContentPage)", "until image button: plus.png", "until tap: Compteurs", "tap plus.png", "until tap: Deplacer equipement", "tap Deplacer equipement",
                "until tap: Clinique du Parc", "tap 2", "wait Confirmez deplacement parc", "choose Oui", "wait Deplacement effectue",
                "back", "sleep 1", "back", "sleep 2", "tap Favoris" }.Concat(Sync).Concat(Sync.Skip(3)).Concat(new[] { "back", "sleep 2", "back",
                "until tap: Parc", "tap Parc", "until tap: Clinique du Parc", "tap 3", "until tap: Pompe de relevage", "tap 6", "wait Recap (ContentPage)", "until tap: Compteurs" }).ToArray());

            Assert.Contains("Success: Deplacement effectue", screens);
            Assert.Contains("tap: Compteurs", SignedIn.After(screens, "Recap (ContentPage)"));
            Assert.Equal("PARC1", (string)Stored(device, "PARC7")["PereId"]);
            Assert.Equal("00020004", (string)Stored(device, "PARC7")["CodeParc"]);
            Assert.Equal("PARC7", (string)Stored(device, "PARC9")["PereId"]);
            Assert.Equal("000200040001", (string)Stored(device, "PARC9")["CodeParc"]);
            Assert.Equal("00020001#00020004#000200040001#", (string)ParcTests.Stored(device, "Devis.json", "DEV4")["ImputationsCodeParc"]);
            Directory.Delete(device.DeviceFolder, true);
            Directory.CreateDirectory(device.DeviceFolder);
            var after = device.SignIn("until tap: Parc", "tap Parc", "until tap: Clinique du Parc", "tap 3", "until tap: Pompe de relevage", "tap 6",
                "wait Recap (ContentPage)", "until tap: Devis", "until tap: Compteurs", "tap Compteurs", "wait (ListeCompteurMesureView)", "until item: Heures de marche pompe");
            Assert.Contains("tap: Devis", SignedIn.After(after, "Recap (ContentPage)"));
            Assert.Contains("item: Heures de marche pompe", SignedIn.After(after, "(ListeCompteurMesureView)"));
        }

        /// <summary>
        /// ITV1's Pompe de circulation and Vanne trois voies (repairables of PARC2; the site checks
        /// repairables, the server is at 4.60) both sent to Atelier central, chosen out of two
        /// workshops: the transfer names the workshops and the repairables under one parameter
        /// name, and the server puts each repairable under its workshop.
        /// </summary>
        [Fact]
        public void RepairablesSentToAWorkshopStayUnderIt()
        {
            using var device = new SignedIn()
                .Add("CodeLibelle.json", "[{ \"Id\": \"TYPE_ELEMENT_PARC#REPARABLE\", \"Code\": \"REPARABLE\", \"Libelle\": \"Objet réparable\", \"ClasseId\": \"TYPE_ELEMENT_PARC\", \"Actif\": true }, "
                    + "{ \"Id\": \"TYPE_ELEMENT_PARC#ATELIERREP\", \"Code\": \"ATELIERREP\", \"Libelle\": \"Atelier de réparation\", \"ClasseId\": \"TYPE_ELEMENT_PARC\", \"Actif\": true }]")
                .Add("ElementParc.json", "[" + Parc("PARC8", "000200010001", "Pompe de circulation", "REPARABLE", "PARC2", 3) + ", " + Parc("PARC10", "000200010002", "Vanne trois voies", "REPARABLE", "PARC2", 3)
                    + ", " + Parc("ATL1", "00020004", "Atelier central", "ATELIERREP", "PARC1", 2) + ", " + Parc("ATL2", "00020005", "Atelier nord", "ATELIERREP", "PARC1", 2) + "]")
                .Add("config.json", "{ \"versionEvrenix\": \"4.60.8000.0\" }");
            var sites = JArray.Parse(File.ReadAllText(Path.Combine(device.ServerFolder, "Etablissement.json")));
            sites.First(o => (string)o["Id"] == "CLI1")["ControleReparable"] = true;
            File.WriteAllText(Path.Combine(device.ServerFolder, "Etablissement.json"), sites.ToString());

            var screens = device.SignIn(new[] { "tap Favoris", "until tap: (2) · Mes interventions en cours", "tap 5", "until tap: NumITV1", "tap 8", "wait Recap (ContentPage)",
                "until image button: scan.png", "sleep 2", "tap plus.png", "until tap: Envoyer reparable atelier", "tap Envoyer reparable atelier", "wait (SelectionReparableView)",
                "until tap: Vanne trois voies", "hold 2", "tap 4", "until button: Enregistrer", "tap Enregistrer", "wait (FormDeplacementReparableView)", "until tap: DESTINATION",
                "tap 2", "until tap: Atelier nord", "tap 2", "until tap: DESTINATION · * · Atelier central", "tap Enregistrer", "until toolbar: refresh.png",
                "back", "sleep 2", "back" }.Concat(Sync).ToArray());

            var form = SignedIn.After(screens, "(FormDeplacementReparableView)");
            Assert.Contains("REPARABLE · Vanne trois voies · DESTINATION · * · Atelier central", form);
            Assert.Equal("ATL1", (string)Stored(device, "PARC8")["PereId"]);
            Assert.Equal("ATL1", (string)Stored(device, "PARC10")["PereId"]);
            var transfert = JArray.Parse(File.ReadAllText(Path.Combine(device.ServerFolder, "operations.json"))).Last()["Parametres"]["elementParc"];
            Assert.Equal(new[] { "ElementParc.ATL1|ElementParc.ATL1", "ElementParc.PARC8|ElementParc.PARC10" }, transfert.Values<string>());
        }

        static string Parc(string id, string code, string libelle, string type, string pere, int niveau)
        {
            return "{ \"Id\": \"" + id + "\", \"CodeParc\": \"" + code + "\", \"Libelle\": \"" + libelle + "\", \"TypeElementParcId\": \"TYPE_ELEMENT_PARC#" + type
                + "\", \"AdresseId\": \"CLI1\", \"PereId\": \"" + pere + "\", \"Niveau\": " + niveau + ", \"SectionBudgetaireProposeeId\": \"SB1\", \"Actif\": true }";
        }
    }
}
