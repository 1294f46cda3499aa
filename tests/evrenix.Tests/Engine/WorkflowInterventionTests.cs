/*
 * Drives the intervention workflow and InterventionFactory over the offline store. The constructor
 * appends the statuses, technician TECH1, intervention ITV1 and its time entry PTG1, whose
 * sub-line SLD1 starts at SP10. The workflow tests call DefinirActivite on the time entry before
 * each step, then check the sub-line's status and the pending ModificationStates in the fixture's
 * AppData. The other tests build interventions through Itv and check how statuses spread to
 * children, the tag control, detail loading, task search and geopositions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using dao;
using data;
using Xunit;

namespace evrenix.Tests.Engine
{
    [Collection("Engine")]
    public class WorkflowInterventionTests
    {
        private readonly EngineFixture _engine;

        public WorkflowInterventionTests(EngineFixture engine)
        {
            _engine = engine;
            // Each status uses its code as its Id, UniqueId and label, so a status id and its code
            // are the same string.
            DataManager.Offline.Append("Statut", new[] { "SP10", "SP40", "SP60", "SP70", "ITVENCOURS", "ITVTERMIN" }
                .Select(code => (ModelBase)new ModelStatut { Id = code, UniqueId = code, Code = code, Libelle = code }).ToList());
            DataManager.Offline.Append("Personne", new List<ModelBase> { new ModelPersonne { Id = "TECH1", UniqueId = "TECH1", Libelle = "Technicien" } });
            DataManager.Offline.Append("Intervention", new List<ModelBase> { new ModelIntervention { Id = "ITV1", UniqueId = "ITV1", Libelle = "Fuite chaufferie" } });
            var sousLigne = new ModelSousLigneDepense { Id = "SLD1", UniqueId = "SLD1", ImputationInterventionId = "ITV1", StatutId = "SP10" };
            DataManager.Offline.Append("SousLigneDepense", new List<ModelBase> { sousLigne });
            // The time entry points to the same sub-line model, so the workflow reaches SLD1
            // through PTG1.
            DataManager.Offline.Append("LigneDepense", new List<ModelBase> { new ModelLigneDepense { Id = "PTG1", UniqueId = "PTG1", ImputationInterventionId = "ITV1", SousLigneDepenseDB = sousLigne, ImputationPersonneId = "TECH1", DateAchatVente = DateTime.Today } });
        }

        /// <summary>
        /// Reads SLD1 again on every call, so it sees the last status written; it gives null when
        /// the sub-line has no status.
        /// </summary>
        private static string StatutPointage() => DomainObjectFactory.GetObject<SousLigneDepense>("SLD1").Statut?.Code;

        [Fact]
        public void Starting_then_finishing_an_intervention_moves_its_time_entry_through_the_statuses()
        {
            var factory = WorkflowInterventionFactory.Factory;
            // DefinirActivite is called again before each transition, each time with PTG1 freshly
            // read after the previous step.
            WorkflowIntervention.Instance.DefinirActivite(DomainObjectFactory.GetObject<LigneDepense>("PTG1"));

            // Going on site moves the time entry to SP60 and sets the intervention to the
            // in-progress code.
            Assert.True(factory.SP60SurSite());
            Assert.Equal("SP60", StatutPointage());
            Assert.Equal(Referentiel.Statuts.Intervention.CodeEnCours, DomainObjectFactory.GetObject<Intervention>("ITV1").StatutId);

            WorkflowIntervention.Instance.DefinirActivite(DomainObjectFactory.GetObject<LigneDepense>("PTG1"));
            // Finishing moves the time entry to SP70 and leaves a pending modification state for
            // SLD1.
            Assert.True(factory.SP70Termine(WorkflowInterventionFactory.EWorkflowAction.Fin));
            Assert.Equal("SP70", StatutPointage());
            Assert.Contains(_engine.States.Values.OfType<ModificationState>(), s => s.Identifiant == "SLD1");
        }
    
        [Fact]
        public void Pausing_an_intervention_closes_the_time_entry_and_makes_the_job_technical()
        {
            var factory = WorkflowInterventionFactory.Factory;
            WorkflowIntervention.Instance.DefinirActivite(DomainObjectFactory.GetObject<LigneDepense>("PTG1"));
            factory.SP60SurSite();

            WorkflowIntervention.Instance.DefinirActivite(DomainObjectFactory.GetObject<LigneDepense>("PTG1"));
            // Pausing also moves the time entry to SP70. It differs from finishing by the
            // intervention type set on ITV1.
            Assert.True(factory.SP70Termine(WorkflowInterventionFactory.EWorkflowAction.Pause));

            Assert.Equal("SP70", StatutPointage());
            // Earlier steps and tests can leave several states for ITV1, so the test takes the
            // last one that matches.
            var itv = _engine.States.Values.OfType<ModificationState>().Last(s => s.Identifiant == "ITV1");
            Assert.Equal(Referentiel.CodeLibelles.TypeIntervention.ObjTechnique.Id, itv.ModifiedProperties["TypeInterventionId"]);
        }

        static Intervention Itv(string id, string statut = "ITVAFAIRE", string mere = null, string parc = null)
        {
            // Appends the row and reads it back as a domain object; ParcId and CodeParc both get
            // the park code.
            DataManager.Offline.Append("Intervention", new List<ModelBase> { new ModelIntervention { Id = id, UniqueId = id, StatutId = statut, MereId = mere, ParcId = parc, CodeParc = parc } });
            return DomainObjectFactory.GetObject<Intervention>(id);
        }

        [Fact]
        public void Closing_a_parent_keeps_the_status_of_its_abandoned_and_archived_sub_interventions()
        {
            var mere = Itv("ITVM", "ITVENCOURS");
            Itv("ITVMA", "ITVABANDON", "ITVM");
            Itv("ITVMH", "ITVHISTO", "ITVM");

            // The parent is in progress, while its children are abandoned and archived; both
            // children must keep their status after the parent's status is applied.
            InterventionFactory.Factory.ApplyStatut(mere, false).Wait();

            Assert.Equal(new[] { "ITVABANDON", "ITVHISTO" }, new[] { "ITVMA", "ITVMH" }.Select(id => DataManager.Offline.GetObject<Intervention>("Intervention", id).StatutId));
        }

        [Fact]
        public void A_matching_tag_finishes_an_intervention_with_no_load()
        {
            // An online manager is set only if none exists yet, because every test in the
            // collection shares the data managers.
            if (DataManager.Online == null) DataManager.SetOnlineDataManager(new Service.ServiceDataManager());
            var itv = Itv("ITVTAG", "ITVENCOURS", parc: "P-TAG");

            // The tag equals the intervention's park code. With no tasks or readings attached, the
            // intervention must end as ITVTERMIN.
            Assert.True(InterventionFactory.Factory.ControlTag(itv, "P-TAG"));

            Assert.Equal("ITVTERMIN", DataManager.Offline.GetObject<Intervention>("Intervention", "ITVTAG").StatutId);
        }

        [Fact]
        public void The_readings_of_the_round_are_loaded_when_the_detail_is_empty()
        {
            DataManager.Offline.Append("ElementParc", new List<ModelBase> { new ModelElementParc { Id = "P-REL", UniqueId = "P-REL", CodeParc = "P-REL" } });
            DataManager.Offline.Append("HistoriqueCompteurMesure", new[] { "RELA", "RELB" }
                .Select(id => (ModelBase)new ModelHistoriqueCompteurMesure { Id = id, UniqueId = id, InterventionId = "ITVREL", ElementParcId = "P-REL" }).ToList());
            // The detail is loaded for the empty ITVVIDE, then Persistent switches to ITVREL
            // without loading. GetRelevesTournee must still return ITVREL's two readings.
            InterventionFactory.Factory.Persistent = Itv("ITVVIDE");
            InterventionFactory.Factory.LoadDetail().Wait();
            InterventionFactory.Factory.Persistent = Itv("ITVREL", parc: "P-REL");

            Assert.Equal(new[] { "RELA", "RELB" }, InterventionFactory.Factory.GetRelevesTournee().Select(r => r.Id).OrderBy(id => id));
        }

        [Fact]
        public void The_detail_holds_the_task_of_an_intervention_whose_park_has_no_address()
        {
            DataManager.Offline.Append("ElementParc", new List<ModelBase> { new ModelElementParc { Id = "P-SANS", UniqueId = "P-SANS", CodeParc = "P-SANS" } });
            DataManager.Offline.Append("TacheIntervention", new List<ModelBase> { new ModelTacheIntervention { Id = "TISANS", UniqueId = "TISANS", InterventionId = "ITVSANS" } });
            DataManager.Offline.Append("HistoriqueCompteurMesure", new List<ModelBase> { new ModelHistoriqueCompteurMesure { Id = "RELSANS", UniqueId = "RELSANS", InterventionId = "ITVSANS", ElementParcId = "P-SANS" } });
            // P-SANS has only an id and a code, no address. The detail must still list the task
            // first and then the reading.
            InterventionFactory.Factory.Persistent = Itv("ITVSANS", parc: "P-SANS");

            InterventionFactory.Factory.LoadDetail().Wait();

            Assert.Equal(new[] { "TISANS", "RELSANS" }, InterventionFactory.Factory.DetailData.Select(d => d.Id));
        }

        [Fact]
        public void Searching_tasks_passes_a_task_without_note()
        {
            DataManager.Offline.Append("TacheIntervention", new List<ModelBase> { new ModelTacheIntervention { Id = "TIQ", UniqueId = "TIQ", Libelle = "Purge", InterventionId = "ITVQ" } });
            InterventionFactory.Factory.Persistent = Itv("ITVQ");

            // The search "purge" matches the label "Purge" despite the capital letter, and it
            // matches a task that has no note. "vanne" matches nothing.
            Assert.True(InterventionFactory.Factory.LoadTaches("purge"));
            Assert.False(InterventionFactory.Factory.LoadTaches("vanne"));
        }

        [Fact]
        public void The_positions_of_another_intervention_do_not_reach_the_current_one()
        {
            DataManager.Offline.Append("GeoPositionnement", new[] { "ITVGA", "ITVGB" }
                .Select(id => (ModelBase)new ModelGeoPositionnement { Id = "GEO" + id, UniqueId = "GEO" + id, InterventionId = id, Origine = "Intervention" }).ToList());
            InterventionFactory.Factory.Persistent = Itv("ITVGA");
            // Positions are first fetched for ITVGB; loading afterwards must give only the current
            // ITVGA's position.
            InterventionFactory.Factory.GetGeopositionnements(Itv("ITVGB"));

            InterventionFactory.Factory.LoadGeopositionnements();

            Assert.Equal("GEOITVGA", Assert.Single(InterventionFactory.Factory.GeoPositionnementsData).Id);
        }
    }
}
