/*
 * Refreshes the device's offline reference data, its configuration and its saved filters from the
 * online service, and runs the full synchronisation sequence. InternalSyncAll drives a run: it
 * refreshes options through SyncOptions, then calls SyncReferentiel, which builds a code-label
 * filter with GetCodeLibelleReferentielFiltre and ends with SyncFiltresImposes. It then syncs
 * equipment, interventions and messages depending on the application name and configuration flags.
 * Online results are appended to DataManager.Offline, and filters are saved to DataManager.AppData
 * so later runs can reuse them. The cached _gestion* fields, the resync date and the reset flag
 * are shared across these methods and cleared at set points.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Security.Cryptography;
using System.Threading;
using core;
using dao;
using data;
using service;
using tools;
#endregion

namespace engine
{
	public partial class Sync
	{
		#region Method

		/// <summary>
		/// Builds one CodeLibelle filter covering every fixed code class, the quote classes when
		/// GestionDevis is on, and any extra classes passed in; null or empty extras add nothing.
		/// </summary>
		private Filtre GetCodeLibelleReferentielFiltre(IEnumerable<string> classesPourComplement)
		{
			List<string> classes = new[]
			{
				SCodeClasse.CL_TYPE_MAINTENANCE.Code, SCodeClasse.CL_CIVILITE.Code, SCodeClasse.CL_TYPE_ELEMENT_PARC.Code, SCodeClasse.CL_SUB_TYPE_MAINTENANCE.Code, SCodeClasse.CL_TYPE_ACTIVITE.Code,
				SCodeClasse.CL_NIVEAU_MAINTENANCE.Code, SCodeClasse.CL_TYPE_MOUVEMENT.Code, SCodeClasse.CL_SPECIALITE.Code, SCodeClasse.CL_PRIORITE_ITV.Code,
				SCodeClasse.CL_GRANDEUR_PHYSIQUE.Code, SCodeClasse.CL_TYPE_RAPPORT_RELEVE.Code, SCodeClasse.CL_TYPE_PROP.Code, SCodeClasse.CL_TYPE_TACHE.Code, SCodeClasse.CL_SERVICE_EQUIPE.Code,
				SCodeClasse.CL_TYPE_MOUVEMENT.Code, SCodeClasse.CL_TYPE_COMPTEUR.Code, SCodeClasse.CL_SUB_TYPE_COMPTEUR.Code, SCodeClasse.CL_TYPE_ACHAT_VENTE.Code,  SCodeClasse.CL_TYPE_POSITION.Code,
				SCodeClasse.CL_UNITE_COMPTEUR.Code, SCodeClasse.CL_UNITE_NORMALISEE.Code, SCodeClasse.CL_UNITE_TECH.Code, SCodeClasse.CL_ROLE_USAGER_PARC.Code, SCodeClasse.CL_MODE_SAISIE_MONTANT.Code,
				SCodeClasse.CL_PROFIL.Code, SCodeClasse.CL_CATEGORIE_PROP.Code, SCodeClasse.CL_TYPE_ELEMENT_PAYE.Code, SCodeClasse.CL_ENTITE_REF_MSG.Code, SCodeClasse.CL_ENTITE_AVEC_PROP.Code,
				SCodeClasse.CL_ENTITE_AVEC_TERME.Code, SCodeClasse.CL_TYPE_ARTICLE.Code, SCodeClasse.CL_TYPE_CONSIGNE.Code,
				SCodeClasse.CL_TYPE_MSG.Code, SCodeClasse.CL_NON_REALIS_TACHE.Code, SCodeClasse.CL_TYPE_PROPOSITION.Code, SCodeClasse.CL_CRITICITE.Code, SCodeClasse.CL_ETAT_INVENTAIRE.Code,
				SCodeClasse.CL_TYPE_DOC.Code, SCodeClasse.CL_ORIGINE_HERITAGE.Code, SCodeClasse.CL_INCOTERM.Code, SCodeClasse.CL_MODE_REGLEMENT.Code, SCodeClasse.CL_CODE_NAF.Code,
				SCodeClasse.CL_TYPE_ASTREINTE.Code, SCodeClasse.CL_DIAG_SYMPTOME.Code, SCodeClasse.CL_DIAG_CAUSE.Code, SCodeClasse.CL_DIAG_REMEDE.Code, SCodeClasse.CL_TYPE_CONTRAT.Code
			}.ToList();
			if (GestionDevis)
			{
				classes.Add(SCodeClasse.CL_REFUS_DEVIS.Code);
				classes.Add(SCodeClasse.CL_TYPE_DEVIS.Code);
				classes.Add(SCodeClasse.CL_TYPE_LDEVIS.Code);
			}

			if (classesPourComplement != null)
			{
				// Only extra classes that are not already in the list are appended, so a class
				// requested by a referential property is not added a second time.
				foreach (string classe in classesPourComplement)
				{
					if (!classes.Contains(classe))
					{
						classes.Add(classe);
					}
				}
			}
			Filtre filtre = new Filtre(CodeLibelle.ShapeKey);
			// The class codes are joined into one value; for classes A and B the value is "A!|B!".
			filtre.AddFiltreAttribute("Classe", null, string.Join("!|", classes) + "!");
			filtre.AddFiltreAttribute("Actif", null);
			return filtre;
		}

		/// <summary>
		/// Met à jour les options en ligne dans la configuration du poste
		/// </summary>
		/// <param name="background">offline</param>
		public void SyncOptions(bool background = false)
		{
			if (!background)
			{
				// Progress events are raised only for interactive runs; a background call updates
				// the configuration silently.
				RaiseSynchroEvent(0, core.StringExtensions.UpperFirstChar(evrenix.mobility.Engine.Cultures.Trad.recup_config));
			}
			IDictionary<string, string> props = DataManager.Online.GetConfigProperties();
			if (!background)
			{
				RaiseSynchroEvent(0, core.StringExtensions.UpperFirstChar(evrenix.mobility.Engine.Cultures.Trad.recup_option));
			}
			Dictionary<string, string> options = new Dictionary<string, string>(props);
			IDictionary<string, string> personnalisation = DataManager.Online.GetOptions();
			// The culture is read before the new settings are applied so a change can be detected
			// afterwards and reported as CultureChanged.
			string oldCulture = ConfigurationManagerAccess.Manager.GetValue("culture", "");
			// Both dictionaries are flattened to "key=value" strings before being applied;
			// configuration is applied before personalisation and both are saved together.
			ConfigurationManagerAccess.Manager.ApplyConfiguration(options.Select(kvp => kvp.Key + "=" + kvp.Value).ToArray());
			ConfigurationManagerAccess.Manager.ApplyPersonnalisation(personnalisation.Select(kvp => kvp.Key + "=" + kvp.Value).ToArray());
			ConfigurationManagerAccess.Manager.Save();
			if (oldCulture != ConfigurationManagerAccess.Manager.GetValue("culture", ""))
			{
				RaiseSynchroEvent(0, "", "", SynchroEventArgs.EState.CultureChanged);
			}
			// The session password is taken from the "Pwd" value of the decoded session token, and
			// the session is then saved with it.
			string tokenDecoded = EvrenixUtils.Decode(EvrenixServices.SessionUser.Token);
			EvrenixServices.SessionUser.Mdp = EvrenixUtils.GetTokenValue("Pwd", tokenDecoded);
			DataManager.AppData.SaveSession(EvrenixServices.SessionUser);
			// These cached fields and the two EtatPointage states are set back to null after the
			// new configuration is saved, so they no longer hold values from the previous
			// configuration.
			_gestionModuleGaz = null;
			_mesMagasins = null;
			_gestionDevis = null;
			_gestionReleveLibre = null;
			_gestionRapportReleve = null;
			_gestionAcceptationPointage = null;
			_gestionArticle = null;
			_gestionLivraisonAchat = null;
			_gestionFacturation = null;
			EtatPointage.EtatDiagnostic = null;
			EtatPointage.EtatTrajet = null;
		}

		/// <summary>
		/// Appends reference objects to the offline store and returns the shape keys it touched. A
		/// null date is a full run with progress events. DateTime.MinValue is a silent run with no
		/// date filter. Any other date adds a DateModif filter, so only changed rows are fetched.
		/// </summary>
		public virtual List<string> SyncReferentiel(DateTime? lastSyncEntity = null)
		{
			List<string> tables = new List<string>();
			if (!lastSyncEntity.HasValue)
				RaiseSynchroEvent(0, core.StringExtensions.UpperFirstChar(evrenix.mobility.Engine.Cultures.Trad.synchro_referentiel));

			//Code Libelle Table
			List<Filtre> filtres = GetFiltresReferentiel();
			Dictionary<string, List<DomainObject>> data = new Dictionary<string, List<DomainObject>>();

			// Results are grouped by shape type, so several filters for the same shape are
			// appended in a single call per shape.
			foreach (Filtre filtre in filtres)
			{
				// Example: with lastSyncEntity = DateTime.MinValue, no DateModif filter is added
				// and no event is raised, so every row is fetched silently.
				if (lastSyncEntity.HasValue && lastSyncEntity.Value != DateTime.MinValue)
				{
					filtre.AddFiltreAttribute("DateModif", lastSyncEntity);
				}
				if (!lastSyncEntity.HasValue)
					RaiseSynchroEvent(0, core.StringExtensions.UpperFirstChar(evrenix.mobility.Engine.Cultures.Trad.synchro_referentiel));
				try
				{
					List<DomainObject> res = DataManager.Online.GetObjects(filtre);
					if (data.ContainsKey(filtre.ShapeType))
					{
						data[filtre.ShapeType].AddRange(res);
					}
					else
					{
						data.Add(filtre.ShapeType, res);
					}
					// Before saving, the filter is stripped of its results and of the DateModif
					// criterion, so the stored filter keeps only its permanent criteria and a new
					// creation date.
					filtre.SetResults(null);
					filtre.DateCreation = DateTime.Now;
					filtre.Attributes.Remove("DateModif");
					DataManager.AppData.SaveFiltre(filtre);
				}
				catch (Exception)
				{
				}
			}
			foreach (var kvp in data)
			{
				// The shape key is recorded before the append, so it is returned even when the
				// append fails.
				tables.Add(kvp.Key);
				try
				{
					DataManager.Offline.Append(kvp.Key, kvp.Value);
				}
				catch (Exception)
				{
				}
			}

			// Récupération des classes de code libelle de table qui sont utilisés pour des propriétés référentielles
			List<string> classeCodeLibelles = null;
			// For these two application names, code classes used by referential properties are
			// collected from the ProprieteDesc rows already in the offline store and added to the
			// code-label filter.
			if (AppManagerAccess.Manager.ApplicationName == "EVRENIXTouch" || AppManagerAccess.Manager.ApplicationName == "EVRENIXTouchDI")
			{
				Filtre proprieteDescFiltre = new Filtre("ProprieteDesc");
				proprieteDescFiltre.AddFiltreAttribute("TypePropriete", null, Referentiel.CodeLibelles.TypePropriete.CodeId);
				List<ProprieteDesc> proprietes = DataManager.Offline.GetObjects<ProprieteDesc>(proprieteDescFiltre);
				if (proprietes.Count > 0)
				{
					var referentielProprietes = proprietes.FindAll(x => x.Format?.Contains("CODELIBELLE|") ?? false);
					if (referentielProprietes.Count > 0)
					{
						// The class is the segment after the first '|'; a Format of
						// "CODELIBELLE|CL_X" gives "CL_X". Repeated classes are reduced by
						// Distinct.
						classeCodeLibelles = referentielProprietes.Select(x => x.Format.Split('|')[1]).Distinct().ToList();
					}
				}
			}

			// Code Libelles Reference
			Filtre codeLibelleReferentielFiltre = GetCodeLibelleReferentielFiltre(classeCodeLibelles);
			if (lastSyncEntity.HasValue && lastSyncEntity.Value != DateTime.MinValue)
			{
				codeLibelleReferentielFiltre.AddFiltreAttribute("DateModif", lastSyncEntity);
			}
			if (!lastSyncEntity.HasValue)
				RaiseSynchroEvent(0, core.StringExtensions.UpperFirstChar(evrenix.mobility.Engine.Cultures.Trad.synchro_referentiel));
			try
			{
				// A failure here is ignored, but the shape type is still added to the returned
				// tables.
				DataManager.Offline.Append(codeLibelleReferentielFiltre.ShapeType, DataManager.Online.GetObjects(codeLibelleReferentielFiltre, 500));
			}
			catch { }
			tables.Add(codeLibelleReferentielFiltre.ShapeType);

			// Nature de parcs (mode hors ligne et carte)
			Filtre filtreMode = new Filtre(CodeLibelle.ShapeKey, SCodeClasse.CL_NATURE.Code);
			filtreMode.AddFiltreAttribute("Classe", null, SCodeClasse.CL_NATURE.Code);
			filtreMode.AddFiltreAttribute("Actif", null);
			DataManager.Offline.Append(filtreMode.ShapeType, DataManager.Online.GetObjects(filtreMode));

			// Modele de signature (mode hors ligne)
			SyncModeleSignature("MODSIGNITV|MODSIGNDEVIS|MODSIGNRELEVE");

			// Filtres imposés pour les codes libelles
			SyncFiltresImposes(ref tables);

			return tables;
		}

		/// <summary>
		/// Cette fonction synchro les filtres imposés pour les codes libelles. Necessaire en mode hors-ligne pour forcer la récupération de ces codes libelles dans le cas où aucun filtre n'a été trouvé dans la synchro parc.
		/// </summary>
		/// <param name="tables"></param>
		private void SyncFiltresImposes(ref List<string> tables)
		{
			DateTime start = DateTime.Now;

			// Interlocuteurs possibles sur les interventions dans le portable
			Filtre filtreInt = new Filtre(Personne.ShapeKey, EvrenixServices.ModeService ? "Interlocuteur" : "Demandeur");
			filtreInt.SetResults(DataManager.Online.GetObjectsIds(filtreInt).ToList());
			filtreInt.DateRecuperation = DateTime.Now;
			DataManager.AppData.SaveFiltre(filtreInt);
			// Responsables possibles sur les interventions dans le portable
			Filtre filtreResp = new Filtre(Personne.ShapeKey, "Responsable");
			filtreResp.SetResults(DataManager.Online.GetObjectsIds(filtreResp).ToList());
			filtreResp.DateRecuperation = DateTime.Now;
			DataManager.AppData.SaveFiltre(filtreResp);
			// Destinataire possibles sur les interventions dans le portable
			Filtre filtreDest = new Filtre(Personne.ShapeKey, "Destinataire");
			filtreDest.SetResults(DataManager.Online.GetObjectsIds(filtreDest).ToList());
			filtreDest.DateRecuperation = DateTime.Now;
			DataManager.AppData.SaveFiltre(filtreDest);
			// Ajout de l'interlocuteur intervenant pour permettre la récupération de ses coordonnées et du code vcard
			Filtre filtreIntrevenant = new Filtre(Personne.ShapeKey, "Intervenant");
			filtreIntrevenant.SetResults(DataManager.Online.GetObjectsIds(filtreIntrevenant).ToList());
			filtreIntrevenant.DateRecuperation = DateTime.Now;
			DataManager.AppData.SaveFiltre(filtreIntrevenant);

			// Filtre sur les codes libelles nature de parc
			Filtre filtreCLNature = Filtres.GetCodeLibelleFiltre(SCodeClasse.CL_NATURE);
			filtreCLNature.SetResults(DataManager.Online.GetObjectsIds(filtreCLNature).ToList());
			filtreCLNature.DateRecuperation = DateTime.Now;
			DataManager.AppData.SaveFiltre(filtreCLNature);
			Filtre filtreCLNatureBis = Filtres.GetCodeLibelleFiltre(SCodeClasse.CL_NATURE);
			filtreCLNatureBis.SetResults(DataManager.Online.GetObjectsIds(filtreCLNature).ToList());
			filtreCLNatureBis.DateRecuperation = DateTime.Now;
			DataManager.AppData.SaveFiltre(filtreCLNatureBis);
			// Filtre sur les codes libelles type de maintenance
			Filtre filtreCLType = Filtres.GetCodeLibelleFiltre(SCodeClasse.CL_TYPE_MAINTENANCE);
			filtreCLType.SetResults(DataManager.Online.GetObjectsIds(filtreCLType).ToList());
			filtreCLType.DateRecuperation = DateTime.Now;
			DataManager.AppData.SaveFiltre(filtreCLType);
			// Filtre sur les codes libelles sous-type de maintenance
			Filtre filtreCLSTM = Filtres.GetCodeLibelleFiltre(SCodeClasse.CL_SUB_TYPE_MAINTENANCE);
			filtreCLSTM.SetResults(DataManager.Online.GetObjectsIds(filtreCLSTM).ToList());
			filtreCLSTM.DateRecuperation = DateTime.Now;
			DataManager.AppData.SaveFiltre(filtreCLSTM);

			tables.Add(Personne.ShapeKey);
			// The elapsed time of the whole method is reported through Diagnostic.Monitoring.
			Diagnostic.Monitoring(core.StringExtensions.UpperFirstChar(evrenix.mobility.Engine.Cultures.Trad.synchro_filtres_imposes), "Timer", DateTime.Now.Subtract(start));
		}

		/// <summary>
		/// Runs a complete synchronisation. A reset happens when _reset is set or when the offline
		/// store has no CodeLibelle rows. Reference and equipment data are reloaded on a reset or a
		/// resync date. Errors are recorded through SetSynchroInfos and a Fail event instead of
		/// being thrown.
		/// </summary>
		protected virtual void InternalSyncAll()
		{
			DateTime animationDebut = DataManager.AppData.LoadContext().DateSynchro;
			bool reset = _reset;
			// An empty CodeLibelle table forces a full reset and drops any pending resync date,
			// because an incremental run would have no reference data to build on.
			if (DataManager.Offline.GetObjectsIds(new Filtre(CodeLibelle.ShapeKey)).Count() == 0)
			{
				reset = true;
				_resyncToDate = null;
			}
			if (reset)
			{
				// On reset, animationDebut becomes MinValue, so the history-trace step below is
				// skipped and the agenda and recap are requested from MinValue.
				animationDebut = DateTime.MinValue;
				SetSynchroInfos(null, null, DateTime.MinValue);
			}
			DateTime syncTime = DateTime.Now;//utiliser pour sauver la date de dernier rafraichissement
			_gestionModuleGaz = null;
			_mesMagasins = null;
			_gestionDevis = null;
			_gestionReleveLibre = null;
			_gestionRapportReleve = null;
			_gestionAcceptationPointage = null;
			_gestionArticle = null;
			_gestionLivraisonAchat = null;
			_gestionFacturation = null;
			EvrenixServices.Intervenants = null;
			EtatPointage.EtatDiagnostic = null;
			EtatPointage.EtatTrajet = null;
			AbstractCacheDataManager cacheClosable = null;
			try
			{
				RaiseSynchroEvent(0, core.StringExtensions.UpperFirstChar(evrenix.mobility.Engine.Cultures.Trad.synchro_pour) + " " + EvrenixServices.Utilisateur);
				// The options must be synced first, because the flags read just after this call
				// come from the configuration it saves.
				SyncOptions();
				agenda = AppManagerAccess.Manager.ApplicationName == "EVRENIXTouch";
				afficherPlanning = ConfigurationManagerAccess.Manager.GetIntValue("synchro.calendrier.borneInf") != 0
								   || ConfigurationManagerAccess.Manager.GetIntValue("synchro.calendrier.borneSup") != 0;
				saisieInterventionLibre = ConfigurationManagerAccess.Manager.GetBoolValue("synchro.intervention.saisieLibre");
				articleActif = ConfigurationManagerAccess.Manager.GetBoolValue("synchro.article.actif");
				astreintesActif = ConfigurationManagerAccess.Manager.GetValue("synchro.astreinte.modeRecuperation", "AUCUN") != "AUCUN";
				InternalPull();
				// The run counts as partial when saved states exist in AppData; SetSynchroInfos
				// later receives the negation of this flag.
				bool syncPartielle = DataManager.AppData.GetSaveStates().Count > 0;
				if (DataManager.Offline is AbstractCacheDataManager)
				{
					// When the offline store is a cache manager, writes are buffered for the whole
					// run and flushed after the try block.
					cacheClosable = ((AbstractCacheDataManager)DataManager.Offline).StartBuffer();
				}
				// Reference and equipment data are reloaded on reset, on a partial resync date, or
				// always for EVRENIXTouchDI.
				if (reset || (_resyncToDate != null && _resyncToDate.Value != DateTime.MinValue) || AppManagerAccess.Manager.ApplicationName == "EVRENIXTouchDI")
				{
					SyncReferentiel();
					SyncParc(_resyncToDate);
					if (AppManagerAccess.Manager.ApplicationName == "EVRENIXTouch")
					{
						SyncSousTraitant(_resyncToDate);
						SyncGammesModeles(_resyncToDate);
						SyncCompteurs(_resyncToDate);
						if (articleActif)
						{
							RecupererDonneesStock();
							if (GestionDevis || GestionFacturation)
								SyncCataloguePrix(_resyncToDate);
						}
					}
				}
				if (AppManagerAccess.Manager.ApplicationName == "EVRENIXTouch")
				{
					// A resync date is passed to SyncDeleteHistoryTrace. Without one, the default
					// call runs only when _reset is false and a previous sync date exists. On a
					// first sync, animationDebut is MinValue, so it is skipped.
					if (_resyncToDate != null && _resyncToDate.Value != DateTime.MinValue)
					{
						SyncDeleteHistoryTrace(false, false, _resyncToDate);
					}
					else if (!_reset && animationDebut != DateTime.MinValue)
					{
						SyncDeleteHistoryTrace();
					}
					List<string> iids = new List<string>();
					if (agenda)
					{
						iids.AddRange(SyncAgenda(DateTime.MinValue, DateTime.MinValue, Engine.CurrentUser, true, true, animationDebut));
					}
					// The ids of the agenda and of the unplanned interventions are combined and
					// passed to RecupererDonneesRecap.
					iids.AddRange(SyncInterventionsNonPlanifiees(true));
					if (GestionDevis)
					{
						SyncDevis();
					}
					if (GestionLivraisonAchat)
					{
						SyncLivraisonAchat();
					}
					// Récupération du récap
					RecupererDonneesRecap(animationDebut, true, true, iids);
					if (EvrenixServices.AvecMessagerie)
					{
						SyncMessage();
					}
				}
				// The sync trail is purged only after every step above has succeeded; an exception
				// skips this and the success bookkeeping that follows.
				SQLite.SQLLocalManager.PurgeSyncTrail();
				_lastRefresh = null;
				SetSynchroInfos(!syncPartielle, null, DateTime.Now);
				RaiseSynchroEvent(100, "", "", SynchroEventArgs.EState.Complete);
				// Full and resync-date runs log completion and report their time; a plain
				// incremental run only reports its time.
				if (reset)
				{
					LogSynchroComplete(syncTime);
					Diagnostic.Monitoring(core.StringExtensions.UpperFirstChar(evrenix.mobility.Engine.Cultures.Trad.synchro_complete), "Timer", DateTime.Now.Subtract(syncTime));
				}
				else
				{
					if (_resyncToDate != null)
					{
						LogSynchroComplete(syncTime);
						Diagnostic.Monitoring(core.StringExtensions.UpperFirstChar(evrenix.mobility.Engine.Cultures.Trad.synchro_partielle), "Timer", DateTime.Now.Subtract(syncTime));
					}
					else
					{
						Diagnostic.Monitoring(reset ? core.StringExtensions.UpperFirstChar(evrenix.mobility.Engine.Cultures.Trad.synchro_complete) : core.StringExtensions.UpperFirstChar(evrenix.mobility.Engine.Cultures.Trad.synchro_courante), "Timer", DateTime.Now.Subtract(syncTime));
					}
				}
				// _reset is cleared only on success, so a failed reset run is reset again next
				// time.
				_reset = false;
				
			}
			catch (Exception err)
			{
				string message = EvrenixServices.CatchServiceException(err, core.StringExtensions.UpperFirstChar(evrenix.mobility.Engine.Cultures.Trad.synchro));
				Diagnostic.Log(Diagnostic.ELevelLog.Error, "Erreur sur la synchronisation", message, err);
				// If the last event is null or is the opening "synchro_pour" message, the raw
				// error message is stored. Otherwise the stored text is the unrecoverable-error
				// label plus the last event, which shows the step that failed.
				if (lastSynchroEvent?.StartsWith(core.StringExtensions.UpperFirstChar(evrenix.mobility.Engine.Cultures.Trad.synchro_pour)) ?? true)
				{
					SetSynchroInfos(false, message);
				}
				else
				{
					SetSynchroInfos(false, core.StringExtensions.UpperFirstChar(evrenix.mobility.Engine.Cultures.Trad.erreur_non_recuperable) + " " + lastSynchroEvent);
				}
				RaiseSynchroEvent(_stepCount, evrenix.mobility.Engine.Cultures.Trad.synchro_erreur, message, SynchroEventArgs.EState.Fail, false);
			}
			finally
			{
				// The resync date is consumed by a single run, whether it succeeds or fails.
				_resyncToDate = null;
			}
			// The catch block does not rethrow, so the buffer is flushed and the configuration
			// saved after both successful and handled failed runs.
			if (cacheClosable != null)
				cacheClosable.Flush().StopBuffer();
			ConfigurationManagerAccess.Manager.Save();
		}

		/// <summary>
		/// Permet de synchroniser les interventions non planifiées
		/// </summary>
		/// <param name="fromSynchroComplete">Si vrai, tous les ids des propositions récupérés seront retournées sinon seulement les comis sur le secteur</param>
		/// <returns>Liste des ID des propositions extraites en mode onlin (restreint ou non)</returns>
		public List<string> SyncInterventionsNonPlanifiees(bool fromSynchroComplete = false)
		{
			// Fetches the interventions the current user created since this time yesterday, stores
			// them offline and saves their ids as the filter's results.
			Filtre filtreInterventions = new Filtre(Intervention.ShapeKey);
			filtreInterventions.AddFiltreAttribute("DateCreation", DateTime.Now.AddDays(-1));
			filtreInterventions.AddFiltreAttribute("UserCreation", EvrenixServices.Utilisateur);
			DateTime animationDebut = DataManager.AppData.LoadContext().DateSynchro;
			List<DomainObject> list = DataManager.Online.GetObjects(filtreInterventions);
			DataManager.Offline.Append(filtreInterventions.ShapeType, list);
			filtreInterventions.SetResults(list.Select(x => x.Id).ToList()); // Enregistrement des ids
			DataManager.AppData.SaveFiltre(filtreInterventions);
			var iids = list.Select(p => p.Id).ToList();
			// The intervention data sync receives an empty id list when the filter is a recap or
			// its name contains "puits" or "historique"; otherwise it receives the fetched ids.
			SyncInterventionData(iids, filtreInterventions.Recapitulatif || (filtreInterventions.Name?.Contains("puits") ?? false) || (filtreInterventions.Name?.Contains("historique") ?? false)
				? new List<string>()
				: iids);
			return fromSynchroComplete
				? iids
				: list.Select(p => p.Id).ToList();
		}
		#endregion
	}
}
