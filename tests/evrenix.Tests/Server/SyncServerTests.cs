/*
 * Drives ServiceDataManager, the online data manager, directly against the server fixture. SignIn
 * puts a fresh session on EvrenixServices and calls InitProx so the proxy uses it. Tests then call
 * Login, filter queries, counts, paging or SaveObjects themselves. FailingSave swaps the proxy for
 * a test double whose SaveObjects returns a result without OperationMessages, so that test never
 * reaches a server.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using core;
using dao;
using data;
using engine;
using service;
using Service;
using Xunit;

namespace evrenix.Tests.Server
{
	/// <summary>
	/// The engine's own sync client (ServiceDataManager over EvrenixApiSyncClient) against the
	/// replacement server.
	/// </summary>
	[Collection("Engine")]
	public class SyncServerTests : IClassFixture<ServerFixture>
	{
		readonly ServerFixture _server;

		public SyncServerTests(ServerFixture server)
		{
			_server = server;
		}

		/// <summary>
		/// Does not log in. Tests that need a session call Login themselves, and the bad-password
		/// test relies on Login being the call that throws.
		/// </summary>
		ServiceDataManager SignIn(string user, string password)
		{
			// A new Guid per call gives each test its own session id. Mdp carries the password
			// that Login sends.
			EvrenixServices.SessionUser = new SessionUserState { Id = Guid.NewGuid().ToString(), User = user, Login = user, Mdp = password, Url = _server.Url };
			// The cast throws InvalidCastException if the configured online manager is not a
			// ServiceDataManager.
			var online = (ServiceDataManager)DataManager.Online;
			online.InitProx();
			return online;
		}

		[Fact]
		public void Authenticate_GoodPassword_StoresThePersonneWithoutLicence()
		{
			Assert.True(Sync.Engine.Authenticate(_server.Url, null, null, "TECH1", "tech1", false));

			Assert.Equal(2, EvrenixServices.SessionUser.Protocol);
			Assert.Equal("Martin", DataManager.Offline.GetObject<Personne>("Personne", "TECH1").Nom);
			Assert.Equal("fr-FR", ConfigurationManagerAccess.Manager.GetValue("culture", ""));
			Assert.False(EvrenixServices.IsValid("A999"));
		}

		[Fact]
		public void Login_BadPassword_ShowsTheServerMessage()
		{
			var online = SignIn("TECH1", "wrong");

			var ex = Assert.Throws<CommunicationException>(() => online.Login());

			// CatchServiceException turns the CommunicationException into the server's message
			// string, compared verbatim here.
			Assert.Equal("Le mot de passe saisi n'est pas le bon", EvrenixServices.CatchServiceException(ex, "", false));
		}

		[Fact]
		public void RecapFilter_KeepsTheUsersOpenInterventions()
		{
			var online = SignIn("TECH1", "tech1");
			online.Login();

			Filtre recap = online.GetFiltresRecapitulatif().Single(f => f.Id == "RECAP-MES-ITV");
			string[] ids = online.GetObjectsIds(recap);

			// The ids are sorted first because the order returned by GetObjectsIds is not part of
			// the check.
			Assert.Equal(new[] { "ITV1", "ITV2" }, ids.OrderBy(x => x));
		}

		[Fact]
		public void GetObjects_PagesFollowTheSortOrder()
		{
			var online = SignIn("TECH1", "tech1");
			online.Login();
			var filtre = new Filtre("ElementParc");
			filtre.AddFiltreAttribute("CodeParc", "0002");
			filtre.Sort("CodeParc", SortOrder.Descending);

			Assert.Equal(4, online.GetCount(filtre));
			// The filter matches 4 elements, and page 1 of size 3 holds exactly one of them. Pages
			// are therefore zero-based: page 0 holds the first three, page 1 the fourth. In
			// descending CodeParc order, that fourth element is PARC1.
			List<ModelBase> page = online.GetObjectsPage(filtre, 1, 3);

			Assert.Equal("PARC1", page.Single().Id);
		}

		class FailingSave : ServiceDataManager
		{
			/// <summary>
			/// Only SaveObjects is scripted on the double. It returns OperationMessages as null,
			/// which is the case under test.
			/// </summary>
			public FailingSave() => prox = evrenix.Tests.Engine.Double.Create<IDataService>(new() { ["SaveObjects"] = a => new EvrenixServiceResult { OperationMessages = null } });
		}

		[Fact]
		public void SaveObjects_AFailureWithoutOperationMessagesMarksTheStateInError()
		{
			var state = new ModificationState { Id = Guid.NewGuid().ToString(), Identifiant = "ITV1", ShapeType = "Intervention", ModifiedProperties = new Dictionary<string, string>() };

			var states = new List<SaveState> { state };
			new FailingSave().SaveObjects(states);

			Assert.True(state.Erreur);
			// Removes the state from the app data so it does not carry over into later tests that
			// share the engine.
			DataManager.AppData.RemoveSaveStates(states);
		}
	}
}
