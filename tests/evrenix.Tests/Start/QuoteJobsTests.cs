using Xunit;

namespace evrenix.Tests.Start
{
    /// <summary>
    /// The quote's jobs, from the start: a line taken from the price catalogue.
    /// </summary>
    public class QuoteJobsTests
    {
        /// <summary>
        /// A created quote of Clinique du Parc: the price catalogue lists the sale prices the sync
        /// brought for the user's site (PRIX1, PRIX2), not the supplier price PRIX3; PRIX1 chosen
        /// prefills the line.
        /// </summary>
        [Fact]
        public void TheCatalogueListsTheSitesPricesAndAChosenPricePrefillsTheLine()
        {
            using var device = new SignedIn()
                .Add("Devis.json", "[{ Id: 'DEV8', DateCreation: '2026-12-10T14:00:00', Code: 'D26-0108', Indice: 1, Libelle: 'Ballon eau chaude', ClientId: 'CLI1', InterlocuteurId: 'DEM1', "
                    + "VendeurId: 'TECH1', TypeDevisId: 'TYPE_DEVIS#TRAVAUX', StatutId: 'DEVCREE', DateValidite: '2027-01-10T00:00:00', Actif: true }]");

            var screens = device.SignIn("tap Devis", "until tap: Clinique du Parc · Ballon eau chaude", "sleep 2", "tap 8", "until image button: plus.png", "sleep 2",
                "tap plus.png", "until tap: Nouvelle ligne catalogue", "tap Nouvelle ligne catalogue", "until tap: Filtre F7", "tap Filtre F7 592x592", "until entry: 42");

            var catalogue = SignedIn.After(screens, "(SelectionCataloguePrixView)");
            Assert.Contains("item: Electrode d'allumage · 24,50", catalogue);
            Assert.Contains("item: Filtre F7 592x592 · 42,00", catalogue);
            Assert.DoesNotContain("18,40", catalogue);
            Assert.Contains("entry: Filtre poche F7 592x592x600", SignedIn.After(screens, "(FormLigneDevisView)"));
        }
    }
}
