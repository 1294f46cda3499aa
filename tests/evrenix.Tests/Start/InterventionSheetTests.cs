using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace evrenix.Tests.Start
{
    /// <summary>
    /// The intervention sheet's jobs, from the start: its status badge, its Formulaire tab, the
    /// form's field rules, a new intervention from the list's plus, the time entries' headings and
    /// descriptions, a bonus.
    /// </summary>
    public class InterventionSheetTests
    {
        /// <summary>Favoris, then Mes interventions en cours (5), until its rows show.</summary>
        static readonly string[] OpenList = { "tap Favoris", "until tap: (2) · Mes interventions en cours", "tap 5", "until tap: NumITV1" };

        /// <summary>The journal's sync, done when no count of changes to send is left (Synchroniser is 5th again).</summary>
        static readonly string[] Synchronise = { "until button: Information", "tap Information", "wait (JournalView)", "tap Synchroniser", "until 5. button: Synchroniser" };

        /// <summary>Back to the home page (so many pages up), then the journal's sync.</summary>
        static string[] Sync(int backs) => Enumerable.Repeat("back", backs).Append("tap Favoris").Concat(Synchronise).ToArray();

        static JObject Stored(SignedIn device, string file, string id) =>
            (JObject)JArray.Parse(File.ReadAllText(Path.Combine(device.ServerFolder, file))).Single(o => (string)o["Id"] == id);

        /// <summary>
        /// Terminée chosen on the status badge of an intervention with no task nor reading left
        /// finishes it and keeps its other fields and the equipment given by Changer parc, on the
        /// server after the sync.
        /// </summary>
        [Fact]
        public void StatusBadgeFinishesTheInterventionKeepingItsFields()
        {
            using var device = new SignedIn()
                .Add("Intervention.json", "[{ Id: 'ITV9', Numero: 1009, Libelle: 'Fuite radiateur', StatutId: 'ITVAFAIRE', TypeMaintenanceId: 'TYPE_MAINTENANCE#CUR', NatureTechniqueId: 'NATURE#CVC', "
                    + "PrioriteId: 'PRIORITE_ITV#P1', AdresseId: 'CLI1', ParcId: 'PARC2', DemandeurId: 'DEM1', ResponsableId: 'TECH1', DateOuverture: '2026-12-10T09:00:00', "
                    + "DebutPrevu: '2026-12-14T07:00:00', FinPrevu: '2026-12-14T08:00:00', Actif: true }]");

            var screens = device.SignIn(new[] { "tap Favoris", "until tap: (3) · Mes interventions en cours", "tap 5", "until 6. tap: NumITV9", "tap 6", "until 9. tap: A FAIRE",
                "tap kebab.png", "until tap: Changer parc", "tap Changer parc", "until tap: Tableau électrique TGBT", "tap 6", "until label: Tableau électrique TGBT",
                "tap 9", "wait Select statut intervention", "choose Terminée", "wait Ask terminer intervention", "choose Valider", "wait Ask redemarrez equipement", "choose Non",
                "until 9. tap: TERMINÉE" }.Concat(Sync(2)).ToArray());

            var itv9 = Stored(device, "Intervention.json", "ITV9");
            Assert.Equal(new[] { "ITVTERMIN", "Fuite radiateur", "PARC4", "DEM1", "TECH1", "TYPE_MAINTENANCE#CUR", "PRIORITE_ITV#P1", "NATURE#CVC" },
                new[] { "StatutId", "Libelle", "ParcId", "DemandeurId", "ResponsableId", "TypeMaintenanceId", "PrioriteId", "NatureTechniqueId" }.Select(k => (string)itv9[k]));
        }

        /// <summary>
        /// The sheet's Formulaire tab shows the form; its kebab opens the sheet's menu there, whose
        /// Changer parc shows on the form; a request edited there reaches the server with that
        /// equipment. The time entries read PREVU LE when planned and REALISE LE when done.
        /// </summary>
        [Fact]
        public void FormulaireTabSavesAnEditAndTimeEntriesReadTheirState()
        {
            using var device = new SignedIn()
                .Add("LigneDepense.json", "[{ Id: 'PTG11', DateAchatVente: '2026-12-13T09:00:00', QuantiteAchatVente: 1.5, ImputationPersonneId: 'TECH1', ImputationInterventionId: 'ITV1', "
                    + "TypeMouvementId: 'TYPE_MOUVEMENT#T40', Realise: true, Actif: true }]");

            var screens = device.SignIn(OpenList.Concat(new[] { "tap 8", "until 3. tab: Formulaire", "tap Formulaire", "until editor: Plus d'eau chaude au bâtiment A",
                "tap kebab.png", "until tap: Changer parc", "tap Changer parc", "until tap: Tableau électrique TGBT", "tap 6", "until label: Tableau électrique TGBT",
                "tap Formulaire", "until label: Tableau électrique TGBT", "type Plus Radiateurs froids au bâtiment A", "until button: Enregistrer", "tap Enregistrer",
                "wait Modifications enregistrees", "tap Recap", "until tap: Pointages", "tap Pointages", "until DUREE · 1h30" }).Concat(Sync(3)).ToArray());

            Assert.Matches(@"== Formulaire \(FormInterventionView\) ==((?!\n== )[\s\S])*tap: Changer parc", screens);
            Assert.Matches(@"== Formulaire \(FormInterventionView\) ==((?!\n== )[\s\S])*label: Tableau électrique TGBT", screens);
            var pointages = SignedIn.After(screens, "(ListePointageView)");
            Assert.Contains("item: PREVU LE · 14/12/2026", pointages);
            Assert.Contains("item: REALISE LE · 13/12/2026", pointages);
            var itv1 = Stored(device, "Intervention.json", "ITV1");
            Assert.Equal(new[] { "Radiateurs froids au bâtiment A", "PARC4", "00020003" }, new[] { "DescriptifDemande", "ParcId", "CodeParc" }.Select(k => (string)itv1[k]));
        }

        /// <summary>
        /// A time entry offers DESCRIPTIF DEMANDE and COMPTE RENDU on an internal activity (ITV9),
        /// where the report typed shows on the Formulaire tab and reaches the server with the
        /// activity finished on its status badge, and not on an intervention's entry (ITV1's PTG1,
        /// opened last).
        /// </summary>
        [Fact]
        public void TimeEntryOffersTheDescriptionsOnlyOnAnInternalActivity()
        {
            using var device = new SignedIn()
                .Add("Intervention.json", "[{ Id: 'ITV9', Numero: 1009, Libelle: 'Formation sécurité', TypeInterventionId: 'TYPE_INTERVENTION#ACT', StatutId: 'ITVAFAIRE', AdresseId: 'CLI1', "
                    + "ParcId: 'PARC2', ResponsableId: 'TECH1', DateOuverture: '2026-12-10T09:00:00', DebutPrevu: '2026-12-14T07:00:00', FinPrevu: '2026-12-14T08:00:00', Actif: true }]")
                .Add("LigneDepense.json", "[{ Id: 'PTG9', DateAchatVente: '2026-12-13T08:00:00', QuantiteAchatVente: 1, ImputationPersonneId: 'TECH1', ImputationInterventionId: 'ITV9', "
                    + "TypeMouvementId: 'TYPE_MOUVEMENT#T40', Actif: true }]");

            var screens = device.SignIn(new[] { "tap Favoris", "until tap: (3) · Mes interventions en cours", "tap 5", "until 6. tap: NumITV9", "tap 6", "until tap: Pointages",
                "tap Pointages", "until DUREE", "tap 3", "until 20. editor", "type 20 Thermocouple remplacé, essai OK", "tap Enregistrer", "wait Modifications enregistrees",
                "back", "tap Formulaire", "until label: COMPTE RENDU", "tap Recap", "until 9. tap: A FAIRE", "tap 9", "wait Select statut intervention", "choose Terminée",
                "wait Ask terminer intervention", "choose Valider", "wait Ask redemarrez equipement", "choose Non", "until 9. tap: TERMINÉE",
                "back", "until 10. tap: NumITV1", "tap 10", "until tap: Pointages", "tap Pointages", "until DUREE", "tap 3", "until button: Enregistrer" }
                .Concat(Sync(4)).ToArray());

            Assert.Matches(@"== Formulaire \(FormInterventionView\) ==((?!\n== )[\s\S])*editor: Thermocouple remplacé, essai OK", screens);
            Assert.DoesNotContain("DESCRIPTIF DEMANDE", SignedIn.After(screens, "Pointage (FormPointageView)"));
            Assert.Equal("Thermocouple remplacé, essai OK", (string)Stored(device, "Intervention.json", "ITV9")["DescriptifCompteRendu"]);
        }

        /// <summary>
        /// The form's field rules apply: with the internal comment hidden and the label and the
        /// maintenance type required, the list's plus opens a form without the comment (its two
        /// lines gone, the save button is 44th) that refuses to save empty.
        /// </summary>
        [Fact]
        public void FieldRulesHideAndRequireTheirFields()
        {
            using var device = new SignedIn()
                .Add("options.json", "{ \"intervention.Libelle.required\": \"true\", \"intervention.TypeMaintenance.required\": \"true\", \"intervention.CommentaireInterne.visible\": \"false\" }");

            var screens = device.SignIn(OpenList.Concat(new[] { "tap plus", "until 44. button: Enregistrer", "tap Enregistrer", "wait Erreur validation message" }).ToArray());

            Assert.DoesNotContain("COMMENTAIRE INTERNE", SignedIn.After(screens, "Formulaire (FormInterventionView)"));
            Assert.Contains("~~ Error: Erreur validation message", screens);
        }

        /// <summary>
        /// A task's field rules are its own: with the report required on control tasks, ITV1's
        /// cleaning task (TI2) moves back to its control task (TI1), which refuses to move on
        /// without its report. The sheet's background loads share the factory's detail, so the
        /// task opens once they are done (else it may find no previous task).
        /// </summary>
        [Fact]
        public void ThePreviousTaskTakesItsOwnFieldRules()
        {
            using var device = new SignedIn().Add("options.json", "{ \"tacheintervention.DescriptifCompteRendu.required\": \"${TypeTache}=TYPE_TACHE#CONTROLE\" }");

            var screens = device.SignIn(OpenList.Concat(new[] { "tap 8", "until tab*: Recap", "tap Detail", "until tap: NETTOYAGE DU BRÛLEUR · TYPE · Nettoyage · A FAIRE",
                "sleep 10", "tap 15", "until button: Precedent", "tap Precedent", "until button: Suivant", "sleep 2", "tap Suivant", "wait Erreur validation message" }).ToArray());

            Assert.Contains("entry: Contrôle de combustion", SignedIn.After(screens, "Tache (FormTacheInterventionView)"));
            Assert.Contains("~~ Warning: Erreur validation message", screens);
        }

        /// <summary>
        /// A new intervention saved from the list's plus starts A faire and reaches the server at
        /// the sync; listed once the list is synchronised, it opens with no equipment (no error, its
        /// PARC row opens nothing) and gets one through Changer parc, up to the server.
        /// </summary>
        [Fact]
        public void NewInterventionFromTheListStartsAFaire()
        {
            using var device = new SignedIn();

            var screens = device.SignIn(OpenList.Concat(new[] { "tap plus", "until 46. button: Enregistrer", "tap Select responsable", "until tap: Paul Martin", "tap 7",
                "until tap: Paul Martin ·", "tap Enregistrer", "wait Modifications enregistrees", "back" }).Concat(Synchronise).Concat(new[] { "back", "tap 5",
                "until tap: NumITV1", "tap kebab.png", "until tap: Synchroniser", "tap Synchroniser", "sleep 10", "until 10. tap: NumINTERVENTION", "tap 10", "until label: PARC", "tap PARC",
                "tap kebab.png", "until tap: Changer parc", "tap Changer parc", "until tap: Lycée Ampère", "tap 3", "until tap: Chaudière gaz bâtiment A", "tap 4", "until label: Chaudière gaz bâtiment A" })
                .Concat(Sync(2)).ToArray());

            Assert.DoesNotContain("Erreur sur l'appel", screens);
            var added = JArray.Parse(File.ReadAllText(Path.Combine(device.ServerFolder, "Intervention.json"))).Single(i => !new[] { "ITV1", "ITV2", "ITV3" }.Contains((string)i["Id"]));
            Assert.Equal(new[] { "ITVAFAIRE", "PARC2" }, new[] { (string)added["StatutId"], (string)added["ParcId"] });
        }

        /// <summary>
        /// An intervention with no address (ITV9), on equipment whose site (PARC7) has none, opens
        /// its sheet (its menu loads in the background) and its menu; the settings' extra action
        /// there opens its link with an empty address.
        /// </summary>
        [Fact]
        public void AnInterventionWithoutAddressOpensItsSheetAndItsExtraAction()
        {
            using var device = new SignedIn()
                .Add("ElementParc.json", "[{ Id: 'PARC7', Libelle: 'Site', TypeElementParcId: 'TYPE_ELEMENT_PARC#ADRESSE', Actif: true }, "
                    + "{ Id: 'PARC8', Libelle: 'Pompe', TypeElementParcId: 'TYPE_ELEMENT_PARC#TECHMACHIN', PereId: 'PARC7', Actif: true }]")
                .Add("Intervention.json", "[{ Id: 'ITV9', Numero: 1009, Libelle: 'Pompe bruyante', StatutId: 'ITVAFAIRE', ParcId: 'PARC8', ResponsableId: 'TECH1', "
                    + "DebutPrevu: '2026-12-14T07:00:00', FinPrevu: '2026-12-14T08:00:00', Actif: true }]")
                .Add("config.json", "{ \"workflow.intervention.prog1\": \"Voir adresse|Adresse|http://example.invalid/%%ADRESSE%%\" }");

            var screens = device.SignIn(new[] { "tap Favoris", "until tap: (3) · Mes interventions en cours", "tap 5", "until 6. tap: NumITV9", "tap 6",
                "until 9. tap: A FAIRE", "sleep 5", "tap kebab.png", "until tap: Changer parc", "tap Voir adresse", "wait [Browser]" });

            Assert.Contains("tap: Changer parc", screens);
            Assert.Matches(@"\[Browser\] http://example\.invalid/\s", screens);
        }

        /// <summary>
        /// Ajouter prime on ITV1's plus: Prime de panier at 8,75 reaches the server; the form
        /// offers no NOTE, which the line does not keep.
        /// </summary>
        [Fact]
        public void ABonusReachesTheServerFromAFormWithoutNote()
        {
            using var device = new SignedIn().Add("ElementPaye.json", "[{ Id: 'EP1', Libelle: 'Prime de panier', TypeElementPayeId: 'TYPE_ELEMENT_PAYE#PRIME', Actif: true }]");

            var screens = device.SignIn(OpenList.Concat(new[] { "tap 8", "until image button: plus.png", "sleep 2", "tap plus.png", "until tap: Ajouter prime", "tap Ajouter prime",
                "wait (FormPrimeView)", "tap 2", "choose Prime de panier", "type 6 2,5", "type 8 12,40", "type 8", "tap Enregistrer", "wait Modifications enregistrees" }).Concat(Sync(2)).ToArray());

            Assert.DoesNotContain("NOTE", SignedIn.After(screens, "Primes frais (FormPrimeView)"));
            var prime = JArray.Parse(File.ReadAllText(Path.Combine(device.ServerFolder, "LigneDepense.json"))).Single(l => (string)l["ElementPayeId"] == "EP1");
            // The emptied MONTANT is stored as 0 (left out of the server's file), not as the 12,40 typed before.
            Assert.Equal(new[] { "Prime de panier", "2.5", null }, new[] { (string)prime["Libelle"], (string)prime["QuantiteAchatVente"], (string)prime["Montant"] });
        }
    }
}
