/*
 * Signs the engine's ServiceDataManager in as TECH1 against the ServerFixture's server and checks
 * the server's rules on the seeded data. The rules covered are the current index of each quote, a
 * row limit after sorting, attribute filters, joining a time entry to its sub-line, recap filter
 * categories, a password change and a file upload. Every test instance signs in afresh and uses
 * the IDataService that the login leaves on the manager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using data;
using service;
using Service;
using Xunit;

namespace evrenix.Tests.Server
{
	/// <summary>
	/// The replacement server's rules, through the engine's own web client on the seed: what it
	/// computes, limits, reads under another name, joins, and records.
	/// </summary>
	[Collection("Engine")]
	public class ServerRulesTests : IClassFixture<ServerFixture>
	{
		readonly ServerFixture _server;
		readonly IDataService _service;

		public ServerRulesTests(ServerFixture server)
		{
			_server = server;
			EvrenixServices.SessionUser = new SessionUserState { Id = Guid.NewGuid().ToString(), User = "TECH1", Login = "TECH1", Mdp = "tech1", Url = server.Url };
			var online = (ServiceDataManager)DataManager.Online;
			online.InitProx();
			online.Login();
			_service = online.Service;
		}

		static ModificationState Creation(string shape, params (string, string)[] properties)
		{
			// Builds a creation as a ModificationState with a new id. A property name given twice
			// makes ToDictionary throw.
			return new ModificationState { Id = Guid.NewGuid().ToString(), ShapeType = shape, ModifiedProperties = properties.ToDictionary(p => p.Item1, p => p.Item2) };
		}

		[Fact]
		public void DevisCourant_IsTheLastIndexOfEachQuote()
		{
			var filtre = new Filtre("Devis");
			filtre.AddFiltreAttribute("Vendeur", "TECH1!");
			filtre.AddFiltreAttribute("DevisCourant", true);

			// Only the last index of each of TECH1's quotes is current, so DEV2 and DEV3 come
			// back.
			Assert.Equal(new[] { "DEV2", "DEV3" }, _service.GetObjectsIds(filtre).OrderBy(x => x));
		}

		[Fact]
		public void RowNum_KeepsTheFirstRowsAfterSorting()
		{
			var filtre = new Filtre("HistoriqueCompteurMesure");
			filtre.AddFiltreAttribute("CompteurMesure", "CPT1!");
			filtre.AddFiltreAttribute("DateHeure", SortOrder.Down);
			// RowNum with a limit of 1 keeps only the first row after the descending sort on
			// DateHeure, which is REL2.
			filtre.AddFiltreAttribute("RowNum", null, null, 1, false);

			Assert.Equal(new[] { "REL2" }, _service.GetObjectsIds(filtre));
		}

		[Fact]
		public void Attributes_ReadWhatTheModelsHold()
		{
			var prix = new Filtre("RelArticleEtablissement");
			prix.AddFiltreAttribute("ImputationEtablissement", "SITE1");
			var ressources = new Filtre("Ressource", "ressourcesMaterielles");
			// The value is a placeholder, not a literal id. The server resolves it, so RES1 and
			// RES2 come back.
			ressources.AddFiltreAttribute("Etablissement", null, "${Site}");

			Assert.Equal(new[] { "PRIX1", "PRIX2" }, _service.GetObjectsIds(prix).OrderBy(x => x));
			Assert.Equal(new[] { "RES1", "RES2" }, _service.GetObjectsIds(ressources).OrderBy(x => x));
		}

		[Fact]
		public void LigneDepense_JoinsItsStoredSubLine_OneCreatedInTheSameBatchToo()
		{
			var result = _service.SaveObjects(new List<ModelBase>
			{
				Creation("SousLigneDepense", ("UniqueId", "-local-sld"), ("StatutId", "SP60")),
				Creation("LigneDepense", ("UniqueId", "-local-ptg"), ("ImputationInterventionId", "ITV1"), ("SousLigneDepenseId", "-local-sld")),
			});

			Assert.True(result.Resultat, result.MessageRetour);
			// Return values follow batch order: 0 is the sub-line's new id and 1 is the line's.
			var ligne = (ModelLigneDepense)_service.GetObjectById("LigneDepense", result.GetValeurRetour(1));
			Assert.Equal(result.GetValeurRetour(0), ligne.SousLigneDepenseDB.Id);
			Assert.Equal("SP60", ligne.SousLigneDepenseDB.StatutId);
			// The seeded PTG1 still joins its stored sub-line, which is in SP10.
			Assert.Equal("SP10", ((ModelLigneDepense)_service.GetObjectById("LigneDepense", "PTG1")).SousLigneDepenseDB.StatutId);
		}

		[Fact]
		public void RecapFilters_KeepTheirCategory()
		{
			var categories = _service.GetFiltresRecapitulatif().ToDictionary(f => f.Id, f => f.Categorie);

			Assert.Equal("Interventions", categories["RECAP-MES-ITV"]);
			Assert.Equal("Demandes", categories["RECAP-MES-DI"]);
		}

		[Fact]
		public void ChangePassword_DatesTheChangeOnThePersonne()
		{
			var operation = new OperationState("operation.personne.modifierMotDePAsse");
			operation.AddParametre("ancienMDP", "tech1");
			// The new password equals the old one, so the seeded login keeps working for the other
			// tests.
			operation.AddParametre("nouveauMDP", "tech1");
			operation.AddParametre("confirmationMDP", "tech1");

			Assert.True(_service.RunOperation(operation.Operation, operation).Resultat);
			var personne = (ModelPersonne)_service.GetObjectById("Personne", "TECH1");
			// The change date must be set to about now, within the last minute.
			Assert.True(personne.DateChangementMDP > DateTime.Now.AddMinutes(-1));
		}

		[Fact]
		public void UploadedFile_IsInBaseWithItsExtension()
		{
			var document = Creation("RelDocumentFichier", ("UniqueId", "-local-doc"), ("Shapetype", "Intervention"), ("Identifiant", "ITV2"),
				("NomFichierLocal", "20261213_101010.123.jpg"), ("VuEnDeporte", "True"));
			var upload = new OperationState("operation.RelDocumentFichier.enregistrer");
			upload.AddParametre("fichier", Encoding.UTF8.GetBytes("photo"));
			upload.AddParametre("nomFichier", "Chaudière");
			// The upload travels with the creation as an operation, so the file and the link are
			// saved in one call.
			document.Operations.Add(upload);

			var result = _service.SaveObjects(new List<ModelBase> { document });

			Assert.True(result.Resultat, result.MessageRetour);
			var lien = (ModelRelDocumentFichier)_service.GetObjectById("RelDocumentFichier", result.GetValeurRetour(0));
			var fichier = (ModelFichier)_service.GetObjectById("Fichier", lien.FichierId);
			Assert.True(fichier.EnBase);
			// The stored name gains its extension from NomFichierLocal.
			Assert.Equal("Chaudière.jpg", fichier.Nom);
			Assert.Equal("photo", Encoding.UTF8.GetString(_service.GetFile(lien.FichierId, fichier.Nom)));
		}
	}
}
