using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;
using static evrenix.Tests.Start.ParcTests;

namespace evrenix.Tests.Start
{
    /// <summary>
    /// From an equipment's sheet: its contact's form, a stock-out from its plus menu and its
    /// counter's history, through the app as it starts, signed in as TECH1 on records added to the
    /// seed.
    /// </summary>
    public class EquipmentFormsTests
    {
        /// <summary>
        /// Pompe de relevage (PARC7, under the seed's Lycée Ampère PARC5): a coded, active machine
        /// charged directly, so its plus menu offers Sortir article; Julien Roux (DEM2) is its
        /// responsible and its caretaker.
        /// </summary>
        static SignedIn WithPompe(SignedIn device) => device
            .Add("ElementParc.json", "[{ \"Id\": \"PARC7\", \"CodeParc\": \"00030002\", \"Libelle\": \"Pompe de relevage\", \"TypeElementParcId\": \"TYPE_ELEMENT_PARC#TECHMACHIN\", "
                + "\"AdresseId\": \"CLI2\", \"PereId\": \"PARC5\", \"Niveau\": 2, \"PersonneResponsableId\": \"DEM2\", \"ImputationDirecteAutorisee\": 1, \"Actif\": true }]")
            .Add("CodeLibelle.json", "[{ \"Id\": \"ROLE_USAGER#GARD\", \"Code\": \"GARD\", \"Libelle\": \"Gardien\", \"ClasseId\": \"ROLE_USAGER\", \"Actif\": true }]")
            .Add("RelUsager.json", "[{ \"Id\": \"RU1\", \"ElementParcId\": \"PARC7\", \"UsagerId\": \"DEM2\", \"RoleUsagerId\": \"ROLE_USAGER#GARD\", \"NumeroOrdre\": 1, \"Actif\": true }]");

        /// <summary>
        /// The contact's form refuses a save with no civility; with one chosen and its office and
        /// mobile phones typed, the contact is saved and reaches the server at the next sync.
        /// </summary>
        [Fact]
        public void TheContactFormSavesTheCivilityAndPhones()
        {
            using var device = WithPompe(new SignedIn());

            var screens = device.SignIn(OpenPompe.Concat(new[] { "until tap: Julien Roux", "tap 13", "wait (FormPersonneView)", "until button: Enregistrer",
                "tap Enregistrer", "wait Erreur validation message", "tap 2", "wait [Monsieur]", "choose Monsieur", "type 14 04 78 00 00 01", "type 16 06 12 34 56 78",
                "tap Enregistrer", "until label: CONTACTS", "back" }).Concat(Sync).ToArray());

            Assert.Contains("picker: Monsieur", SignedIn.After(screens, "Contact (FormPersonneView)"));
            var contact = Stored(device, "Personne.json", "DEM2");
            Assert.Equal("CIVILITE#M", (string)contact["CiviliteId"]);
            Assert.Equal("04 78 00 00 01", (string)contact["TelephoneBureau"]);
            Assert.Equal("06 12 34 56 78", (string)contact["TelephonePortable"]);
        }

        /// <summary>
        /// Creer contact on Lycée Ampère (PARC5) with a role and no NOM is refused and stays open;
        /// with the NOM typed, the person and its role link reach the server at the next sync.
        /// </summary>
        [Fact]
        public void ARefusedContactSavesNoRoleLinkUntilItsNameIsTyped()
        {
            using var device = new SignedIn().Add("options.json", "{ \"operation.personne.enregistrerPersonneSite\": \"true\" }")
                .Add("CodeLibelle.json", "[{ \"Id\": \"ROLE_USAGER_PARC#GEST\", \"Code\": \"GEST\", \"Libelle\": \"Gestionnaire technique\", \"ClasseId\": \"ROLE_USAGER_PARC\", \"Actif\": true }]");

            device.SignIn(new[] { "until tap: Parc", "tap Parc", "until tap: Lycée Ampère", "tap 5", "wait Recap (ContentPage)", "until image button: plus.png",
                "tap plus.png", "until tap: Creer contact", "tap Creer contact", "wait (FormPersonneView)", "until button: Enregistrer", "tap 2", "wait [Monsieur]",
                "choose Monsieur", "type 6 Karim", "tap 8", "until tap: Gestionnaire technique", "tap 4", "until tap: Gestionnaire technique ·", "tap Enregistrer",
                "wait Erreur validation message", "sleep 2", "type 4 Benali", "tap Enregistrer", "until label: CONTACTS", "back" }.Concat(Sync).ToArray());

            var contact = Stored(device, "Personne.json");
            Assert.Equal("Benali", (string)contact["Nom"]);
            Assert.Equal((string)contact["Id"], (string)Stored(device, "RelUsager.json")["UsagerId"]);
        }

        /// <summary>
        /// Julien Roux (DEM2), listed on Lycée Ampère (PARC5) as a contact of its address with no
        /// role: without the right to create a role link, his role picker is refused with the
        /// warning.
        /// </summary>
        [Fact]
        public void AContactWithNoRoleGetsNoRolePickerWithoutTheNewRoleRight()
        {
            using var device = new SignedIn().Add("options.json", "{ \"droit.relusager.nouveau\": \"false\" }");

            var screens = device.SignIn(new[] { "until tap: Parc", "tap Parc", "until tap: Lycée Ampère", "tap 5", "wait Recap (ContentPage)", "until 11. tap: Julien Roux",
                "tap 11", "wait (FormPersonneView)", "until 8. tap: Select role", "tap 8", "wait Avertissement droit nouveau role", "sleep 2" });

            Assert.Contains("~~ Error: Avertissement droit nouveau role", screens);
            Assert.DoesNotContain("(SelectionCodeLibelleView)", screens);
        }

        /// <summary>
        /// Sortir article from the equipment's plus menu: the stock-out of the chosen article is
        /// charged to the equipment, on the server after the next sync.
        /// </summary>
        [Fact]
        public void AStockOutFromTheEquipmentIsChargedToIt()
        {
            using var device = WithPompe(new SignedIn());

            var screens = device.SignIn(OpenPompe.Concat(new[] { "tap plus.png", "until tap: Sortir article", "tap Sortir article", "wait (SelectionArticleView)",
                "until switch: on", "tap 5", "until tap: Filtre F7 592x592 · ART1", "tap 9", "wait (FormSortieStockView)", "until label: ARTICLE EMPLACEMENT",
                "tap Enregistrer", "wait Success sortie article", "back" }).Concat(Sync).ToArray());

            var line = Stored(device, "LigneDepense.json");
            Assert.Equal("ART1", (string)line["ArticleId"]);
            Assert.Equal("PARC7", (string)line["ImputationParcId"]);
        }

        /// <summary>The equipment's counter history: each row reads "Valeur lue", its value and unit.</summary>
        [Fact]
        public void TheCounterHistoryRowsReadTheirValue()
        {
            string Jour(int joursAvant) => System.DateTime.Today.AddDays(-joursAvant).ToString("yyyy-MM-dd") + "T09:00:00";
            string Releve(string id, int joursAvant, int valeur) => "{ \"Id\": \"" + id + "\", \"Libelle\": \"Heures de marche\", \"CompteurMesureId\": \"CPT9\", \"ElementParcId\": \"PARC7\", "
                + "\"ReleveFait\": true, \"ValeurLue\": " + valeur + ", \"ValeurReelle\": " + valeur + ", \"DateHeure\": \"" + Jour(joursAvant) + "\", \"DateModif\": \"" + Jour(joursAvant) + "\", \"Actif\": true }";
            using var device = WithPompe(new SignedIn())
                .Add("CodeLibelle.json", "[{ \"Id\": \"UNITE_COMPTEUR#H\", \"Code\": \"H\", \"Libelle\": \"h\", \"ClasseId\": \"UNITE_COMPTEUR\", \"Actif\": true }]")
                .Add("CompteurMesure.json", "[{ \"Id\": \"CPT9\", \"Libelle\": \"Heures de marche\", \"CodeParc\": \"00030002\", \"ElementParcId\": \"PARC7\", \"TypeCompteurId\": \"TYPE_COMPTEUR#CPT\", "
                    + "\"UniteComptageMesureId\": \"UNITE_COMPTEUR#H\", \"SensValeurRelevee\": true, \"SuiviHistorique\": true, \"BorneMax\": 999999, \"LimiteCompteur\": 999999, "
                    + "\"ValeurLue\": 1310, \"ValeurReelle\": 1310, \"DateHeureReleve\": \"" + Jour(2) + "\", \"Actif\": true }]")
                .Add("HistoriqueCompteurMesure.json", "[" + Releve("REL8", 30, 1250) + ", " + Releve("REL9", 2, 1310) + "]");

            var screens = device.SignIn(OpenPompe.Concat(new[] { "until tap: Compteurs", "tap Compteurs", "wait (ListeCompteurMesureView)", "until tap: Heures de marche",
                "tap 3", "wait (FicheCompteurMesureView)", "until tap: Historique", "tap Historique", "wait (ListeHistoriqueCompteurMesureView)", "until item:" }).ToArray());

            var history = SignedIn.After(screens, "(ListeHistoriqueCompteurMesureView)");
            Assert.Contains("item: Valeur lue 1310 h · ", history);
            Assert.Contains("item: Valeur lue 1250 h · ", history);
        }
    }
}
