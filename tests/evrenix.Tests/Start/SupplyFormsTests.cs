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
    }
}
