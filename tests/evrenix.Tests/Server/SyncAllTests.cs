/*
 * Runs full syncs through Sync.Engine against the server fixture. Each test signs in as TECH1 with
 * Authenticate, then calls SyncAll, ResetSynchro or SyncDevis. It checks three things: the offline
 * store, the app data's save states and filters, and the server's JSON files read back through
 * ReadData. The Engine collection keeps these tests from running in parallel with other tests that
 * use the same static engine state.
 */
using System;
using System.Linq;
using dao;
using data;
using engine;
using Xunit;

namespace evrenix.Tests.Server
{
	/// <summary>A full sync as the app runs it (Sync.Engine), against the replacement server.</summary>
	[Collection("Engine")]
	public class SyncAllTests : IClassFixture<ServerFixture>
	{
		readonly ServerFixture _server;

		public SyncAllTests(ServerFixture server)
		{
			_server = server;
		}

		[Fact]
		public void SyncAll_FillsTheLocalStoreThenSendsAnOfflineChange()
		{
			Assert.True(Sync.Engine.Authenticate(_server.Url, null, null, "TECH1", "tech1", false));

			Sync.Engine.SyncAll(true);

			var itv = DataManager.Offline.GetObject<Intervention>("Intervention", "ITV1");
			Assert.Equal("Chaudière en panne", itv.Libelle);
			Assert.NotNull(DataManager.Offline.GetObject<ElementParc>("ElementParc", "PARC2"));
			// ITV3 exists on the server but is expected to be absent locally, so the full sync
			// stores only some of the server's interventions.
			Assert.Null(DataManager.Offline.GetObject<Intervention>("Intervention", "ITV3"));

			itv.DescriptifCompteRendu = "Brûleur remplacé";
			// Save only queues the change. The following SyncAll sends it, and the empty
			// save-state list afterwards shows the queued state was consumed.
			itv.Save();
			Sync.Engine.SyncAll();

			Assert.Contains("Brûleur remplacé", _server.ReadData("Intervention.json"));
			Assert.Empty(DataManager.AppData.GetSaveStates());
		}

		[Fact]
		public void SyncAll_AnObjectCreatedOfflineTakesTheServersId()
		{
			Assert.True(Sync.Engine.Authenticate(_server.Url, null, null, "TECH1", "tech1", false));
			var pointage = DomainObjectFactory.NewObject<LigneDepense>();
			pointage.DateAchatVente = new DateTime(2026, 12, 14, 8, 0, 0);
			pointage.QuantiteAchatVente = 1.5m;
			pointage.Save();
			string localId = pointage.GetUniqueId();

			Sync.Engine.SyncAll();

			Assert.Matches("^LIGNEDEPENSE[0-9]+$", pointage.Id);
			Assert.Null(DataManager.Offline.GetObject<LigneDepense>("LigneDepense", localId));
			var stored = DataManager.Offline.GetObject<LigneDepense>("LigneDepense", pointage.Id);
			Assert.Equal(1.5m, stored.QuantiteAchatVente);
			Assert.True(stored.Actif);
			Assert.Contains("\"Id\": \"" + pointage.Id + "\"", _server.ReadData("LigneDepense.json"));
		}

		[Fact]
		public void ResetSynchro_PartialDropsTheFiltersOfTheEmptiedTables()
		{
			Assert.True(Sync.Engine.Authenticate(_server.Url, null, null, "TECH1", "tech1", false));
			Sync.Engine.SyncAll(true);
			// This precondition makes the later DoesNotContain prove a removal of ALIVE_DATA
			// filters rather than pass on a list that never had them.
			Assert.Contains(DataManager.AppData.GetFiltres(), f => DomainObject.ALIVE_DATA.Contains(f.ShapeType));

			Sync.Engine.ResetSynchro(false);

			Assert.DoesNotContain(DataManager.AppData.GetFiltres(), f => DomainObject.ALIVE_DATA.Contains(f.ShapeType));
		}

		[Fact]
		public void SyncDevis_AQuoteDeletedOnTheServerKeepsItsLocalCopy()
		{
			Assert.True(Sync.Engine.Authenticate(_server.Url, null, null, "TECH1", "tech1", false));
			// DEV9 is written only to the offline store, so the server has no such quote.
			// SyncDevis must still leave the local copy and its Libelle in place.
			DataManager.Offline.Append("Devis", new ModelDevis { Id = "DEV9", Libelle = "Supprimé" });

			Sync.Engine.SyncDevis(DataManager.Offline.GetObject<Devis>("Devis", "DEV9"));

			Assert.Equal("Supprimé", DataManager.Offline.GetObject<Devis>("Devis", "DEV9").Libelle);
		}
	}
}
