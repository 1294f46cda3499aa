using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace evrenix.Tests.Start
{
    /// <summary>
    /// The equipment sheet and tree, free readings, the delivery note, the supplies of the days,
    /// quotes and the store request, through the app as it starts, signed in as TECH1 on records
    /// added to the seed.
    /// </summary>
    public class ParcTests
    {
        /// <summary>
        /// Pompe de relevage (PARC7, under the seed's Lycée Ampère PARC5): a coded, active machine,
        /// so its sheet offers the plus menu and the scan; Julien Roux (DEM2) is its responsible
        /// and its caretaker.
        /// </summary>
        static SignedIn WithPompe(SignedIn device) => device
            .Add("ElementParc.json", "[{ \"Id\": \"PARC7\", \"CodeParc\": \"00030002\", \"Libelle\": \"Pompe de relevage\", \"TypeElementParcId\": \"TYPE_ELEMENT_PARC#TECHMACHIN\", "
                + "\"AdresseId\": \"CLI2\", \"PereId\": \"PARC5\", \"Niveau\": 2, \"PersonneResponsableId\": \"DEM2\", \"Actif\": true }]")
            .Add("CodeLibelle.json", "[{ \"Id\": \"ROLE_USAGER#GARD\", \"Code\": \"GARD\", \"Libelle\": \"Gardien\", \"ClasseId\": \"ROLE_USAGER\", \"Actif\": true }]")
            .Add("RelUsager.json", "[{ \"Id\": \"RU1\", \"ElementParcId\": \"PARC7\", \"UsagerId\": \"DEM2\", \"RoleUsagerId\": \"ROLE_USAGER#GARD\", \"NumeroOrdre\": 1, \"Actif\": true }]");

        /// <summary>The Parc tile's tree, Lycée Ampère's arrow (6), then Pompe de relevage (4).</summary>
        internal static readonly string[] OpenPompe = { "until tap: Parc", "tap Parc", "until tap: Lycée Ampère", "tap 6", "until tap: Pompe de relevage", "tap 4",
            "wait Recap (ContentPage)", "until image button: plus.png" };

        /// <summary>The menu's "Mes interventions en cours" (5), then the sheet of NumITV1 (8).</summary>
        static readonly string[] OpenItv1 = { "tap Favoris", "until tap: (2) · Mes interventions en cours", "tap 5", "until tap: NumITV1", "tap 8",
            "wait Recap (ContentPage)", "until image button: scan.png" };

        /// <summary>
        /// From a page one level under the home page or the menu: the journal's sync, done (the
        /// menu is opened unless the page went back to it).
        /// </summary>
        internal static readonly string[] Sync = { "back", "sleep 2", "tap Favoris", "until button: Information", "tap Information", "wait (JournalView)",
            "tap Synchroniser", "wait busy: ...", "until 5. button: Synchroniser" };

        /// <summary>The server's stored record of that id, or its last record (the newest) with no id.</summary>
        internal static JObject Stored(SignedIn device, string file, string id = null)
        {
            return (JObject)JArray.Parse(File.ReadAllText(Path.Combine(device.ServerFolder, file))).Last(o => id == null || (string)o["Id"] == id);
        }

        /// <summary>
        /// The sheet shows its path, its responsible and its contacts; plus offers its actions; a
        /// contact opens its form; a scanned equipment code opens that equipment's sheet.
        /// </summary>
        [Fact]
        public void TheEquipmentSheetShowsItsContactsPlusMenuAndScan()
        {
            using var device = WithPompe(new SignedIn());

            var screens = device.SignIn(OpenPompe.Concat(new[] { "tap plus.png", "until tap: Deplacer equipement", "tap 13", "wait (FormPersonneView)",
                "back", "until image button: scan.png", "tap scan.png", "wait (ZXingScannerPage)", "scan ShapeType=ElementParc&Id=PARC6&CodeParc=00030001",
                "until label: CTA salle polyvalente" }).ToArray());

            var sheet = SignedIn.After(screens, "Recap (ContentPage)");
            Assert.Contains("label: LYCÉE AMPÈRE", screens);
            Assert.Contains("button: Localiser", screens);
            Assert.Contains("button: Julien Roux", screens);
            Assert.Contains("tap: Creer equipement modele", screens);
            Assert.Contains("== Contact (FormPersonneView) ==", screens);
            Assert.Contains("label: CTA salle polyvalente", sheet);
        }

        /// <summary>
        /// Nouvelle intervention gamme on an equipment's plus: a maintenance range of the chosen
        /// equipment's site is listed; chosen, it gives an intervention with the range's own task and
        /// a sub-order with its sub-range's task alone (not that of OMD10, whose Id starts alike).
        /// </summary>
        [Fact]
        public void AMaintenanceRangeGivesAnInterventionAndItsSubOrder()
        {
            using var device = WithPompe(new SignedIn())
                .Add("config.json", "{ \"synchro.intervention.saisieLibre\": \"true\" }")
                .Add("OperationMaintenance.json", "[{ Id: 'OMD', Libelle: 'Entretien annuel chaudière', CodeParc: '00020001', ElementParcId: 'PARC2', Actif: true }, "
                    + "{ Id: 'OMD1', Libelle: 'Sous-gamme brûleur', CodeParc: '00020001', ElementParcId: 'PARC2', MereId: 'OMD', Actif: true }, "
                    + "{ Id: 'OMD10', Libelle: 'Autre gamme', CodeParc: '00020001', ElementParcId: 'PARC2', MereId: 'OMX', Actif: true }]")
                .Add("TacheOperation.json", "[{ Id: 'TOD1', OperationId: 'OMD1', Libelle: 'Nettoyer le brûleur', Actif: true }, "
                    + "{ Id: 'TOD2', OperationId: 'OMD10', Libelle: 'Autre tâche', Actif: true }, { Id: 'TOD3', OperationId: 'OMD', Libelle: 'Contrôler la pression', Actif: true }]");

            device.SignIn(OpenPompe.Concat(new[] { "tap plus.png", "until tap: Nouvelle intervention gamme", "tap Nouvelle intervention gamme", "until tap: Clinique du Parc",
                "tap 3", "until tap: Chaudière gaz bâtiment A", "tap 4", "until tap: Entretien annuel chaudière", "tap 2", "choose Ok", "until tap: A FAIRE",
                "sleep 3", "back", "until tap: Centrale de traitement d'air", "back", "until label: POMPE DE RELEVAGE", "sleep 3", "back", "until tap: Pompe de relevage" }).Concat(Sync).ToArray());

            var itvs = JArray.Parse(File.ReadAllText(Path.Combine(device.ServerFolder, "Intervention.json")));
            var mere = itvs.Single(i => (string)i["Libelle"] == "Entretien annuel chaudière");
            var fille = itvs.Single(i => (string)i["MereId"] == (string)mere["Id"]);
            var taches = JArray.Parse(File.ReadAllText(Path.Combine(device.ServerFolder, "TacheIntervention.json")));
            Assert.Equal(new[] { "Contrôler la pression" }, taches.Where(t => (string)t["InterventionId"] == (string)mere["Id"]).Select(t => (string)t["Libelle"]));
            Assert.Equal(new[] { "Nettoyer le brûleur" }, taches.Where(t => (string)t["InterventionId"] == (string)fille["Id"]).Select(t => (string)t["Libelle"]));
        }

        /// <summary>
        /// Résidence Bellecour (PARC8), an address whose establishment has a postal code and a city
        /// but no street line and no coordinates, visited by ITV8: its sheet's Localiser hands the
        /// city to the maps app (which the device lacks, so the app tells so).
        /// </summary>
        [Fact]
        public void AnAddressWithoutStreetIsLocatedByItsCity()
        {
            using var device = new SignedIn()
                .Add("Etablissement.json", "[{ \"Id\": \"CLI3\", \"Code\": \"CLI3\", \"Libelle\": \"Résidence Bellecour\", \"Nom\": \"Résidence Bellecour\", \"CodePostal\": \"69100\", "
                    + "\"Ville\": \"Villeurbanne\", \"Client\": true, \"EtablissementClientId\": \"CLI3\", \"AdresseLivraisonIntervention\": true, \"Actif\": true }]")
                .Add("ElementParc.json", "[{ \"Id\": \"PARC8\", \"CodeParc\": \"0004\", \"Libelle\": \"Résidence Bellecour\", \"TypeElementParcId\": \"TYPE_ELEMENT_PARC#ADRESSE\", "
                    + "\"AdresseId\": \"CLI3\", \"Niveau\": 1, \"Actif\": true }]")
                .Add("Intervention.json", "[{ \"Id\": \"ITV8\", \"Numero\": 1008, \"Libelle\": \"Visite de la résidence\", \"StatutId\": \"ITVAFAIRE\", \"AdresseId\": \"CLI3\", "
                    + "\"ParcId\": \"PARC8\", \"CodeParc\": \"0004\", \"ResponsableId\": \"TECH1\", \"Actif\": true }]");

            var screens = device.SignIn("until tap: Parc", "tap Parc", "until tap: Résidence Bellecour", "tap 8", "wait Recap (ContentPage)", "until button: Localiser",
                "tap Localiser", "until maps activity not found");

            Assert.Contains("label: 69100 Villeurbanne", SignedIn.After(screens, "Recap (ContentPage)"));
            Assert.Contains("~~ Warning: Erreur maps activity not found", screens);
        }

        /// <summary>
        /// The intervention sheet's scan: an equipment scanned other than the intervention's is
        /// assigned to it once confirmed, and the change reaches the server at the next sync.
        /// </summary>
        [Fact]
        public void TheInterventionSheetsScanAssignsTheScannedEquipment()
        {
            using var device = new SignedIn();

            var screens = device.SignIn(OpenItv1.Concat(new[] { "tap scan.png", "wait (ZXingScannerPage)", "scan ShapeType=ElementParc&Id=PARC3&CodeParc=00020002",
                "wait Ask affecter parc", "choose Oui", "until label: Centrale de traitement d'air", "back" }).Concat(Sync).ToArray());

            Assert.Contains("label: Centrale de traitement d'air", SignedIn.After(screens, "Recap (ContentPage)"));
            Assert.Equal("PARC3", (string)Stored(device, "Intervention.json", "ITV1")["ParcId"]);
        }

        /// <summary>
        /// The sheet's Formulaire tab is the equipment's form (it was empty): a note typed shows
        /// Enregistrer, and the saved note reaches the server at the next sync.
        /// </summary>
        [Fact]
        public void TheEquipmentFormSavesANote()
        {
            using var device = WithPompe(new SignedIn());

            var screens = device.SignIn(OpenPompe.Concat(new[] { "tap Formulaire", "until editor: [Note]", "type 38 Joint de pompe à changer", "until button: Enregistrer",
                "tap Enregistrer", "sleep 2", "back" }).Concat(Sync).ToArray());

            Assert.Contains("label: NUMERO SERIE", SignedIn.After(screens, "Formulaire (FormEditParcView)"));
            Assert.Equal("Joint de pompe à changer", (string)Stored(device, "ElementParc.json", "PARC7")["Note"]);
        }

        /// <summary>
        /// The sheet's path (ficheParcArborescenceTemplateSelector's rows): its parent opens the
        /// parent's sheet, whose children button opens the tree of its equipment (ArboParcView),
        /// where a row opens that equipment's sheet.
        /// </summary>
        [Fact]
        public void TheSheetsPathAndTreeOpenTheEquipmentAroundIt()
        {
            using var device = WithPompe(new SignedIn());

            var screens = device.SignIn(OpenPompe.Concat(new[] { "tap LYCÉE AMPÈRE", "until image button: fiche_parc_equipments_button.png",
                "tap fiche_parc_equipments_button.png", "wait (ArboParcView)", "until tap: CTA salle polyvalente", "tap 2", "until label: CTA salle polyvalente" }).ToArray());

            Assert.Contains("label: Lycée Ampère", screens);
            var tree = SignedIn.After(screens, "(ArboParcView)");
            Assert.Contains("tap: Pompe de relevage", tree);
            Assert.Contains("label: CTA salle polyvalente", SignedIn.After(tree, "Recap (ContentPage)"));
        }

        /// <summary>
        /// The sheet's intervention history and basket (ListeHistoriquePanierIntervention, a
        /// CollectionView), on the seed's settings: Tableau électrique TGBT's history lists its
        /// finished ITV3, Chaudière gaz bâtiment A's basket its open ITV1, and a tap opens it.
        /// </summary>
        [Fact]
        public void TheEquipmentsHistoryAndBasketOpenTheirInterventions()
        {
            using var device = new SignedIn();

            var screens = device.SignIn("until tap: Parc", "tap Parc", "until tap: Clinique du Parc", "tap 3", "until tap: Tableau électrique TGBT", "tap 6",
                "until tap: Historique interventions", "tap Historique interventions", "until tap: NumITV3", "tap 4", "until label: Contrôle TGBT", "back", "back", "back",
                "until tap: Chaudière gaz bâtiment A", "tap 4", "until tap: Panier itvs", "tap Panier itvs", "until tap: NumITV1", "tap 4", "until label: Chaudière en panne");

            Assert.Contains("tap: NumITV3 · Contrôle TGBT · 25/11/2026", screens);
            Assert.Matches(@"label: NumITV3\s+\d+\.\s+label: Contrôle TGBT", screens);
            Assert.Contains("tap: NumITV1 · Chaudière en panne", screens);
            Assert.Matches(@"label: NumITV1\s+\d+\.\s+label: Chaudière en panne", SignedIn.After(screens, "Recap (ContentPage)"));
            Assert.Contains("== Historique (ListeHistoriquePanierIntervention) ==", screens);
            Assert.Contains("== Panier (ListeHistoriquePanierIntervention) ==", screens);
        }

        /// <summary>
        /// A free reading of the equipment (a description with a reading nature) opens its
        /// history, which lists its readings.
        /// </summary>
        [Fact]
        public void AFreeReadingOfTheEquipmentShowsItsHistory()
        {
            using var device = WithPompe(new SignedIn());
            device.Add("NatureReleve.json", "[{ \"Id\": \"NR9\", \"Code\": \"LIBRE\", \"Libelle\": \"Relevé libre\", \"Actif\": true }]")
                .Add("ProprieteDesc.json", "[{ \"Id\": \"PD9\", \"Code\": \"TDEP\", \"Libelle\": \"Température départ\", \"NatureReleveId\": \"NR9\", \"Actif\": true }]")
                .Add("HistoriqueCompteurMesure.json", "[" + ReleveLibre("HR1", 3, 55.5) + ", " + ReleveLibre("HR2", 1, 61.25) + "]");

            var screens = device.SignIn(OpenPompe.Concat(new[] { "until tap: Compteurs", "tap Compteurs", "wait (ListeCompteurMesureView)", "until tap: Température départ",
                "tap 3", "wait (ListeHistoriqueReleveLibreView)", "until item:" }).ToArray());

            var history = SignedIn.After(screens, "(ListeHistoriqueReleveLibreView)");
            Assert.Contains("55,5", history);
            Assert.Contains("61,25", history);
        }

        /// <summary>
        /// The delivery note BL 77812 opens (its form's keyboard service is there); a received
        /// quantity raised, a line added from the supplier's order lines (plus, Nouvelle ligne
        /// reception), another deleted, and the save and the sync reach the server, which counts
        /// each delivery line on its order line: a device signed in after it lists the order lines
        /// as received, the deleted line no more counted.
        /// </summary>
        [Fact]
        public void TheDeliveryNoteTakesAQuantityAndAnOrderLine()
        {
            using var device = new SignedIn().Add("LigneCommandeAchat.json", "[{ \"Id\": \"LCMD3\", \"EnteteId\": \"CMD1\", \"Numero\": \"2\", \"NumeroOrdre\": 2, \"Libelle\": \"Courroie SPZ 1250\", "
                + "\"ArticleId\": \"ART2\", \"QuantiteAchatVente\": 3, \"PrixUnitaire\": 12.5, \"StatutId\": \"LCMDANREC\", \"UniteAchatVenteId\": \"U\", \"MagasinId\": \"MAG1\", \"Actif\": true }, "
                + "{ \"Id\": \"LCMD5\", \"EnteteId\": \"CMD1\", \"Numero\": \"3\", \"NumeroOrdre\": 3, \"Libelle\": \"Joint de porte\", \"ArticleId\": \"ART2\", \"QuantiteAchatVente\": 5, "
                + "\"QuantiteReceptionnee\": 2, \"StatutId\": \"LCMDANREC\", \"UniteAchatVenteId\": \"U\", \"MagasinId\": \"MAG1\", \"Actif\": true }]")
                .Add("LigneLivraisonAchat.json", "[{ \"Id\": \"LLIV5\", \"EnteteId\": \"LIV1\", \"Numero\": \"2\", \"NumeroOrdre\": 2, \"Libelle\": \"Joint de porte\", \"ArticleId\": \"ART2\", "
                + "\"QuantiteAchatVente\": 2, \"StatutId\": \"LLIVACREEE\", \"LigneCommandeId\": \"LCMD5\", \"CommandeId\": \"CMD1\", \"UniteAchatVenteId\": \"U\", \"MagasinId\": \"MAG1\", \"Actif\": true }]");

            var screens = device.SignIn(new[] { "tap Reception", "until tap: Num bl  77812", "tap 5", "wait (FormBonLivraisonAchatView)", "until label: Joint de porte", "tap 15",
                "wait Ligne reception supprimee", "tap +", "tap plus.png", "until tap: Nouvelle ligne reception", "tap Nouvelle ligne reception", "wait (ListeCommandeAchatView)",
                "until tap: COURROIE SPZ 1250", "tap 4", "tap Valider", "until label: Courroie SPZ 1250", "tap Enregistrer", "sleep 6", "back" }.Concat(Sync).ToArray());

            Assert.Contains("item: FILTRE F7 592X592", SignedIn.After(screens, "(ListeCommandeAchatView)"));
            Assert.Equal(5, (double)Stored(device, "LigneLivraisonAchat.json", "LLIV1")["QuantiteAchatVente"]);
            Assert.Equal("LCMD3", (string)Stored(device, "LigneLivraisonAchat.json")["LigneCommandeId"]);
            Assert.Equal(5, (double)Stored(device, "LigneCommandeAchat.json", "LCMD1")["QuantiteReceptionnee"]);
            Assert.Equal(3, (double)Stored(device, "LigneCommandeAchat.json", "LCMD3")["QuantiteReceptionnee"]);
            Directory.Delete(device.DeviceFolder, true);
            Directory.CreateDirectory(device.DeviceFolder);
            var after = device.SignIn("tap Reception", "until tap: Num bl  77812", "tap 5", "wait (FormBonLivraisonAchatView)", "until button: Enregistrer", "tap plus.png",
                "until tap: Nouvelle ligne reception", "tap Nouvelle ligne reception", "wait (ListeCommandeAchatView)", "until · Receptionnee · 5,00 / 8,00");
            Assert.Contains("item: FILTRE F7 592X592 · Receptionnee · 5,00 / 8,00", after);
            Assert.Contains("item: JOINT DE PORTE · Receptionnee · 0,00 / 5,00", after);
        }

        /// <summary>
        /// The home page's Fournitures tile lists the supplies of the days by store.
        /// </summary>
        [Fact]
        public void TheSuppliesPageListsTheSuppliesByStore()
        {
            using var device = new SignedIn();

            var screens = SignedIn.After(device.SignIn("tap Fournitures",
                "wait (ListeFournitureDashboardView)", "until item: ART2"), "(ListeFournitureDashboardView)");

            Assert.Contains("group: VÉHICULE PAUL MARTIN", screens);
            Assert.Contains("· RECEPTION · Qte · 2,00", screens);
            Assert.Contains("· COMMANDE · Qte · 8,00", screens);
        }

        /// <summary>The quote list's D26-0102 (the second quote), its sheet shown.</summary>
        static readonly string[] OpenDev3 = { "tap Devis", "until tap: Lycée Ampère · Filtres CTA", "sleep 2", "tap 6", "until tap: 2 Lignes devis" };

        /// <summary>
        /// A free quote line: its label, its equipment, 4 × "2,5" and its unit; the amount is
        /// computed on the form, the lines list shows quantity × price, and the line reaches the
        /// server at the next sync.
        /// </summary>
        [Fact]
        public void AFreeQuoteLineIsSavedWithItsAmount()
        {
            using var device = new SignedIn();

            var screens = device.SignIn(OpenDev3.Concat(new[] { "tap plus.png", "until tap: Nouvelle ligne libre", "tap Nouvelle ligne libre", "until label: PRIX UNITAIRE",
                "type 12 Joint torique", "type 21 4", "type 26 2,5", "tap 1", "until tap: Lycée Ampère", "tap 5", "until tap: PARC · * · Lycée Ampère", "tap 23",
                "choose Unité", "tap Enregistrer", "until tap: 3 Lignes devis", "tap 3 Lignes devis", "until item: Joint torique", "back", "sleep 1", "back" }).Concat(Sync).ToArray());

            Assert.Contains("label: 10,0", SignedIn.After(screens, "(FormLigneDevisView)"));
            Assert.Contains("item: Joint torique · 4,00 U x 2,50 · 10", screens);
            var line = Stored(device, "LigneDevis.json");
            Assert.Equal("Joint torique", (string)line["Libelle"]);
            Assert.Equal(2.5, (double)line["PrixUnitaire"]);
            Assert.Equal(10, (double)line["Montant"]);
        }

        /// <summary>
        /// The quote form: a changed title shows Enregistrer, the contact row opens the person
        /// choice; sent by e-mail with two extra addresses, which reach the server's send
        /// operation, with the saved title.
        /// </summary>
        [Fact]
        public void TheQuoteFormSavesItsTitleAndTheSendTakesTheExtraEmails()
        {
            using var device = new SignedIn();

            var screens = device.SignIn(OpenDev3.Concat(new[] { "tap Formulaire", "until entry: Filtres CTA du lycée", "type 8 Filtres CTA et courroies",
                "until button: Enregistrer", "tap 10", "wait (SelectionPersonneView)", "until tap: Julien Roux", "tap 7", "until button: Enregistrer", "tap Enregistrer",
                "wait Modifications enregistrees", "tap Informations", "tap kebab.png", "until tap: Envoi par email", "tap Envoi par email",
                "wait (FormEmailsComplementairesView)", "type 4 achats@lycee-ampere.fr", "tap 5", "type 4 intendance@lycee-ampere.fr", "tap 5",
                "until item: intendance@lycee-ampere.fr", "tap Envoyer", "until tap: ENVOYÉ", "sleep 3" }).ToArray());

            Assert.Contains("item: Julien Roux", SignedIn.After(screens, "(SelectionPersonneView)"));
            Assert.Equal("Filtres CTA et courroies", (string)Stored(device, "Devis.json", "DEV3")["Libelle"]);
            var send = (JObject)JArray.Parse(File.ReadAllText(Path.Combine(device.ServerFolder, "operations.json"))).Last()["Parametres"];
            Assert.Equal("Devis.DEV3", (string)send["devis"]);
            Assert.Equal("achats@lycee-ampere.fr;intendance@lycee-ampere.fr;", (string)send["mails"]);
        }

        /// <summary>
        /// On ITV1's sheet (PARC2 holds the repairable Pompe de circulation; the site checks
        /// repairables, the server is at 4.60): Envoyer reparable atelier lists it; a store request
        /// for ART1 shows its unit, takes a typed quantity, and reaches the server at the next sync.
        /// </summary>
        [Fact]
        public void TheRepairableIsListedAndAStoreRequestTakesItsQuantity()
        {
            using var device = new SignedIn()
                .Add("CodeLibelle.json", "[{ \"Id\": \"TYPE_ELEMENT_PARC#REPARABLE\", \"Code\": \"REPARABLE\", \"Libelle\": \"Objet réparable\", \"ClasseId\": \"TYPE_ELEMENT_PARC\", \"Actif\": true }]")
                .Add("ElementParc.json", "[{ \"Id\": \"PARC8\", \"CodeParc\": \"000200010001\", \"Libelle\": \"Pompe de circulation\", \"TypeElementParcId\": \"TYPE_ELEMENT_PARC#REPARABLE\", "
                    + "\"AdresseId\": \"CLI1\", \"PereId\": \"PARC2\", \"Niveau\": 3, \"Actif\": true }]")
                .Add("config.json", "{ \"versionEvrenix\": \"4.60.8000.0\" }");
            var sites = JArray.Parse(File.ReadAllText(Path.Combine(device.ServerFolder, "Etablissement.json")));
            sites.First(o => (string)o["Id"] == "CLI1")["ControleReparable"] = true;
            File.WriteAllText(Path.Combine(device.ServerFolder, "Etablissement.json"), sites.ToString());

            var screens = device.SignIn(OpenItv1.Concat(new[] { "sleep 2", "tap plus.png", "until tap: Envoyer reparable atelier", "tap Envoyer reparable atelier",
                "wait (SelectionReparableView)", "until item: Pompe de circulation", "back", "until image button: plus.png", "tap plus.png", "until tap: Demander article",
                "tap Demander article", "until switch: on", "tap 4", "until tap: Filtre F7 592x592 · ART1", "tap 8", "until label: Unité", "type 14 3", "tap Enregistrer",
                "wait Success dsm", "back", "sleep 1", "back" }).Concat(Sync).ToArray());

            Assert.Contains("item: Pompe de circulation", SignedIn.After(screens, "(SelectionReparableView)"));
            var form = SignedIn.After(screens, "(FormDemandeArticleView)");
            Assert.Contains("label: Unité", form);
            Assert.Contains("entry: 3", form);
            var request = Stored(device, "DemandeSortieMagasin.json");
            Assert.Equal("ART1", (string)request["ArticleId"]);
            Assert.Equal(3, (double)request["QuantiteDemande"]);
        }

        static string ReleveLibre(string id, int joursAvant, double valeur)
        {
            string date = System.DateTime.Today.AddDays(-joursAvant).ToString("yyyy-MM-dd") + "T10:00:00";
            string texte = valeur.ToString(System.Globalization.CultureInfo.InvariantCulture);
            return "{ \"Id\": \"" + id + "\", \"ProprieteDescId\": \"PD9\", \"ElementParcId\": \"PARC7\", \"NatureReleveId\": \"NR9\", \"DateHeure\": \"" + date
                + "\", \"DateModif\": \"" + date + "\", \"ValeurDecimal\": " + texte + ", \"ValeurLue\": " + texte + ", \"ReleveFait\": true, \"Actif\": true }";
        }
    }
}
