using System.IO;
using System.Linq;
using Xunit;

namespace evrenix.Tests.Start
{
    /// <summary>
    /// The intervention sheet's jobs, from the start: the supplies list and signing with the
    /// embedded report template.
    /// </summary>
    public class SheetTests
    {
        /// <summary>Opens the seed's intervention ITV1 (the list's second row) from the home menu.</summary>
        static readonly string[] OpenItv1 = { "tap Favoris", "until Mes interventions en cours", "tap 5", "until NumITV1 · Chaudière", "tap 8", "until tap: PARC" };

        static string[] Then(params string[] commands) => OpenItv1.Concat(commands).ToArray();

        /// <summary>
        /// The supplies list loads the intervention's purchase requests; a row reopens its
        /// request's form.
        /// </summary>
        [Fact]
        public void SuppliesListShowsTheRequestsAndReopensOne()
        {
            using var device = new SignedIn()
                .Add("DemandeAchat.json", "[{ Id: 'SHEET-DA1', Libelle: 'Joint special', StatutId: 'DACREEE', QuantiteAchatVente: 2, ImputationInterventionId: 'ITV1', Actif: true }]");

            var screens = device.SignIn(Then("until tap: Fournitures", "tap Fournitures", "until item: Joint special", "tap Joint special", "until entry: Joint special"));

            Assert.Contains("item: Joint special", SignedIn.After(screens, "Fournitures (ListeFournitureView)"));
            Assert.Contains("entry: Joint special", SignedIn.After(screens, "(FormDemandeArticleView)"));
        }

        /// <summary>
        /// Choosing an article for a request: the equipment filter (on at first, nothing matches)
        /// switched off lists the catalogue; the free article's unit picker offers the units.
        /// </summary>
        [Fact]
        public void ArticleChoiceReloadsWithoutTheEquipmentFilterAndOffersUnits()
        {
            using var device = new SignedIn()
                .Add("DemandeAchat.json", "[{ Id: 'SHEET-DA1', Libelle: 'Joint special', StatutId: 'DACREEE', QuantiteAchatVente: 2, ImputationInterventionId: 'ITV1', Actif: true }]");

            var screens = device.SignIn(Then("until tap: Fournitures", "tap Fournitures", "until button: Demander article", "tap Demander article", "until switch: on",
                "tap 4", "until · ART1", "tap Article libre", "until label: UNITE", "tap 27"));

            Assert.Contains("label: Aucun element", screens);
            Assert.Contains("switch: off", screens);
            Assert.Contains("[Cancel] [Unité]", screens);
        }

        /// <summary>
        /// An expense keeps its purchase type, its amount follows price × quantity on screen, and
        /// the line reaches the server at the next sync.
        /// </summary>
        [Fact]
        public void ExpenseKeepsItsTypeAndAmountUpToTheServer()
        {
            using var device = new SignedIn()
                .Add("DemandeAchat.json", "[{ Id: 'SHEET-DA1', Libelle: 'Joint special', StatutId: 'DACREEE', QuantiteAchatVente: 2, ImputationInterventionId: 'ITV1', Actif: true }]");

            var screens = device.SignIn(Then("until tap: Fournitures", "tap Fournitures", "until button: Saisir une depense", "tap Saisir une depense", "until entry: 1",
                "tap 2", "choose Achat direct", "type 8 Peage", "tap +", "tap 14", "choose Unité", "type 16 12,5", "until label: 25", "tap Enregistrer",
                "until Modifications enregistrees", "back", "back", "back", "back", "tap Favoris", "tap Information", "tap Synchroniser", "sleep 10", "tap Synchroniser", "sleep 5"));

            Assert.Contains("label: 25", screens);
            var line = Newtonsoft.Json.Linq.JArray.Parse(File.ReadAllText(Path.Combine(device.ServerFolder, "LigneDepense.json"))).Single(l => (string)l["Libelle"] == "Peage");
            Assert.Equal("TYPE_ACHAT_VENTE#ADI", (string)line["TypeAchatVenteId"]);
            Assert.Equal(25m, (decimal)line["Montant"]);
        }

        /// <summary>
        /// Started then completed, the intervention offers Signer; without signature models the
        /// embedded report template is merged and shown in the PDF viewer, whose save without a
        /// drawn signature is refused.
        /// </summary>
        [Fact]
        public void CompletedInterventionIsSignedOnTheEmbeddedTemplate()
        {
            using var device = new SignedIn();

            var screens = device.SignIn(Then("tap kebab.png", "until tap: Demarrer", "tap Demarrer", "until Pointage demarre", "tap kebab.png", "until tap: Realiser", "tap Realiser",
                "choose Oui", "until tap: Pointages", "tap kebab.png", "until tap: Signer", "tap Signer", "choose Non", "until button: SIGNER CLIENT",
                "tap SIGNER CLIENT", "type 2 Claire Bernard", "tap CONTINUER", "until button: Enregistrer", "tap Enregistrer", "until Signature required"));

            Assert.Contains("tap: Signer", screens);
            Assert.Contains("Signature required", screens);
            Assert.Contains(Directory.GetFiles(Path.Combine(device.DeviceFolder, "evrenix", "update"), "_*.pdf", SearchOption.AllDirectories),
                pdf => File.ReadAllText(pdf).Contains("Rapport d'intervention"));
        }

        /// <summary>
        /// The establishment's logo is put in the report once: the report rebuilt after the
        /// technician's signature holds the logo and the signature, not a second logo.
        /// </summary>
        [Fact]
        public void TheLogoIsInTheReportOnceAfterASignature()
        {
            using var device = new SignedIn();
            var sites = Path.Combine(device.ServerFolder, "Etablissement.json");
            var list = Newtonsoft.Json.Linq.JArray.Parse(File.ReadAllText(sites));
            list.Single(e => (string)e["Id"] == "SITE1")["Logo"] = "iVBORw0KGgoAAAANSUhEUgAAACgAAAAUCAIAAABwJOjsAAAAJElEQVR4nO3NMQ0AAAwEofdvupVxCwk7uy3RrGKxWCwWi8WJB336HQ594lo5AAAAAElFTkSuQmCC";
            File.WriteAllText(sites, list.ToString());

            device.SignIn(Then("tap kebab.png", "until tap: Demarrer", "tap Demarrer", "until Pointage demarre", "tap kebab.png", "until tap: Realiser", "tap Realiser",
                "choose Oui", "until tap: Pointages", "tap kebab.png", "until tap: Signer", "tap Signer", "choose Non", "until button: SIGNER CLIENT", "tap SIGNER TECHNICIEN", "until signature pad: blank", "sign 1", "until signature pad: 1 stroke", "tap Enregistrer", "until button: FERMER"));

            var copy = Directory.GetFiles(device.DeviceFolder, "*_copy.dotx", SearchOption.AllDirectories).Single();
            using var zip = System.IO.Compression.ZipFile.OpenRead(copy);
            var xml = new StreamReader(zip.GetEntry("word/document.xml").Open()).ReadToEnd();
            Assert.Equal(2, System.Text.RegularExpressions.Regex.Matches(xml, "<a:blip ").Count);
        }
    }
}
