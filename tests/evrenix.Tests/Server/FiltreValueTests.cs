/*
 * Checks that the replacement server's FiltreEvaluator and the engine's local store answer the
 * same filters over the same rows. Four time entries are put into the local store and also written
 * to a LigneDepense.json that a DataStore reads. Each filter is sent to the server in its wire
 * form. The two answers are compared for the intervention's pointages filter and for one day's
 * pointages.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BinarySyncServer;
using dao;
using data;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace evrenix.Tests.Server
{
    /// <summary>
    /// The replacement server reads a filter's values as the engine does: a code for a code-list
    /// reference stored "CLASSE#CODE", a date as "from that date on".
    /// </summary>
    [Collection("Engine")]
    public class FiltreValueTests
    {
        static readonly DateTime Jour = new DateTime(2026, 4, 20);

        [Fact]
        public void The_server_answers_a_code_and_a_date_value_as_the_local_store_does()
        {
            // V1, V2 and V3 are T40 entries on the day before, the day itself and the day after.
            // V4 falls on the day but has type T41.
            var lignes = new List<ModelBase>
            {
                Ligne("V1", "TYPE_MOUVEMENT#T40", Jour.AddDays(-1).AddHours(14)),
                Ligne("V2", "TYPE_MOUVEMENT#T40", Jour.AddHours(9)),
                Ligne("V3", "TYPE_MOUVEMENT#T40", Jour.AddDays(1).AddHours(10)),
                Ligne("V4", "TYPE_MOUVEMENT#T41", Jour.AddHours(11)),
            };
            DataManager.Offline.Append("LigneDepense", lignes);
            DataManager.Offline.Append("Personne", new List<ModelBase> { new ModelPersonne { Id = "TECHV", UniqueId = "TECHV", Libelle = "Technicien" } });
            string dossier = Path.Combine(Path.GetTempPath(), "filtre-values-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dossier);
            File.WriteAllText(Path.Combine(dossier, "LigneDepense.json"), JsonConvert.SerializeObject(lignes, DataStore.DiskSettings));
            var serveur = new FiltreEvaluator(new DataStore(dossier), "TECHV");
            // Before the server evaluates the filter, it goes through ToDataServiceFiltre, JSON
            // and Requete.Parse, as it would arrive over the wire. The ids are sorted for
            // comparison.
            Func<Filtre, IEnumerable<string>> serveurIds = f => serveur.Evaluate(Requete.Parse(JObject.Parse(JsonConvert.SerializeObject(f.ToDataServiceFiltre())))).Select(m => m.Id).OrderBy(x => x);

            InterventionFactory.Factory.PersistentId = "ITVV";
            // FiltrePointages is read after PersistentId is set to ITVV, the intervention every
            // row is imputed to.
            var pointages = InterventionFactory.Factory.FiltrePointages;
            // The day's filter as DashBoardFactory.RecupererPointages builds it.
            var jour = new Filtre("LigneDepense", "planning");
            jour.AddFiltreAttribute("ImputationPersonne", null, "TECHV!");
            jour.AddFiltreAttribute("DateAchatVente", Jour);
            jour.AddFiltreAttribute("TypeMouvement", null, Referentiel.CodeLibelles.TypeMouvement.CodeT40PointageHeures);

            // V4 drops out because its code-list reference is T41. All three T40 entries match,
            // whatever their date.
            Assert.Equal(new[] { "V1", "V2", "V3" }, serveurIds(pointages));
            Assert.Equal(serveurIds(pointages), DataManager.Offline.GetObjects<LigneDepense>(pointages).Select(l => l.Id).OrderBy(x => x));
            // The filter reads the date as "from the day on": V1, dated the day before, drops out,
            // while V2 (that day) and V3 (the next day) stay.
            Assert.Equal(new[] { "V2", "V3" }, serveurIds(jour));
            Assert.Equal(serveurIds(jour), DashBoardFactory.Factory.RecupererPointages(Jour, DomainObjectFactory.GetObject<Personne>("TECHV")).Select(l => l.Id).OrderBy(x => x));
            Directory.Delete(dossier, true);
        }

        static ModelLigneDepense Ligne(string id, string typeMouvement, DateTime date)
        {
            return new ModelLigneDepense { Id = id, UniqueId = id, ImputationInterventionId = "ITVV", ImputationPersonneId = "TECHV", TypeMouvementId = typeMouvement, DateAchatVente = date, Actif = true };
        }
    }
}
