using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using dao;
using data;
using service;
using Service;
using Xunit;

namespace evrenix.Tests.Server
{
	/// <summary>
	/// The engine's own sync client (ServiceDataManager over EvrenixApiSyncClient) against the
	/// replacement server.
	/// </summary>
	[Collection("Server")]
	public class SyncServerTests
	{
		readonly ServerFixture _server;

		public SyncServerTests(ServerFixture server)
		{
			_server = server;
		}

		ServiceDataManager SignIn(string user, string password)
		{
			EvrenixServices.SessionUser = new SessionUserState { Id = Guid.NewGuid().ToString(), User = user, Login = user, Mdp = password, Url = _server.Url };
			var online = (ServiceDataManager)DataManager.Online;
			online.InitProx();
			return online;
		}

		[Fact]
		public void Login_GoodPassword_SignsInAndReadsThePersonne()
		{
			var online = SignIn("TECH1", "tech1");

			Assert.True(online.Login());
			Assert.Equal(2, EvrenixServices.SessionUser.Protocol);
			Personne user = online.GetObject<Personne>("Personne", EvrenixServices.Utilisateur);
			Assert.Equal("Martin", user.Nom);
			Assert.Equal("fr-FR", online.GetConfigProperties()["culture"]);
			Assert.False(online.GetConfigProperties().ContainsKey("licence"));
		}

		[Fact]
		public void Login_BadPassword_ShowsTheServerMessage()
		{
			var online = SignIn("TECH1", "wrong");

			var ex = Assert.Throws<CommunicationException>(() => online.Login());

			Assert.Equal("Le mot de passe saisi n'est pas le bon", EvrenixServices.CatchServiceException(ex, "", false));
		}

		[Fact]
		public void Login_UnknownUser_ShowsTheServerMessage()
		{
			var online = SignIn("NOBODY", "tech1");

			var ex = Assert.Throws<CommunicationException>(() => online.Login());

			Assert.Equal("Le code utilisateur saisi est erroné", EvrenixServices.CatchServiceException(ex, "", false));
		}

		[Fact]
		public void RecapFilter_KeepsTheUsersOpenInterventions()
		{
			var online = SignIn("TECH1", "tech1");
			online.Login();

			Filtre recap = online.GetFiltresRecapitulatif().Single();
			string[] ids = online.GetObjectsIds(recap);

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
			List<ModelBase> page = online.GetObjectsPage(filtre, 1, 3);

			Assert.Equal("PARC1", page.Single().Id);
		}
	}
}
