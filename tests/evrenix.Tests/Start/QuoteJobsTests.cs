using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace evrenix.Tests.Start
{
    /// <summary>
    /// The quote's jobs, from the start: a line taken from the price catalogue, a new quote's line.
    /// </summary>
    public class QuoteJobsTests
    {
        /// <summary>A quote with no client is listed with the others, by its label.</summary>
        [Fact]
        public void AQuoteWithNoClientIsListed()
        {
            using var device = new SignedIn()
                .Add("Devis.json", "[{ Id: 'DEV9', DateCreation: '2026-12-10T14:00:00', Code: 'D26-0109', Indice: 1, Libelle: 'Sans client', "
                    + "VendeurId: 'TECH1', TypeDevisId: 'TYPE_DEVIS#TRAVAUX', StatutId: 'DEVCREE', Montant: 2, DateValidite: '2027-01-10T00:00:00', Actif: true }]");

            var screens = device.SignIn("tap Devis", "until tap: Lycée Ampère · Filtres CTA", "sleep 2", "?");

            var list = SignedIn.After(screens, "(ListeDevisView)");
            Assert.Contains("Sans client · 2,00 · D26-0109", list);
            Assert.Contains("Lycée Ampère · Filtres CTA du lycée", list);
        }

        /// <summary>
        /// A created quote of Clinique du Parc (one line of 8,50 on Chaudière gaz, a stale total of
        /// 10): the price catalogue lists the sale prices the sync brought for the user's site
        /// (PRIX1, PRIX2), not the supplier price PRIX3; PRIX2 chosen prefills the line with its
        /// discount of 5 % (the seed's fraction 0,05) and its amount 23,28, which is saved and,
        /// after the journal's sync, is on the server with the quote's total 31,78.
        /// </summary>
        [Fact]
        public void TheCatalogueListsTheSitesPricesAndAChosenPricePrefillsTheLine()
        {
            using var device = new SignedIn()
                .Add("Devis.json", "[{ Id: 'DEV8', DateCreation: '2026-12-10T14:00:00', Code: 'D26-0108', Indice: 1, Libelle: 'Ballon eau chaude', ClientId: 'CLI1', InterlocuteurId: 'DEM1', "
                    + "VendeurId: 'TECH1', TypeDevisId: 'TYPE_DEVIS#TRAVAUX', StatutId: 'DEVCREE', Montant: 10.0, DateValidite: '2027-01-10T00:00:00', Actif: true }]")
                .Add("LigneDevis.json", "[{ Id: 'LDV8', EnteteId: 'DEV8', NumeroOrdre: 1, Libelle: 'Joint de bride', ImputationParcId: 'PARC2', CodeImputationParc: '00020001', TypeLigneId: 'TYPE_LDEVIS#TEXTE', "
                    + "TypeAchatVenteId: 'TYPE_ACHAT_VENTE#VPI', UniteAchatVenteId: 'U', QuantiteAchatVente: 2, PrixUnitaire: 4.25, Montant: 8.5, StatutId: 'LDEVCREE', Actif: true }]");

            var screens = device.SignIn("tap Devis", "until tap: Clinique du Parc · Ballon eau chaude", "sleep 2", "tap 8", "until image button: plus.png", "sleep 2",
                "tap plus.png", "until tap: Nouvelle ligne catalogue", "tap Nouvelle ligne catalogue", "until tap: Electrode", "tap Electrode d'allumage", "until entry: 24,5",
                "tap Enregistrer", "until tap: 2 Lignes devis", "back", "back", "sleep 2", "tap Favoris", "until button: Information", "tap Information", "wait (JournalView)",
                "tap Synchroniser", "wait busy: ...", "until 5. button: Synchroniser");

            var catalogue = SignedIn.After(screens, "(SelectionCataloguePrixView)");
            Assert.Contains("item: Electrode d'allumage · 24,50", catalogue);
            Assert.Contains("item: Filtre F7 592x592 · 42,00", catalogue);
            Assert.DoesNotContain("18,40", catalogue);
            var line = SignedIn.After(screens, "(FormLigneDevisView)");
            Assert.Contains("entry: Electrode d'allumage brûleur gaz", line);
            Assert.Contains("label: 23,28", line);
            var stored = JArray.Parse(File.ReadAllText(Path.Combine(device.ServerFolder, "LigneDevis.json")));
            Assert.Contains(stored, l => (string)l["EnteteId"] == "DEV8" && (string)l["Libelle"] == "Electrode d'allumage" && (decimal)l["Remise"] == 0.05m && (decimal)l["Montant"] == 23.28m);
            Assert.Equal(31.78m, (decimal)JArray.Parse(File.ReadAllText(Path.Combine(device.ServerFolder, "Devis.json"))).Single(d => (string)d["Id"] == "DEV8")["Montant"]);
        }

        /// <summary>
        /// A quote created on the device for Lycée Ampère (the seed's address its own client), saved
        /// and uploaded, then given a free line of 2 x 15: its page shows the line and the id the
        /// server gave it, and after the journal's sync the server holds the line under it, the
        /// quote's total 30 and its number D26-0103 at index 1, which a device signed in after
        /// the sync lists.
        /// </summary>
        [Fact]
        public void ANewQuoteShowsItsLineNumberAndTotalOnceUploaded()
        {
            using var device = new SignedIn();

            var screens = device.SignIn(new[] { "tap Devis", "until tap: Lycée Ampère · Filtres CTA", "tap plus.png", "until tap: Creer devis", "tap 10", "until tap: Lycée Ampère", "tap 5",
                "until label: CLIENT", "type 4 Remplacement pompe relevage", "tap Enregistrer", "wait Modifications enregistrees", "sleep 5", "tap plus.png",
                "until tap: Nouvelle ligne libre", "tap Nouvelle ligne libre", "until label: PRIX UNITAIRE", "type 11 Deplacement technicien", "type 20 2", "type 25 15", "tap 23",
                "choose Unité", "tap Enregistrer", "until tap: 1 Lignes devis", "back" }.Concat(ParcTests.Sync).ToArray());

            Assert.Contains("label: Lycée Ampère / Lyon", SignedIn.After(screens, "Formulaire (FormDevisView)"));
            var devis = ParcTests.Stored(device, "Devis.json");
            Assert.Equal("Remplacement pompe relevage", (string)devis["Libelle"]);
            Assert.Equal("D26-0103 1", devis["Code"] + " " + devis["Indice"]);
            Assert.Contains("label: Num" + (string)devis["Id"], SignedIn.After(screens, "Informations (ContentPage)"));
            Assert.Equal(30m, (decimal)devis["Montant"]);
            var line = ParcTests.Stored(device, "LigneDevis.json");
            Assert.Equal((string)devis["Id"], (string)line["EnteteId"]);
            Assert.Equal(30m, (decimal)line["Montant"]);
            Directory.Delete(device.DeviceFolder, true);
            Directory.CreateDirectory(device.DeviceFolder);
            var after = device.SignIn("until tap: Devis", "tap Devis", "until item: Lycée Ampère · Remplacement pompe relevage");
            Assert.Contains("item: Lycée Ampère · Remplacement pompe relevage · 30,00 · D26-0103 · Créé", SignedIn.After(after, "(ListeDevisView)"));
        }
    }
}
