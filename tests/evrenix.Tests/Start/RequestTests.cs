using System.Linq;
using Xunit;

namespace evrenix.Tests.Start
{
    /// <summary>
    /// Requests (Favoris -> Demandes à traiter), through the app as it starts, signed in as TECH1 on
    /// the seed's two requests (DI1 sent, DI2 created), whose equipment have no appellation.
    /// </summary>
    public class RequestTests
    {
        /// <summary>The menu's "Demandes à traiter" (10), its rows shown.</summary>
        static readonly string[] OpenList = { "tap Favoris", "until tap: (2) · Demandes à traiter", "tap 10", "until tap: Bruit anormal CTA" };

        /// <summary>
        /// The status picker filters the list once chosen; a search that no row's other field
        /// matches reaches the equipment's missing appellation and shows no row.
        /// </summary>
        [Fact]
        public void TheRequestListFiltersByStatusAndSearches()
        {
            using var device = new SignedIn();

            var screens = device.SignIn(OpenList.Concat(new[] { "tap 2", "choose Envoyée", "until picker: Envoyée", "sleep 2", "type 1 zzz", "until label: Aucun element" }).ToArray());

            var filtered = screens.Substring(screens.IndexOf("picker: Envoyée"));
            Assert.Contains("NumDI1", filtered.Substring(0, filtered.IndexOf("zzz")));
            Assert.DoesNotContain("NumDI2", filtered);
            Assert.Contains("label: Aucun element", SignedIn.After(screens, "(ListeDemandeInterventionView)"));
        }

        /// <summary>
        /// A created request's interventions, two of them, list under their own title; its status
        /// badge offers the statuses it moves to.
        /// </summary>
        [Fact]
        public void ACreatedRequestOffersItsNextStatuses()
        {
            using var device = new SignedIn().Add("Intervention.json", "[{ \"Id\": \"ITV8\", \"Libelle\": \"Départ éclairage\", \"StatutId\": \"ITVAFAIRE\", \"AdresseId\": \"CLI1\", \"DIId\": \"DI2\", \"Actif\": true }, "
                + "{ \"Id\": \"ITV9\", \"Libelle\": \"Serrage TGBT\", \"StatutId\": \"ITVAFAIRE\", \"AdresseId\": \"CLI1\", \"DIId\": \"DI2\", \"Actif\": true }]");

            var screens = device.SignIn(OpenList.Concat(new[] { "tap 5", "until tap: Interventions", "tap Interventions", "until tap: NumITV9", "back", "until tap: CRÉÉE", "tap CRÉÉE", "wait choose:" }).ToArray());

            Assert.Contains("== Interventions (ListeHistoriquePanierIntervention) ==", screens);
            Assert.Contains("[Envoyée] [A valider] [Abandonnée]", screens);
        }
    }
}
