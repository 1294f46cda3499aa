using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace evrenix.Tests.Start
{
    /// <summary>
    /// A quote's existing line, from the start: opened again and again, edited field by field.
    /// </summary>
    public class QuoteLineTests
    {
        /// <summary>
        /// The first line of the created quote D26-0102 (8 x 42,00 filters) opens ten times in a row
        /// without the app crashing (its type section, built on a worker thread, no longer adds a row
        /// to the list style's row definitions shared by the grids on screen), each time with its
        /// values.
        /// </summary>
        [Fact]
        public void AnExistingLineOpensTenTimesWithItsValues()
        {
            using var device = new SignedIn();
            var open = new[] { "until 2. tap: Filtre F7 592x592 · 8,00 U x 42,00", "tap 2", "until entry: Filtre poche F7 592x592x600" };

            var screens = device.SignIn(new[] { "tap Devis", "until tap: Lycée Ampère · Filtres CTA du lycée", "tap 6", "until tap: 2 Lignes devis", "tap 2 Lignes devis" }
                .Concat(Enumerable.Range(0, 10).SelectMany(i => (i == 0 ? new string[0] : new[] { "back" }).Concat(open)))
                .Concat(new[] { "back", "until 2. tap: Filtre F7 592x592" }).ToArray());

            var openings = Regex.Split(screens, "== \\(ListeLignesDevisView\\)").Count(s => s.Contains("== (FormLigneDevisView)") && s.Contains("entry: Filtre poche F7 592x592x600"));
            Assert.Equal(10, openings);
            var line = SignedIn.After(screens, "(FormLigneDevisView)");
            Assert.Contains("picker: Vente de pièces", line);
            Assert.Contains("entry: 8", line);
            Assert.Contains("entry: 42", line);
            Assert.Contains("label: 336", line);
            Assert.Contains("== (ListeLignesDevisView)", line);
        }

        /// <summary>
        /// The line of a created quote of Clinique du Parc (Joint de bride, 2 x 4,25 on Chaudière
        /// gaz): a typed label, quantity, price and discount each offer Enregistrer and are saved in
        /// turn; after the journal's sync the server holds them (the discount as a fraction), the
        /// line's amount 3 x 5 less 10 % and the quote's total.
        /// </summary>
        [Fact]
        public void TypedValuesOfAnExistingLineOfferEnregistrerAndReachTheServer()
        {
            using var device = new SignedIn()
                .Add("Devis.json", "[{ Id: 'DEV8', DateCreation: '2026-12-10T14:00:00', Code: 'D26-0108', Indice: 1, Libelle: 'Ballon eau chaude', ClientId: 'CLI1', InterlocuteurId: 'DEM1', "
                    + "VendeurId: 'TECH1', TypeDevisId: 'TYPE_DEVIS#TRAVAUX', StatutId: 'DEVCREE', Montant: 8.5, DateValidite: '2027-01-10T00:00:00', Actif: true }]")
                .Add("LigneDevis.json", "[{ Id: 'LDV8', EnteteId: 'DEV8', NumeroOrdre: 1, Libelle: 'Joint de bride', ImputationParcId: 'PARC2', CodeImputationParc: '00020001', TypeLigneId: 'TYPE_LDEVIS#TEXTE', "
                    + "TypeAchatVenteId: 'TYPE_ACHAT_VENTE#VPI', UniteAchatVenteId: 'U', QuantiteAchatVente: 2, PrixUnitaire: 4.25, Montant: 8.5, StatutId: 'LDEVCREE', Actif: true }]");
            string[] Edit(string row, string typed) => new[] { "until 2. tap: " + row, "tap 2", "until label: PRIX UNITAIRE", "type " + typed, "until button: Enregistrer", "tap Enregistrer" };

            var screens = device.SignIn(new[] { "tap Devis", "until tap: Clinique du Parc · Ballon eau chaude", "sleep 2", "tap 8", "until tap: 1 Lignes devis", "tap 1 Lignes devis" }
                .Concat(Edit("Joint de bride · 2,00", "11 Joint de bride DN50")).Concat(Edit("Joint de bride DN50 · 2,00", "20 3")).Concat(Edit("Joint de bride DN50 · 3,00 U x 4,25", "25 5"))
                .Concat(Edit("Joint de bride DN50 · 3,00 U x 5,00", "27 10")).Concat(new[] { "until 2. tap: Joint de bride DN50 · 3,00 U x 5,00", "back", "sleep 1", "back" }).Concat(ParcTests.Sync).ToArray());

            var line = ParcTests.Stored(device, "LigneDevis.json", "LDV8");
            Assert.Equal("Joint de bride DN50", (string)line["Libelle"]);
            Assert.Equal(3m, (decimal)line["QuantiteAchatVente"]);
            Assert.Equal(5m, (decimal)line["PrixUnitaire"]);
            Assert.Equal(0.1m, (decimal)line["Remise"]);
            Assert.Equal(13.5m, (decimal)line["Montant"]);
            Assert.Equal(13.5m, (decimal)ParcTests.Stored(device, "Devis.json", "DEV8")["Montant"]);
        }

        /// <summary>
        /// A quote whose lines are numbered 2 and 10 lists them in that order: line 2 above line 10.
        /// </summary>
        [Fact]
        public void LinesAreListedInTheirNumberOrder()
        {
            using var device = new SignedIn()
                .Add("Devis.json", "[{ Id: 'DEV9', DateCreation: '2026-12-10T14:00:00', Code: 'D26-0109', Indice: 1, Libelle: 'Deux lignes', ClientId: 'CLI1', InterlocuteurId: 'DEM1', "
                    + "VendeurId: 'TECH1', TypeDevisId: 'TYPE_DEVIS#TRAVAUX', StatutId: 'DEVCREE', Montant: 2, DateValidite: '2027-01-10T00:00:00', Actif: true }]")
                .Add("LigneDevis.json", "[{ Id: 'LDV9A', EnteteId: 'DEV9', NumeroOrdre: 10, Niveau: 1, Libelle: 'Ligne dix', TypeLigneId: 'TYPE_LDEVIS#TEXTE', "
                    + "TypeAchatVenteId: 'TYPE_ACHAT_VENTE#VPI', UniteAchatVenteId: 'U', QuantiteAchatVente: 1, PrixUnitaire: 1, Montant: 1, StatutId: 'LDEVCREE', Actif: true }, "
                    + "{ Id: 'LDV9B', EnteteId: 'DEV9', NumeroOrdre: 2, Niveau: 1, Libelle: 'Ligne deux', TypeLigneId: 'TYPE_LDEVIS#TEXTE', "
                    + "TypeAchatVenteId: 'TYPE_ACHAT_VENTE#VPI', UniteAchatVenteId: 'U', QuantiteAchatVente: 1, PrixUnitaire: 1, Montant: 1, StatutId: 'LDEVCREE', Actif: true }]");

            var screens = device.SignIn("tap Devis", "until tap: Clinique du Parc · Deux lignes", "sleep 2", "tap 8", "until tap: 2 Lignes devis", "tap 2 Lignes devis", "until Ligne dix");

            var list = SignedIn.After(screens, "(ListeLignesDevisView)");
            Assert.Contains("Ligne deux", list);
            Assert.True(list.IndexOf("Ligne deux") < list.IndexOf("Ligne dix"), list);
        }
    }
}
