using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace evrenix.Tests.Start
{
    /// <summary>
    /// The intervention sheet's and the requests' jobs, from the start: planning a new
    /// intervention, signing, accepting a quote, documents, the request list, sheet and form.
    /// </summary>
    public class SheetJobsTests
    {
        static JArray Stored(SignedIn device, string file) => JArray.Parse(File.ReadAllText(Path.Combine(device.ServerFolder, file)));

        /// <summary>Back to the home page (so many pages up), then a sync from the journal.</summary>
        static string[] Sync(int backs) => Enumerable.Repeat("back", backs).Concat(new[] { "tap Favoris", "until button: Information", "tap Information", "until Synchroniser", "tap Synchroniser", "sleep 10", "tap Synchroniser", "sleep 5" }).ToArray();

        /// <summary>
        /// Signing: with a signature model on the server, Signer lists it; the model, downloaded,
        /// is merged and shown in the PDF viewer; the technician then the customer draw on the pad;
        /// closing flags the intervention signed and the signed report and the customer's
        /// signature reach the server at the next sync.
        /// </summary>
        [Fact]
        public void InterventionIsSignedOnAModelThroughThePadUpToTheServer()
        {
            using var device = new SignedIn()
                .Add("Document.json", "[{ Id: 'DOCSIG', Libelle: 'Rapport client', TypeDocumentId: 'TYPE_DOC#MODSIGNITV', Actif: true }]")
                .Add("RelDocumentFichier.json", "[{ Id: 'RDFSIG', Shapetype: 'Document', Identifiant: 'DOCSIG', FichierId: 'FICSIG', VuEnDeporte: true, Actif: true }]")
                .Add("Fichier.json", "[{ Id: 'FICSIG', Libelle: 'rapport-client.dotx', Nom: 'rapport-client.dotx', EnBase: true, Actif: true }]");
            var model = Path.Combine(device.ServerFolder, "files", "FICSIG.dotx");
            Directory.CreateDirectory(Path.GetDirectoryName(model));
            var root = System.AppContext.BaseDirectory;
            while (!Directory.Exists(Path.Combine(root, "evrenix.mobility.Touch")))
                root = Path.GetDirectoryName(root);
            File.Copy(Path.Combine(root, "evrenix.mobility.Touch", "src", "Resources", "ModeleRapportIntervention_FR.dotx"), model);

            var screens = device.SignIn(new[] { "tap Favoris", "until Mes interventions en cours", "tap 5", "until NumITV1 · Chaudière", "tap 8", "until tap: PARC",
                "tap kebab.png", "until tap: Demarrer", "tap Demarrer", "until Pointage demarre", "tap kebab.png", "until tap: Realiser", "tap Realiser",
                "choose Oui", "until tap: Pointages", "tap kebab.png", "until tap: Signer", "tap Signer", "choose Non", "until tap: rapport-client.dotx", "tap 3",
                "until button: SIGNER CLIENT", "tap SIGNER TECHNICIEN", "until signature pad: blank", "sign 1", "until signature pad: 1 stroke", "tap Enregistrer",
                "until button: FERMER", "tap SIGNER CLIENT", "until button: CONTINUER", "tap CONTINUER", "until signature pad: blank", "sign 1", "tap Enregistrer",
                "until button: Fermer", "tap Fermer", "until tap: Pointages" }.Concat(Sync(2)).ToArray());

            Assert.Contains("tap: rapport-client.dotx", SignedIn.After(screens, "(ListeModelesSignaturesView)"));
            var itv1 = Stored(device, "Intervention.json").Single(i => (string)i["Id"] == "ITV1");
            Assert.True((bool)itv1["SignatureClient"] && (bool)itv1["SignatureIntervenant"]);
            var report = Stored(device, "RelDocumentFichier.json").Single(r => (string)r["Identifiant"] == "ITV1" && ((string)r["NomFichierLocal"] ?? "").StartsWith("signature_rapport-client_ITV1"));
            Assert.Contains("Rapport d'intervention", File.ReadAllText(Path.Combine(device.ServerFolder, "files", (string)report["FichierId"] + ".pdf")));
            Assert.Contains(Stored(device, "RelDocumentFichier.json"), r => (string)r["Identifiant"] == "ITV1" && ((string)r["Note"] ?? "").Contains("Claire Bernard"));
        }

        /// <summary>
        /// Planning after creation: an intervention created from a request in progress with a load
        /// to plan opens its planning once saved; the planned time entry reaches the server.
        /// </summary>
        [Fact]
        public void NewInterventionIsPlannedUpToTheServer()
        {
            using var device = new SignedIn()
                .Add("DemandeIntervention.json", "[{ Id: 'DI7', DateCreation: '2026-12-13T09:00:00', Libelle: 'Pompe de relevage', StatutId: 'DIENCOURS', ChargePrevu: 1.5, "
                    + "TypeMaintenanceId: 'TYPE_MAINTENANCE#CUR', AdresseId: 'CLI1', ParcId: 'PARC3', DemandeurId: 'DEM1', DestinataireId: 'TECH1', Actif: true }]");

            var screens = device.SignIn(new[] { "tap Favoris", "until tap: (3) · Demandes à traiter", "tap 10", "until tap: Pompe de relevage", "tap 5", "until image button: plus.png",
                "tap plus.png", "until tap: Nouvelle intervention", "tap Nouvelle intervention", "until button: Enregistrer", "tap Enregistrer", "until (PlanificationView)",
                "tap Continuer", "until (FormInterventionView)" }.Concat(Sync(3)).ToArray());

            Assert.Contains("picker: 1h30", SignedIn.After(screens, "(PlanificationView)"));
            var itv = Stored(device, "Intervention.json").Single(i => (string)i["DIId"] == "DI7");
            var planned = Stored(device, "LigneDepense.json").Single(l => (string)l["ImputationInterventionId"] == (string)itv["Id"]);
            Assert.Equal(1.5m, (decimal)planned["QuantiteAchatVente"]);
            Assert.Equal(System.DateTime.Today, ((System.DateTime)planned["DateAchatVente"]).ToLocalTime().Date);
            Assert.Equal("SP10", (string)planned["SousLigneDepenseDB"]["StatutId"]);
        }

        /// <summary>
        /// Accepting a quote whose lines are on an equipment: the customer signs the quote report,
        /// the quote is accepted with its follow-up intervention on the server, and the sheet's
        /// menus show again.
        /// </summary>
        [Fact]
        public void QuoteIsAcceptedAndSigned()
        {
            using var device = new SignedIn()
                .Add("Devis.json", "[{ Id: 'DEV7', DateCreation: '2026-12-12T09:00:00', Code: 'D26-0107', Indice: 1, Libelle: 'Pompe de bouclage', ClientId: 'CLI1', InterlocuteurId: 'DEM1', "
                    + "VendeurId: 'TECH1', TypeDevisId: 'TYPE_DEVIS#PIECES', StatutId: 'DEVENVOYE', Montant: 120.0, DateValidite: '2027-01-12T00:00:00', Actif: true }]")
                .Add("LigneDevis.json", "[{ Id: 'LDV7', EnteteId: 'DEV7', NumeroOrdre: 1, Libelle: 'Pompe de bouclage', ArticleId: 'ART2', ImputationParcId: 'PARC2', CodeImputationParc: '00020001', "
                    + "TypeLigneId: 'TYPE_LDEVIS#ARTICLE', UniteAchatVenteId: 'U', QuantiteAchatVente: 1, PrixUnitaire: 120.0, Montant: 120.0, StatutId: 'LDEVCREE', Actif: true }]");

            var screens = device.SignIn("tap Devis", "until tap: Clinique du Parc · Pompe de bouclage", "tap 8", "until NumDEV7", "tap kebab.png", "until tap: Accepter devis",
                "tap Accepter devis", "until button: ACCEPTER", "tap ACCEPTER", "until button: CONTINUER", "tap CONTINUER", "until signature pad: blank", "sign 1", "tap Enregistrer",
                "until Confirm acceptation devis", "choose Confirmer", "until button: Fermer", "tap Fermer", "until Acceptation devis succeed", "choose Ok", "until button: Envoyer", "tap Envoyer", "until NumDEV7", "tap kebab.png", "sleep 2", "?");

            var devis = Stored(device, "Devis.json").Single(d => (string)d["Id"] == "DEV7");
            Assert.Equal("DEVACCEPTE", (string)devis["StatutId"]);
            Assert.Contains("Claire Bernard", (string)devis["Note"]);
            Assert.Contains(Stored(device, "Intervention.json"), i => (string)i["ParcId"] == "PARC2" && ((string)i["Libelle"]).EndsWith("DEV7"));
            var sheet = SignedIn.After(screens, "Informations (ContentPage)");
            Assert.Contains("label: ACCEPTÉ", sheet);
            Assert.Contains("image button: plus.png", sheet);
        }

        /// <summary>
        /// Documents: a PDF of the server not yet on the device is downloaded when tapped, then
        /// handed to the device's viewer (an ACTION_VIEW intent of its type, on the app's file
        /// provider: Android refuses a file:// uri).
        /// </summary>
        [Fact]
        public void ServerDocumentIsDownloadedAndOpened()
        {
            using var device = new SignedIn()
                .Add("RelDocumentFichier.json", "[{ Id: 'RDFPDF', Libelle: 'Notice pompe', Shapetype: 'Intervention', Identifiant: 'ITV1', FichierId: 'FICPDF', NumeroOrdre: 3, VuEnDeporte: true, Actif: true }]")
                .Add("Fichier.json", "[{ Id: 'FICPDF', Libelle: 'notice-pompe.pdf', Nom: 'notice-pompe.pdf', EnBase: true, Actif: true }]");
            Directory.CreateDirectory(Path.Combine(device.ServerFolder, "files"));
            File.WriteAllText(Path.Combine(device.ServerFolder, "files", "FICPDF.pdf"), "%PDF-1.4\n% Notice pompe\n%%EOF\n");

            var screens = device.SignIn("tap Favoris", "until Mes interventions en cours", "tap 5", "until NumITV1 · Chaudière", "tap 8", "until tap: Documents", "tap Documents",
                "until tap: notice-pompe.pdf", "tap 7", "until [Activity]");

            var downloaded = Directory.GetFiles(Path.Combine(device.DeviceFolder, "evrenix", "update"), "in_FICPDF.pdf", SearchOption.AllDirectories);
            Assert.Contains("% Notice pompe", File.ReadAllText(Assert.Single(downloaded)));
            var viewed = System.Text.RegularExpressions.Regex.Match(screens, @"\[Activity\] Intent \{ act=android.intent.action.VIEW dat=content://\S+\.fileprovider/(\S+) typ=application/pdf \}");
            Assert.Equal(Path.GetFileName(downloaded[0]), viewed.Groups[1].Value);
        }

        /// <summary>
        /// Requests: the list shows its rows and a tap opens the sheet with the request's number;
        /// taking it into account shows the plus button at once; its edit form shows the equipment
        /// and the request's type and priority, and offers the priorities.
        /// </summary>
        [Fact]
        public void RequestListSheetAndForm()
        {
            using var device = new SignedIn()
                .Add("DemandeIntervention.json", "[{ Id: 'DI7', DateCreation: '2026-12-13T09:00:00', Libelle: 'Fuite vanne', StatutId: 'DIENVOYEE', PrioriteId: 'PRIORITE_ITV#P1', "
                    + "TypeMaintenanceId: 'TYPE_MAINTENANCE#CUR', AdresseId: 'CLI1', ParcId: 'PARC3', DemandeurId: 'DEM1', DestinataireId: 'TECH1', Actif: true }]");

            var screens = device.SignIn("tap Favoris", "until tap: (3) · Demandes à traiter", "tap 10", "until tap: Fuite vanne", "tap 5", "until tap: ENVOYÉE", "tap ENVOYÉE",
                "choose Prise en compte", "until image button: plus.png", "tap Formulaire", "until label: LIBELLE PARC", "sleep 2", "tap Urgente", "until tap: Normale");

            Assert.Contains("item: Bruit anormal CTA", SignedIn.After(screens, "(ListeDemandeInterventionView)"));
            var taken = SignedIn.After(screens, "Recap (ContentPage)");
            Assert.Contains("label: NumDI7", taken);
            Assert.Contains("label: PRISE EN COMPTE", taken);
            Assert.Contains("image button: plus.png", taken);
            Assert.DoesNotContain("image button: plus.png", screens.Substring(0, screens.IndexOf("!! Demande intervention")));
            var form = SignedIn.After(screens, "Formulaire (FormEditDemandeInterventionView)");
            Assert.Contains("label: LIBELLE PARC\n  7. label: Centrale de traitement d'air", form.Replace("\r", ""));
            Assert.Contains("picker: Curatif", form);
            Assert.Contains("label: Urgente", form);
        }

        /// <summary>
        /// With mandatory maintenance sub-types on, a request whose type (Curatif) has no note asks
        /// for no sub-type: taking it into account shows its new status at once.
        /// </summary>
        [Fact]
        public void ARequestWhoseTypeHasNoNoteIsTakenIntoAccount()
        {
            using var device = new SignedIn()
                .Add("options.json", "{ \"option.di.sousTypeMaintenance\": \"true\" }")
                .Add("DemandeIntervention.json", "[{ Id: 'DI7', DateCreation: '2026-12-13T09:00:00', Libelle: 'Fuite vanne', StatutId: 'DIENVOYEE', PrioriteId: 'PRIORITE_ITV#P1', "
                    + "TypeMaintenanceId: 'TYPE_MAINTENANCE#CUR', AdresseId: 'CLI1', ParcId: 'PARC3', DemandeurId: 'DEM1', DestinataireId: 'TECH1', Actif: true }]");

            var screens = device.SignIn("tap Favoris", "until tap: (3) · Demandes à traiter", "tap 10", "until tap: Fuite vanne", "tap 5", "until tap: ENVOYÉE", "tap ENVOYÉE",
                "choose Prise en compte", "until label: PRISE EN COMPTE");

            Assert.Contains("label: PRISE EN COMPTE", SignedIn.After(screens, "Recap (ContentPage)"));
        }
    }
}
