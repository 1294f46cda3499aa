/*
 * Before each test, the constructor appends two movement codes, a technician and five expense
 * lines dated around Jour to the shared offline store; xUnit builds a new instance for every test.
 * Each test then queries through a factory or a filter and compares the ids it gets back. Several
 * tests first append rows of their own, using ids prefixed per test so that rows left by other
 * tests do not match. One test reads the pending save states of the fixture's AppData instead of
 * the store.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using dao;
using data;
using Xunit;

namespace evrenix.Tests.Engine
{
    /// <summary>
    /// The value rules of the local store's filters, through the filters the program builds: a
    /// code-list reference is stored "CLASSE#CODE" and filtered by its code, a date value means
    /// from that date on.
    /// </summary>
    [Collection("Engine")]
    public class FiltreRulesTests
    {
        /// <summary>
        /// A fixed day, so the expense lines' dates and the date filter do not depend on when the
        /// tests run.
        /// </summary>
        static readonly DateTime Jour = new DateTime(2026, 3, 10);
        private readonly EngineFixture _engine;

        public FiltreRulesTests(EngineFixture engine)
        {
            _engine = engine;
            DataManager.Offline.Append("CodeLibelle", new List<ModelBase>
            {
                new ModelCodeLibelle { Id = "TYPE_MOUVEMENT#T40", UniqueId = "TYPE_MOUVEMENT#T40", Code = "T40", ClasseId = "TYPE_MOUVEMENT", Libelle = "Pointage", Actif = true },
                new ModelCodeLibelle { Id = "TYPE_MOUVEMENT#T41", UniqueId = "TYPE_MOUVEMENT#T41", Code = "T41", ClasseId = "TYPE_MOUVEMENT", Libelle = "Prime", Actif = true },
            });
            DataManager.Offline.Append("Personne", new List<ModelBase> { new ModelPersonne { Id = "TECHR", UniqueId = "TECHR", Libelle = "Technicien" } });
            // R1 to R3 belong to ITVR under T40, on the day before Jour, on Jour and on the day
            // after. R4 is on Jour but under T41. R5 is on Jour but belongs to ITVX. Each test
            // picks a different subset of these.
            DataManager.Offline.Append("LigneDepense", new List<ModelBase>
            {
                Ligne("R1", "ITVR", "TYPE_MOUVEMENT#T40", Jour.AddDays(-1).AddHours(14)),
                Ligne("R2", "ITVR", "TYPE_MOUVEMENT#T40", Jour.AddHours(9)),
                Ligne("R3", "ITVR", "TYPE_MOUVEMENT#T40", Jour.AddDays(1).AddHours(10)),
                Ligne("R4", "ITVR", "TYPE_MOUVEMENT#T41", Jour.AddHours(11)),
                Ligne("R5", "ITVX", "TYPE_MOUVEMENT#T40", Jour.AddHours(15)),
            });
        }

        static ModelLigneDepense Ligne(string id, string intervention, string typeMouvement, DateTime date)
        {
            return new ModelLigneDepense { Id = id, UniqueId = id, ImputationInterventionId = intervention, ImputationPersonneId = "TECHR", TypeMouvementId = typeMouvement, DateAchatVente = date, Actif = true };
        }

        [Fact]
        public void The_code_list_of_a_class_is_read_through_its_ClasseId_column()
        {
            // Exactly the two appended codes are expected, T40 first and T41 second.
            var codes = engine.Sync.GetCodesLibelle(SCodeClasse.CL_TYPE_MOUVEMENT).Select(c => c.Id).ToArray();

            Assert.Equal(new[] { "TYPE_MOUVEMENT#T40", "TYPE_MOUVEMENT#T41" }, codes);
        }

        [Fact]
        public void The_time_entries_of_an_intervention_are_found_by_their_movement_code()
        {
            // FiltrePointages is read after the current intervention id is set. R4 (under T41) and
            // R5 (on ITVX) must be left out.
            InterventionFactory.Factory.PersistentId = "ITVR";

            var ids = DataManager.Offline.GetObjects<LigneDepense>(InterventionFactory.Factory.FiltrePointages).Select(l => l.Id).OrderBy(x => x);

            Assert.Equal(new[] { "R1", "R2", "R3" }, ids);
        }

        [Fact]
        public void A_day_gives_the_time_entries_from_that_day_on()
        {
            // R2, R3 and R5, dated on or after Jour, are kept. R1, from the day before, is left
            // out, and so is R4, which is on Jour but under T41.
            var ids = DashBoardFactory.Factory.RecupererPointages(Jour, DomainObjectFactory.GetObject<Personne>("TECHR")).Select(l => l.Id).OrderBy(x => x);

            Assert.Equal(new[] { "R2", "R3", "R5" }, ids);
        }

        [Fact]
        public void The_free_readings_of_a_property_are_those_of_the_current_equipment()
        {
            DataManager.Offline.Append("ProprieteDesc", new List<ModelBase> { new ModelProprieteDesc { Id = "PD1", UniqueId = "PD1", Libelle = "Pression" } });
            DataManager.Offline.Append("ElementParc", new List<ModelBase> { new ModelElementParc { Id = "PARC-R", UniqueId = "PARC-R", Libelle = "Chaudière" } });
            // HL2 carries the same property but equipment PARC-S, so only HL1 belongs to the
            // current equipment.
            DataManager.Offline.Append("HistoriqueCompteurMesure", new List<ModelBase>
            {
                new ModelHistoriqueCompteurMesure { Id = "HL1", UniqueId = "HL1", ProprieteDescId = "PD1", ElementParcId = "PARC-R", DateHeure = Jour },
                new ModelHistoriqueCompteurMesure { Id = "HL2", UniqueId = "HL2", ProprieteDescId = "PD1", ElementParcId = "PARC-S", DateHeure = Jour },
            });
            ParcFactory.Factory.Persistent = DomainObjectFactory.GetObject<ElementParc>("PARC-R");
            ReleveCompteurFactory.Factory.Persistent = DomainObjectFactory.GetObject<ProprieteDesc>("PD1");

            // LoadReleve runs after both Persistent values are set, and it reads them.
            ReleveCompteurFactory.Factory.LoadReleve();

            Assert.Equal(new[] { "HL1" }, ReleveCompteurFactory.Factory.ReleveData.Select(r => r.Id));
        }

        [Fact]
        public void A_quote_decided_long_ago_is_no_longer_current()
        {
            // The dates are counted back from today: DVR-OLD was accepted 60 days ago, DVR-NEW 2
            // days ago, and DVR-OPEN has no acceptance date.
            DataManager.Offline.Append("Devis", new List<ModelBase>
            {
                new ModelDevis { Id = "DVR-OLD", UniqueId = "DVR-OLD", DEVACCEPTE_Quand = DateTime.Today.AddDays(-60), Actif = true },
                new ModelDevis { Id = "DVR-NEW", UniqueId = "DVR-NEW", DEVACCEPTE_Quand = DateTime.Today.AddDays(-2), Actif = true },
                new ModelDevis { Id = "DVR-OPEN", UniqueId = "DVR-OPEN", Actif = true },
            });

            // Only the "DVR-" ids are compared, so quotes that other tests stored do not change
            // the result.
            var ids = DataManager.Offline.GetObjects<Devis>(new Filtre("Devis", "DevisCourant")).Select(d => d.Id).Where(id => id.StartsWith("DVR-")).OrderBy(x => x);

            Assert.Equal(new[] { "DVR-NEW", "DVR-OPEN" }, ids);
        }

        [Fact]
        public void An_article_of_the_used_gas_family_is_a_gas_article()
        {
            // The fixture's Config table answers the settings that name the gas families; here the
            // families are matched by their Appellation.
            _engine.Config["option.gaz.famille.gazNeuf"] = "Gaz neuf";
            _engine.Config["option.gaz.famille.gazUsage"] = "Gaz usage";
            _engine.Config["option.gaz.famille.parcFroid"] = "Parc froid";
            DataManager.Offline.Append("ElementPerspective", new List<ModelBase>
            {
                new ModelElementPerspective { Id = "FAM-NEUF", UniqueId = "FAM-NEUF", Appellation = "Gaz neuf" },
                new ModelElementPerspective { Id = "FAM-USAGE", UniqueId = "FAM-USAGE", Appellation = "Gaz usage" },
            });
            // ART-GAZU belongs to the used-gas family, not the new-gas one.
            DataManager.Offline.Append("Article", new List<ModelBase> { new ModelArticle { Id = "ART-GAZU", UniqueId = "ART-GAZU", FamilleArticleId = "FAM-USAGE" } });

            Assert.True(StockFactory.Factory.IsFamilleGaz(DomainObjectFactory.GetObject<Article>("ART-GAZU")));
        }

        [Fact]
        public void A_duration_not_set_yet_is_shown_as_nothing()
        {
            // TimeSpan.MinValue marks an unset duration and must give an empty string.
            Assert.Equal(string.Empty, tools.EvrenixUtils.DurationToString(TimeSpan.MinValue));
        }

        [Fact]
        public void A_sub_range_gives_its_order_the_tasks_of_that_range_only()
        {
            // OMR1 is a sub-range of OMR. TOR2's operation, OMR10, begins with "OMR1", so the test
            // can tell an exact id match from a prefix match.
            DataManager.Offline.Append("OperationMaintenance", new List<ModelBase>
            {
                new ModelOperationMaintenance { Id = "OMR", UniqueId = "OMR", Libelle = "Gamme" },
                new ModelOperationMaintenance { Id = "OMR1", UniqueId = "OMR1", MereId = "OMR", Libelle = "Sous-gamme" },
            });
            DataManager.Offline.Append("TacheOperation", new List<ModelBase>
            {
                new ModelTacheOperation { Id = "TOR1", UniqueId = "TOR1", OperationId = "OMR1", Libelle = "Purger" },
                new ModelTacheOperation { Id = "TOR2", UniqueId = "TOR2", OperationId = "OMR10", Libelle = "Autre gamme" },
            });

            OperationMaintenanceFactory.Factory.CreerIntervention(DomainObjectFactory.GetObject<OperationMaintenance>("OMR")).Wait();

            // The created tasks are read back from the pending save states as TacheIntervention
            // modifications, by their Libelle.
            var taches = _engine.States.Values.OfType<ModificationState>().Where(s => s.ShapeType == "TacheIntervention").Select(s => s.ModifiedProperties.GetValueOrDefault("Libelle"));
            Assert.Contains("Purger", taches);
            Assert.DoesNotContain("Autre gamme", taches);
        }
    }
}
