using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace evrenix.Tests.Start
{
    /// <summary>
    /// The agenda page from the home page's Agenda tile, through the app as it starts, signed in as
    /// TECH1 on time entries added to the seed for today.
    /// </summary>
    public class AgendaTests
    {
        /// <summary>
        /// Two time entries of TECH1 today, on the seed's ITV1 and ITV2, before the seed's own (so
        /// the first row's tap is 17, after the menu and the week's days).
        /// </summary>
        static SignedIn WithEntries(SignedIn device)
        {
            string today = DateTime.Today.ToString("yyyy-MM-dd");
            return device.Add("LigneDepense.json", "[{ \"Id\": \"PTG11\", \"Libelle\": \"Remplacement brûleur\", \"DateAchatVente\": \"" + today + "T06:00:00\", \"QuantiteAchatVente\": 1.5, "
                    + "\"ImputationPersonneId\": \"TECH1\", \"ImputationInterventionId\": \"ITV1\", \"ImputationEtablissementId\": \"SITE1\", \"TypeMouvementId\": \"TYPE_MOUVEMENT#T40\", \"TauxHoraireId\": \"TH1\", \"Actif\": true },"
                + "{ \"Id\": \"PTG12\", \"Libelle\": \"Contrôle des filtres\", \"DateAchatVente\": \"" + today + "T07:00:00\", \"QuantiteAchatVente\": 0.5, "
                    + "\"ImputationPersonneId\": \"TECH1\", \"ImputationInterventionId\": \"ITV2\", \"ImputationEtablissementId\": \"SITE1\", \"TypeMouvementId\": \"TYPE_MOUVEMENT#T40\", \"TauxHoraireId\": \"TH1\", \"Actif\": true }]");
        }

        static readonly string[] OpenAgenda = { "until tap: Agenda", "tap Agenda", "wait (AgendaViewDetail)" };

        /// <summary>
        /// The rows show each entry (its intervention) and its duration; a tap opens the entry's
        /// form, whose change (1h10 and done, the switch 14) is saved and shown by its row on the
        /// way back, and a long press deletes the other once confirmed; both reach the server at
        /// the journal's sync, opened from the agenda's menu.
        /// </summary>
        [Fact]
        public void TheAgendasRowsShowTheEntriesATapOpensOneAndALongPressDeletesOne()
        {
            using var device = WithEntries(new SignedIn());

            var screens = device.SignIn(OpenAgenda.Concat(new[] { "until Entretien annuel CTA · 0h30", "tap 17", "wait (FormPointageView)",
                "until picker: Taux normal", "tap 8", "type 1:10", "choose Valider", "tap 14", "tap Enregistrer", "wait Modifications enregistrees",
                "until item: Chaudière en panne · 1h10 · Realise", "until Entretien annuel CTA · 0h30",
                "hold Entretien annuel CTA · 0h30", "wait Supprimer pointage", "choose Ok", "wait Pointage supprime",
                "tap Favoris", "until button: Information", "tap Information", "wait (JournalView)", "tap Synchroniser", "until 5. button: Synchroniser" }).ToArray());

            Assert.Contains("item: Chaudière en panne · 1h30", screens);
            Assert.DoesNotContain("Fp déroulement", screens, StringComparison.OrdinalIgnoreCase);
            Assert.Contains("== Pointage (FormPointageView) ==", screens);
            Assert.Contains("item: Chaudière en panne · 1h10 · Realise", screens.Substring(0, screens.IndexOf("Supprimer pointage")));
            var stored = JArray.Parse(File.ReadAllText(Path.Combine(device.ServerFolder, "LigneDepense.json")));
            Assert.True((bool?)stored.Single(o => (string)o["Id"] == "PTG11")["Realise"]);
            Assert.Equal(70, Math.Round((double)stored.Single(o => (string)o["Id"] == "PTG11")["QuantiteAchatVente"] * 60));
            Assert.DoesNotContain(stored, o => (string)o["Id"] == "PTG12");
        }

        /// <summary>
        /// The agenda's menu is the home page's: the user and the summary; Information opens the
        /// journal and the log-out goes back to the sessions.
        /// </summary>
        [Fact]
        public void TheAgendasMenuShowsTheUserAndItsButtonsWork()
        {
            using var device = new SignedIn();

            var screens = device.SignIn(OpenAgenda.Concat(new[] { "tap Favoris", "until button: Information", "tap Information", "wait (JournalView)",
                "back", "wait (AgendaViewDetail)", "tap Favoris", "until button: Se deconnecter", "tap Se deconnecter", "until (SessionsUtilisateursView)" }).ToArray());

            var menu = SignedIn.After(screens, "Favoris (DashboardViewMaster)");
            Assert.Contains("label: Paul Martin", menu);
            Assert.Contains("Mes interventions en cours", menu);
            Assert.Contains("== Journal synchro (JournalView) ==", screens);
            Assert.Contains("(SessionsUtilisateursView)", menu);
        }
    }
}
