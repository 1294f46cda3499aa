using System.Linq;
using Xunit;

namespace evrenix.Tests.Start
{
    /// <summary>
    /// The intervention sheet's supplies, from the start: the rows of its supplies list.
    /// </summary>
    public class SupplyFormsTests
    {
        /// <summary>Opens the seed's intervention ITV1 and its supplies list from the home menu.</summary>
        static readonly string[] OpenSupplies = { "tap Favoris", "until tap: (2) · Mes interventions en cours", "tap 5", "until tap: NumITV1", "tap 8",
            "until tap: Fournitures", "tap Fournitures", "wait Fournitures (ListeFournitureView)", "until item: Joint special" };

        static SignedIn WithRequest(SignedIn device) => device
            .Add("DemandeAchat.json", "[{ Id: 'SUP-DA1', Libelle: 'Joint special', StatutId: 'DACREEE', QuantiteAchatVente: 2, ImputationInterventionId: 'ITV1', Actif: true }]");

        /// <summary>
        /// A supplies row on the default template (a purchase request) shows its quantity, not a
        /// bare caption.
        /// </summary>
        [Fact]
        public void ADefaultRowShowsItsQuantity()
        {
            using var device = WithRequest(new SignedIn());

            var screens = device.SignIn(OpenSupplies);

            Assert.Contains("item: Joint special · Qte · 2,00", SignedIn.After(screens, "Fournitures (ListeFournitureView)"));
        }

        /// <summary>
        /// A request's wished reception date changed alone keeps its time: the saved request
        /// reopens on the new date at the same time.
        /// </summary>
        [Fact]
        public void ANewReceptionDateKeepsItsTime()
        {
            using var device = new SignedIn()
                .Add("DemandeAchat.json", "[{ Id: 'SUP-DA1', Libelle: 'Joint special', StatutId: 'DACREEE', QuantiteAchatVente: 2, ImputationInterventionId: 'ITV1', DateAchatVente: '2026-12-14T10:30:00', Actif: true }]");

            var screens = device.SignIn(OpenSupplies.Concat(new[] { "tap Joint special", "until time: 10:30", "tap 21", "type 2026-12-20", "choose Valider",
                "tap 28", "choose Unité", "tap Enregistrer", "until item: Joint special", "tap Joint special", "until date: 20/12/2026" }).ToArray());

            var reopened = SignedIn.After(screens, "(FormDemandeArticleView)");
            Assert.Contains("date: 20/12/2026", reopened);
            Assert.Contains("time: 10:30", reopened);
        }
    }
}
