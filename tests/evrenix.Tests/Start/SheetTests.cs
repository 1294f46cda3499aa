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
    }
}
