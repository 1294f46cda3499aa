using System;
using System.IO;
using System.Linq;
using Xunit;

namespace evrenix.Tests.Start
{
    /// <summary>
    /// The home page, the intervention list and sheet, the geolocation list and the agenda, through
    /// the app as it starts, signed in as TECH1 on records added to the seed.
    /// </summary>
    public class HomeTests
    {
        const string Agenda = "{ \"synchro.calendrier.borneInf\": \"-7\", \"synchro.calendrier.borneSup\": \"7\" }";

        // The menu's summary line of the seed (Mes interventions en cours), once the first sync has
        // filled the menu, then its rows once loaded.
        static readonly string[] OpenList = { "tap Favoris", "until tap: (2) · Mes interventions en cours", "tap 5", "until tap: NumITV1" };

        /// <summary>
        /// Each tile opens its list, and the home page comes back after each.
        /// </summary>
        [Fact]
        public void EachTileOpensItsList()
        {
            using var device = new SignedIn();
            device.Add("config.json", Agenda);

            var screens = device.SignIn("tap Agenda", "wait (AgendaView", "back", "until tap: Parc", "tap Parc", "wait (ArboParcView)", "back",
                "until tap: Fournitures", "tap Fournitures", "wait (ListeFournitureDashboardView)", "back", "until tap: Devis", "tap Devis",
                "wait (ListeDevisView)", "back", "until tap: Reception", "tap Reception", "wait (ListeLivraisonAchatView)");

            foreach (var page in new[] { "Agenda (AgendaViewDetail)", "(ArboParcView)", "(ListeFournitureDashboardView)", "(ListeDevisView)", "(ListeLivraisonAchatView)" })
                Assert.Contains("== " + page + " ==", screens);
        }

        /// <summary>
        /// A summary line whose filter is on DemandeIntervention (the seed's Demandes à traiter)
        /// opens the request list.
        /// </summary>
        [Fact]
        public void ASummaryOfRequestsOpensTheRequestList()
        {
            using var device = new SignedIn();

            var screens = device.SignIn("tap Favoris", "until tap: (2) · Demandes à traiter", "tap 10", "wait (ListeDemandeInterventionView)");

            Assert.Contains("label: Demandes à traiter", SignedIn.After(screens, "(ListeDemandeInterventionView)"));
        }

        /// <summary>
        /// With on-call periods under way the label names them; a tap on it opens the on-call list.
        /// </summary>
        [Fact]
        public void TheOnCallLabelNamesThePeriodsAndOpensTheOnCallList()
        {
            using var device = new SignedIn();
            device.Add("config.json", "{ \"synchro.astreinte.modeRecuperation\": \"SITE\" }")
                .Add("PeriodeAstreinte.json", "[" + Astreinte("PA1", "Astreinte Nord") + ", " + Astreinte("PA2", "Astreinte Sud") + "]");

            var screens = device.SignIn("until Astreinte Sud", "tap Message astreinte", "wait (ListeInterventionAstreinteView)");

            // The seed's own period (AST1, 14/12/2026 from 18:00) is named first while it runs.
            Assert.Matches("label: Message astreinte dashboard : (Astreinte semaine, )?Astreinte Nord, Astreinte Sud", screens);
            Assert.Contains("== (ListeInterventionAstreinteView) ==", screens);
        }

        /// <summary>
        /// The list shows its summary's title; a search that matches nothing leaves no row; the
        /// kebab's Trier opens the sorting; the map button opens the map of ITV1's position.
        /// </summary>
        [Fact]
        public void TheInterventionListSearchesSortsAndShowsItsMap()
        {
            using var device = new SignedIn();
            device.Add("GeoPositionnement.json", "[" + Position("GEO1", "Chaufferie") + "]");
            File.WriteAllText(Path.Combine(device.DeviceFolder, "androidhost.json"), "{ \"latitude\": 48.85, \"longitude\": 2.35 }");

            var screens = device.SignIn(OpenList.Concat(new[] { "type 2 zzz", "until list: (empty)", "tap kebab.png", "until tap: Trier", "tap Trier",
                "wait (SortingSelectionView)", "back", "until tap: localisation_adresse.png", "tap localisation_adresse.png", "wait (MapView)" }).ToArray());

            Assert.Contains("== Mes interventions en cours (ListeInterventionView) ==", screens);
            var searched = screens.Split("== ").First(s => s.Contains("] zzz") && s.Contains("list: (empty)"));
            Assert.DoesNotContain("NumITV", searched);
            Assert.Contains("== (SortingSelectionView) ==", screens);
            Assert.Contains("item: NumITV1 · Chaudière en panne", SignedIn.After(screens, "(MapView)"));
        }

        /// <summary>
        /// The list's plus button opens the form of a new intervention.
        /// </summary>
        [Fact]
        public void ThePlusOfTheListOpensTheFormOfANewIntervention()
        {
            using var device = new SignedIn();

            var screens = device.SignIn(OpenList.Concat(new[] { "tap plus", "wait (FormInterventionView)", "until button: Enregistrer" }).ToArray());

            Assert.Contains("button: Enregistrer", SignedIn.After(screens, "Formulaire (FormInterventionView)"));
        }

        /// <summary>
        /// On the sheet's Recap the search item does nothing; the Detail tab lists the
        /// intervention's tasks and its kebab's Filtrer opens the filter.
        /// </summary>
        [Fact]
        public void TheSheetsDetailTabListsItsTasksAndItsKebabFilters()
        {
            using var device = new SignedIn();
            device.Add("ElementParc.json", "[{ \"Id\": \"PARC5\", \"CodeParc\": \"00020004\", \"Libelle\": \"Pompe de relevage\", \"TypeElementParcId\": \"TYPE_ELEMENT_PARC#TECHMACHIN\", \"AdresseId\": \"CLI1\", \"PereId\": \"PARC1\", \"Actif\": true }]")
                .Add("Intervention.json", "[{ \"Id\": \"ITV5\", \"Numero\": 1005, \"Libelle\": \"Pompe bruyante\", \"StatutId\": \"ITVAFAIRE\", \"AdresseId\": \"CLI1\", \"ParcId\": \"PARC5\", \"CodeParc\": \"00020004\", \"ResponsableId\": \"TECH1\", \"Actif\": true }]")
                .Add("TacheIntervention.json", "[" + Tache("TACHE1", "Couper l'alimentation", 1) + ", " + Tache("TACHE2", "Remplacer le roulement", 2) + "]");

            var screens = device.SignIn("tap Favoris", "until tap: (2) · Mes interventions en cours", "tap 5", "until tap: NumITV5", "tap 6", "until tab*: Recap", "tap search.png", "tap Detail",
                "until REMPLACER LE ROULEMENT", "tap kebab.png", "until tap: Filtrer", "tap Filtrer", "wait (FiltreInterventionView)");

            var detail = SignedIn.After(screens, "Detail (DetailInterventionsView)");
            Assert.Contains("item: COUPER L'ALIMENTATION", detail);
            Assert.Contains("item: REMPLACER LE ROULEMENT", detail);
            Assert.Contains("== (FiltreInterventionView) ==", screens);
        }

        /// <summary>
        /// The sheet's Localisation opens the intervention's positions; a row asks for the route to
        /// its position (no maps app on the device); Carte opens the map.
        /// </summary>
        [Fact]
        public void TheGeolocationListShowsThePositionsAndOpensTheMap()
        {
            using var device = new SignedIn();
            device.Add("GeoPositionnement.json", "[" + Position("GEO1", "Entrée du bâtiment A") + ", " + Position("GEO2", "Chaufferie") + "]");
            File.WriteAllText(Path.Combine(device.DeviceFolder, "androidhost.json"), "{ \"latitude\": 48.85, \"longitude\": 2.35 }");

            var screens = device.SignIn(OpenList.Concat(new[] { "tap 8", "until tap: Localisation", "tap Localisation", "until tap: Chaufferie",
                "tap 2", "wait maps activity not found", "tap Carte", "wait (MapView)" }).ToArray());

            var liste = SignedIn.After(screens, "Positions gps (ListeGeolocalisationView)");
            Assert.Contains("tap: Entrée du bâtiment A 48,86 / 2,35", liste);
            Assert.Contains("tap: Chaufferie 48,86 / 2,35", liste);
            Assert.Contains("Erreur maps activity not found", screens);
            Assert.Contains("(MapView) ==", screens);
        }

        static string Demande(string id, string libelle)
        {
            return "{ \"Id\": \"" + id + "\", \"Libelle\": \"" + libelle + "\", \"StatutId\": \"DIENVOYEE\", \"DemandeurId\": \"TECH1\", \"AdresseId\": \"CLI1\", \"Actif\": true }";
        }

        static string Astreinte(string id, string libelle)
        {
            return "{ \"Id\": \"" + id + "\", \"Libelle\": \"" + libelle + "\", \"PersonneId\": \"TECH1\", \"Jour\": \"" + DateTime.Today.ToString("yyyy-MM-ddTHH:mm:ss") + "\", "
                + "\"Debut\": \"" + DateTime.Now.AddHours(-1).ToString("yyyy-MM-ddTHH:mm:ss") + "\", \"Quantite\": 8, \"HeureSignificative\": true, \"Actif\": true }";
        }

        static string Tache(string id, string libelle, int ordre)
        {
            return "{ \"Id\": \"" + id + "\", \"Libelle\": \"" + libelle + "\", \"NumeroOrdre\": " + ordre + ", \"InterventionId\": \"ITV5\", \"Actif\": true }";
        }

        static string Position(string id, string note)
        {
            return "{ \"Id\": \"" + id + "\", \"Note\": \"" + note + "\", \"Latitude\": 48.8566, \"Longitude\": 2.3522, \"MesureFaite\": true, \"Origine\": \"Intervention\", "
                + "\"InterventionId\": \"ITV1\", \"PersonneId\": \"TECH1\", \"DateCreation\": \"2026-12-14T08:10:00\", \"Actif\": true }";
        }
    }
}
