using System.IO;
using System.Linq;
using Xunit;

namespace evrenix.Tests.Start
{
    /// <summary>
    /// What a finger and the phone give the app, each through a job that needs it, from the start:
    /// a long press, a swipe, a tap taken by both a native click and a tap gesture, the keyboard's
    /// focus and Done, an emptied field, a GPS fix, a duration typed into its picker.
    /// </summary>
    public class GestureTests
    {
        /// <summary>
        /// The home page's menu with its summary filters. Rows loaded in the background show at
        /// the next command: "look", which the device answers with its commands, prints the screen
        /// again.
        /// </summary>
        static readonly string[] OpenMenu = { "sleep 5", "tap Favoris", "sleep 2", "look" };

        /// <summary>The menu's "Mes interventions en cours" (5), then the sheet of NumITV1 (8).</summary>
        static readonly string[] OpenNumItv1 = OpenMenu.Concat(new[] { "tap 5", "sleep 4", "look", "tap 8", "wait Recap (ContentPage)", "sleep 3", "look" }).ToArray();

        static string[] Then(params string[] commands) => OpenNumItv1.Concat(commands).ToArray();

        /// <summary>Two reading reports on NumITV1: the seed's, with its meter readings to do, and an empty one.</summary>
        static SignedIn WithReports(SignedIn device) => device
            .Add("config.json", "{ \"affichage.onglet.releves\": \"true\" }")
            .Add("RapportReleve.json", "[{ \"Id\": \"RR2\", \"InterventionId\": \"ITV1\", \"TypeRapportReleveId\": \"TYPE_RAPPORT_RELEVE#MENSUEL\", \"Actif\": true }]");

        /// <summary>A value the app saved in the device's local store.</summary>
        static T Stored<T>(SignedIn device, string query)
        {
            var store = Directory.GetFiles(Path.Combine(device.DeviceFolder, "evrenix", "synchro"), "evrenix.db3", SearchOption.AllDirectories)
                .OrderBy(File.GetLastWriteTimeUtc).Last();
            using var connection = new SQLite.SQLiteConnection(store);
            return connection.ExecuteScalar<T>(query);
        }

        /// <summary>
        /// A long press on a summary filter of the menu (CustomTappedStackLayoutRenderer's long
        /// click, BookMarkCommand) puts it among the home page's bookmarks.
        /// </summary>
        [Fact]
        public void HoldingAFilterOfTheMenuBookmarksItOnTheHomePage()
        {
            using var device = new SignedIn();

            var screens = device.SignIn(OpenMenu.Concat(new[] { "hold Mes interventions en cours", "sleep 3", "back" }).ToArray());

            Assert.Contains("Mes interventions en cours", SignedIn.After(screens, "Paul Martin (DashboardViewDetail)"));
        }

        /// <summary>
        /// On the sign-in page, the saved session's long press offers its menu, whose Reconnecter
        /// opens the form for it; the Parametrer link, a layout with both a native click and a tap
        /// gesture, opens the server settings.
        /// </summary>
        [Fact]
        public void TheSavedSessionTakesALongPressAndParametrerATap()
        {
            using var device = new SignedIn();
            device.SignIn();

            var screens = device.Run("tap Parametrer", "back", "hold 2", "choose Reconnecter");

            Assert.Contains("4. entry: " + device.Url, SignedIn.After(screens, "Parametrer (ServerConfigurer)"));
            Assert.Contains("choose: [Reconnecter session] [Configurer] [Supprimer donnees session] [Supprimer session] [Annuler]", screens);
            Assert.Contains("2. entry: TECH1", SignedIn.After(screens, "(FormulaireLogin)"));
        }

        /// <summary>
        /// Emptying the user field and signing in is refused by the app; a label takes no text.
        /// </summary>
        [Fact]
        public void AnEmptiedUserIsRefusedAndALabelTakesNoText()
        {
            using var device = new SignedIn();
            device.SignIn();

            var screens = device.Run("tap 2", "type 2", "type 1 Nom", "type 4 tech1", "tap Connexion");

            Assert.Contains("> element 1 takes no text", screens);
            Assert.Contains("~~ Error: Error code user empty", screens);
        }

        /// <summary>
        /// A photo taken on the sheet is a document of the intervention; a long press on it
        /// (TouchEffect's LongPressCommand, PressedMenuCommand) offers to delete it.
        /// </summary>
        [Fact]
        public void HoldingADocumentOffersToDeleteIt()
        {
            using var device = new SignedIn();
            File.WriteAllBytes(Path.Combine(device.DeviceFolder, "photo.jpg"), new byte[] { 0xFF, 0xD8, 0xFF, 0xD9 });
            File.WriteAllText(Path.Combine(device.DeviceFolder, "androidhost.json"), "{ \"cameraFile\": \"photo.jpg\" }");

            var screens = device.SignIn(Then("tap appareil_photo", "tap Prendre une photo", "wait (ImageEditorView", "tap Valider", "wait Document ajout", "sleep 2", "look",
                "tap Documents", "wait (ListeDocumentView", "sleep 3", "look", "hold .jpg"));

            Assert.Contains("!! Document\n   choose: [Supprimer] [Annuler]", SignedIn.After(screens, "(ListeDocumentView)").Replace("\r", ""));
        }

        /// <summary>
        /// Swiping a reading report's row to the right shows its delete item; once confirmed, the
        /// report is gone from the list.
        /// </summary>
        [Fact]
        public void SwipingAReadingReportDeletesIt()
        {
            using var device = WithReports(new SignedIn());

            var screens = device.SignIn(Then("tap Rapports releves", "wait (ListeRapportRelevesView", "sleep 3", "look", "swipe right 9", "tap 10", "choose Ok", "sleep 3", "look"));

            Assert.Contains(" 10. swipe: ", screens);
            Assert.Contains("Confirm delete rapport releve message", screens);
            Assert.Single(SignedIn.After(screens, "(ListeRapportRelevesView)").Split('\n'), line => line.Contains("group:"));
        }

        /// <summary>
        /// A meter reading typed as 185000 is saved as 185000: the entry (CustomDecimalEntry) commits
        /// its value when it loses the focus that typing gave it.
        /// </summary>
        [Fact]
        public void AMeterReadingTypedIsSavedWithThatValue()
        {
            using var device = WithReports(new SignedIn());

            var screens = device.SignIn(Then("tap Rapports releves", "wait (ListeRapportRelevesView", "sleep 3", "look", "tap 5", "wait (FormReleveCompteurView",
                "type 12 185000", "tap Enregistrer", "sleep 3", "look"));

            Assert.Contains("12. entry: 185000", screens);
            Assert.Equal(185000.0, Stored<double>(device, "select ValeurLue from SQLiteModelHistoriqueCompteurMesure where Id = 'REL3'"));
        }

        /// <summary>
        /// A GPS fix saved on the sheet keeps the altitude and accuracy the device's settings give.
        /// </summary>
        [Fact]
        public void AGpsFixIsSavedWithItsAltitudeAndAccuracy()
        {
            using var device = new SignedIn();
            File.WriteAllText(Path.Combine(device.DeviceFolder, "androidhost.json"), "{ \"latitude\": \"48.8566\", \"longitude\": \"2.3522\", \"altitude\": \"35.5\", \"accuracy\": \"12\" }");

            var screens = device.SignIn(Then("tap kebab", "tap Save gps", "wait (GeolocalisationView", "tap Enregistrer", "sleep 3", "look"));

            Assert.Contains("(12m)", SignedIn.After(screens, "(GeolocalisationView)"));
            Assert.Equal(35.5, Stored<double>(device, "select Altitude from SQLiteModelGeoPositionnement"));
        }

        /// <summary>
        /// A GPS fix that comes without altitude is saved all the same, with its position.
        /// </summary>
        [Fact]
        public void AGpsFixWithoutAltitudeIsSaved()
        {
            using var device = new SignedIn();
            File.WriteAllText(Path.Combine(device.DeviceFolder, "androidhost.json"), "{ \"latitude\": \"48.8566\", \"longitude\": \"2.3522\", \"accuracy\": \"12\" }");

            device.SignIn(Then("tap kebab", "tap Save gps", "wait (GeolocalisationView", "tap Enregistrer", "sleep 3", "look"));

            Assert.Equal(48.8566, Stored<double>(device, "select Latitude from SQLiteModelGeoPositionnement"));
        }

        /// <summary>
        /// On the planning page (the sheet's Planifier, for its time entry), the duration picker's
        /// dialog takes a typed duration.
        /// </summary>
        [Fact]
        public void ADurationTypedIntoThePlanningPickerIsTaken()
        {
            using var device = new SignedIn()
                .Add("config.json", "{ \"affichage.intervention.action.demarrerpointage\": \"true\" }")
                .Add("LigneDepense.json", "[{ \"Id\": \"PTG21\", \"ImputationInterventionId\": \"ITV1\", \"ImputationPersonneId\": \"TECH1\", \"TypeMouvementId\": \"TYPE_MOUVEMENT#T40\", \"DateAchatVente\": \"2026-12-14T08:00:00\", \"QuantiteAchatVente\": 2, \"Actif\": true }]");

            var screens = device.SignIn(Then("tap kebab", "tap Planifier", "wait (PlanificationView", "tap 0h00", "type 2:30", "choose Valider"));

            Assert.Contains("   input: 2:30", screens);
            Assert.Contains("picker: 2h30", SignedIn.After(screens, "(PlanificationView)"));
        }

        /// <summary>
        /// On the equipment form, the serial number's scan offers NFC (ScannerPopup, then
        /// NFCPopup); the tag read fills the field with its serial number, which is saved and
        /// reaches the server at the next sync.
        /// </summary>
        [Fact]
        public void AnNfcTagFillsTheEquipmentsSerialNumber()
        {
            using var device = new SignedIn();

            var screens = device.SignIn("until tap: Parc", "tap Parc", "until tap: Lycée Ampère", "tap 6", "until tap: CTA salle polyvalente", "tap 2",
                "wait Recap (ContentPage)", "tap Formulaire", "until image button: scan.png", "tap 7", "wait (ScannerPopup)", "tap Libelle nfc", "wait (NFCPopup)",
                "nfc 04A1B2C3", "until entry: 04A1B2C3", "tap Enregistrer", "wait Modifications enregistrees", "back", "sleep 2", "back", "sleep 2",
                "tap Favoris", "until button: Information", "tap Information", "wait (JournalView)", "tap Synchroniser", "wait busy: ...", "until 5. button: Synchroniser");

            Assert.Contains("6. entry: 04A1B2C3", SignedIn.After(screens, "(NFCPopup)"));
            var parc = Newtonsoft.Json.Linq.JArray.Parse(File.ReadAllText(Path.Combine(device.ServerFolder, "ElementParc.json"))).Last(e => (string)e["Id"] == "PARC6");
            Assert.Equal("04A1B2C3", (string)parc["NumeroSerie"]);
        }
    }
}
