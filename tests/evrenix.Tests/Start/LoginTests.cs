using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Xunit;

namespace evrenix.Tests.Start
{
    /// <summary>
    /// Signing in and out, the password change the server asks for, the sync journal's jobs and the
    /// session links it copies, through the app as it starts.
    /// </summary>
    public class LoginTests
    {
        const string ChangeAtFirstOpening = "{ \"option.securite.reinitialiserMDPPremiereOuverture\": \"true\" }";
        const string Tech2 = "{ \"Id\": \"TECH2\", \"Code\": \"TECH2\", \"Nom\": \"Durand\", \"Prenom\": \"Luc\", \"Utilisateur\": true, \"Ressource\": true, \"EtablissementId\": \"SITE1\", \"Actif\": true";
        // The session list as the log-out shows it (the menu's last button just above).
        const string ListAfterLogOut = "button: Se deconnecter\n== (SessionsUtilisateursView) ==";

        static string[] Form(SignedIn device, string user, string password, params string[] then)
        {
            return new[] { "tap Configurer", "type 2 " + user, "type 4 " + password, "type 6 " + device.Url, "tap Connexion" }.Concat(then).ToArray();
        }

        /// <summary>
        /// With the option on and no password change on record, signing in asks for one: Ok opens
        /// the form, and the server then holds the new password.
        /// </summary>
        [Fact]
        public void ThePasswordChangeAskedAtSignInReachesTheServer()
        {
            using var device = new SignedIn();
            device.Add("options.json", ChangeAtFirstOpening).Start();

            var screens = device.Run(Form(device, "TECH1", "tech1", "wait Votre mot de passe doit", "choose Ok", "wait (FormulaireNewPassword)",
                "type 3 tech1", "type 5 neuf1", "type 7 neuf1", "tap Valider", "wait (DashboardView"));

            Assert.Contains("== Mdp expire (FormulaireNewPassword) ==", screens);
            Assert.Equal("neuf1", (string)JObject.Parse(File.ReadAllText(Path.Combine(device.ServerFolder, "users.json")))["TECH1"]);
        }

        /// <summary>With the option on, a user whose password was changed before reaches home.</summary>
        [Fact]
        public void AUserWhoChangedThePasswordReachesHome()
        {
            using var device = new SignedIn();
            device.Add("options.json", ChangeAtFirstOpening).Add("users.json", "{ \"TECH2\": \"tech2\" }")
                .Add("Personne.json", "[" + Tech2 + ", \"DateChangementMDP\": \"2024-01-15T00:00:00\" }]").Start();

            var screens = device.Run(Form(device, "TECH2", "tech2", "wait (DashboardView"));

            Assert.Contains("== Luc Durand (DashboardViewDetail) ==", screens);
        }

        /// <summary>
        /// The link the journal's Qr code copies signs its user in, on a device opened with it and
        /// handed to a running app (after a log-out from the form's sign-in, whose session list
        /// shows no busy overlay). A session tapped after a log-out signs in again.
        /// </summary>
        [Fact]
        public void SessionLinksAndSessionsSignInAfterALogOut()
        {
            using var device = new SignedIn();
            device.Add("config.json", "{ \"sauvegarderPassword\": \"true\" }").Add("users.json", "{ \"TECH2\": \"tech2\" }")
                .Add("Personne.json", "[" + Tech2 + " }]").Start();
            var root = Path.GetDirectoryName(device.DeviceFolder);

            var copied = Device.Run(Directory.CreateDirectory(Path.Combine(root, "other")).FullName,
                Form(device, "TECH2", "tech2", "wait (DashboardView", "tap Favoris", "tap Information", "tap Qr code", "wait [Clipboard]"));
            var link = Regex.Match(copied, @"\[Clipboard\] (\S+)").Groups[1].Value;
            Assert.StartsWith("corimtouch://OpenSession?Token=", link);

            var opened = Directory.CreateDirectory(Path.Combine(root, "opened")).FullName;
            File.WriteAllText(Path.Combine(opened, "androidhost.json"), new JObject { ["link"] = link }.ToString());
            Assert.Contains("== Luc Durand (DashboardViewDetail) ==", Device.Run(opened, "wait (DashboardView"));

            var handed = device.SignIn("tap Favoris", "wait Mes interventions en cours", "tap Se deconnecter", "wait " + ListAfterLogOut, "link " + link, "wait Luc Durand (DashboardView");
            var list = handed.Substring(handed.IndexOf(ListAfterLogOut));
            Assert.DoesNotContain("Chargement", list.Substring(0, list.IndexOf("\n==", ListAfterLogOut.Length)));
            Assert.Contains("== Luc Durand (DashboardViewDetail) ==", handed);

            // The rows: 2. PAUL MARTIN, 4. LUC DURAND.
            var again = device.Run("tap 2", "wait Paul Martin (DashboardView", "tap Favoris", "wait Mes interventions en cours", "tap Se deconnecter",
                "wait " + ListAfterLogOut, "tap 4", "wait Luc Durand (DashboardView");
            Assert.Contains("== Luc Durand (DashboardViewDetail) ==", SignedIn.After(again, "(SessionsUtilisateursView)"));
        }

        /// <summary>The journal's send-logs job hands the log file and a report to the server.</summary>
        [Fact]
        public void TheJournalSendsTheLogsToTheServer()
        {
            using var device = new SignedIn();
            device.Add("config.json", "{ \"versionEvrenixApi\": \"2.0.8000.0\" }");

            device.SignIn("tap Favoris", "tap Information", "tap Envoi par email", "choose Oui", "wait Envoi mail realise");

            var log = File.ReadAllText(Assert.Single(Directory.GetFiles(Path.Combine(device.ServerFolder, "logs"))));
            Assert.Contains("\"Utilisateur\": \"TECH1\"", log);
            Assert.Contains("log.txt", log);
        }
    }
}
