using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace evrenix.Tests.Start
{
    /// <summary>
    /// A quote's existing line, from the start: opened again and again, then edited; the quote's
    /// total follows it up to the server.
    /// </summary>
    public class QuoteLineTests
    {
        static JObject Stored(SignedIn device, string file, string id) =>
            (JObject)JArray.Parse(File.ReadAllText(Path.Combine(device.ServerFolder, file))).Single(o => (string)o["Id"] == id);

        /// <summary>
        /// A created quote whose one line (2 x 4,25 on Chaudière gaz) sums to 8,50 while its stale
        /// total says 10: the line opens ten times in a row without a crash (the form's
        /// personalisation is loaded on the main thread); one more makes the line 12,75 and, after
        /// the journal's sync, the quote's total 12,75 on the server.
        /// </summary>
        [Fact]
        public void AnExistingLineOpensTenTimesAndItsSaveReachesTheQuotesTotal()
        {
            using var device = new SignedIn()
                .Add("Devis.json", "[{ Id: 'DEV9', DateCreation: '2026-12-12T09:00:00', Code: 'D26-0109', Indice: 1, Libelle: 'Joints de bride', ClientId: 'CLI1', InterlocuteurId: 'DEM1', "
                    + "VendeurId: 'TECH1', TypeDevisId: 'TYPE_DEVIS#PIECES', StatutId: 'DEVCREE', Montant: 10.0, DateValidite: '2027-01-12T00:00:00', Actif: true }]")
                .Add("LigneDevis.json", "[{ Id: 'LDV9', EnteteId: 'DEV9', NumeroOrdre: 1, Libelle: 'Joint de bride', ArticleId: 'ART2', ImputationParcId: 'PARC2', CodeImputationParc: '00020001', "
                    + "TypeLigneId: 'TYPE_LDEVIS#ARTICLE', TypeAchatVenteId: 'TYPE_ACHAT_VENTE#VPI', UniteAchatVenteId: 'U', QuantiteAchatVente: 2, PrixUnitaire: 4.25, Montant: 8.5, StatutId: 'LDEVCREE', Actif: true }]");
            var open = new[] { "until 2. tap: Electrode d'allumage · 2,00 U x 4,25", "tap 2", "until entry: Joint de bride" };

            var screens = device.SignIn(new[] { "tap Devis", "until tap: Clinique du Parc · Joints de bride", "tap 8", "until tap: 1 Lignes devis", "tap 9" }
                .Concat(Enumerable.Range(0, 10).SelectMany(i => (i == 0 ? new string[0] : new[] { "back" }).Concat(open)))
                .Concat(new[] { "tap +", "until button: Enregistrer", "tap Enregistrer", "until 2. tap: Electrode d'allumage · 3,00 U x 4,25 · 12,75", "back", "back", "back", "sleep 2",
                    "tap Favoris", "until button: Information", "tap Information", "wait (JournalView)", "tap Synchroniser", "wait busy: ...", "until 5. button: Synchroniser" }).ToArray());

            Assert.Equal(12.75m, (decimal)Stored(device, "LigneDevis.json", "LDV9")["Montant"]);
            Assert.Equal(12.75m, (decimal)Stored(device, "Devis.json", "DEV9")["Montant"]);
        }
    }
}
