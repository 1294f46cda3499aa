using dao;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;

namespace data
{
	/// <summary>
	/// Application names, one for each variant of the app.
	/// </summary>
	public static class Consts
	{
		public const string APPLICATION_NAME_CORIMTOUCH = "EVRENIXTouch";
		public const string APPLICATION_NAME_CORIMTAG = "EVRENIXTouchDI";
		public const string APPLICATION_NAME_CORIMSCAN = "EVRENIXTouchStock";
	}

	public static class Enums
	{	/// <summary>
		/// Précision de la localisation
		/// </summary>
		public enum ELocationAccuracy
		{
			/// <summary>
			/// Each comment gives the location source the platform is expected to use for that
			/// level.
			/// </summary>
			Default, // GPS + Network
			Lowest, // Network
			Low, // Network
			Medium, // GPS ou Network
			High, // GPS ou Network
			Best // GPS
		}

		/// <summary>
		/// Statut à synchroniser
		/// </summary>
		public enum ESyncTrailName
		{
			/// <summary>
			/// Each value names a kind of data synchronised on its own, and each can run on its own
			/// ESyncTrailInterval.
			/// </summary>
			Panier,
			Historique,
			Contact,
			Usager,
			DI,
			Intervention,
			Devis,
			Document,
			Tache,
			SousIntervention,
			Releve,
			Complement,
			MesDevis,
			LigneCommandeAchat,
			DemandeAchat,
			Pointage,
			// The spelling the time-entry list uses for Pointage (same trail).
			Pointages = Pointage
		}

		/// <summary>
		/// Frequence de synchro
		/// </summary>
		public enum ESyncTrailInterval
		{
			// En minutes
			Short = 5,
			Quarter = 15,
			Hour = 60,
			Day = 1440,
			Week = 10080,
			TwoWeeks = 20160,
			Month = 43200
		}

		/// <summary>
		/// Precision du rapport de modification
		/// </summary>
		public enum ENiveauModifRapport
		{
			/// <summary>
			/// Technicien
			/// </summary>
			utilisateur,
			/// <summary>
			/// Admin serv, superviseur
			/// </summary>
			service,
			/// <summary>
			/// Admin site
			/// </summary>
			site,
			/// <summary>
			/// SuperAdmin
			/// </summary>
			application,
			// The spellings the time-entry forms use for utilisateur: only the connected user's own entries stay editable.
			Nul = utilisateur,
			PointageUtilisateurConnecte = utilisateur
		}

		/// <summary>
		/// Mode signature
		/// </summary>
		public enum EModeSignature
		{
			/// <summary>
			/// Aucun means no signature is taken; the other two name who signs.
			/// </summary>
			Aucun,
			Technicien,
			Client,
			/// <summary>
			/// The modes are added up as they are captured (ModeCaptured |= mode): Both is the two
			/// signers; the other names are the spellings the app uses. VISUALISATION opens a signed
			/// report with nothing left to sign.
			/// </summary>
			Both = Technicien | Client,
			RIEN = Aucun,
			INTERVENANT = Technicien,
			CLIENT = Client,
			NORMAL = Aucun,
			VISUALISATION = Both
		}

		/// <summary>
		/// Mode inventaire
		/// </summary>
		public enum InventaireMode
		{
			MANUAL,
			SCAN,
			LIST
		}

		/// <summary>
		/// Etat de l'inventaire
		/// </summary>
		public enum InventaireState
		{
			NOT_STARTED,
			RUNNING,
			ENDED,
			UNKNOWN
		}
	}

	/// <summary>
	/// Local storage for the app's own state: context, sessions, configuration, pending saves and
	/// filters.
	/// </summary>
	public interface IAppDataManager
	{
		#region Context
		ModelContextState LoadContext();
		void SaveContext(ModelContextState context);
		#endregion

		#region Sessions
		List<SessionUserState> LoadSessions();

		void SaveSession(SessionUserState session);

		void DeleteSession(SessionUserState session);

		void ClearDataSession(SessionUserState session);
		#endregion

		#region Config (pour la session courante)
		IDictionary<string, string> GetConfigProperties();
		IDictionary<string, string> GetOptions();

		void SaveConfig(IDictionary<string, string> config);
		void SaveOptions(IDictionary<string, string> options);
		void SaveCommonConfig(IDictionary<string, string> config); //config commune aux clones
											   #endregion

		#region DataState
		/// <summary>
		/// Stores an edit that has not yet been sent. GetSaveStates hands back copies, so a caller
		/// changing one entry does not change what another caller sees.
		/// </summary>
		void SaveState(SaveState saveState);
		// cette fonction doit renvoyer une deepcopy pour éviter que plusieurs accesseurs accèdent au même en-cours
		// cf drop dans panier
		Dictionary<string, SaveState> GetSaveStates();

		void ResetSaveStates();

		void RemoveSaveStates(List<SaveState> states);
		#endregion

		#region Filtres
		void ResetFiltres(bool all);
		List<Filtre> GetFiltres();
		void SaveFiltre(Filtre filtre);
		void SaveFiltres(List<Filtre> filtres);
		void RemoveFiltres(List<Filtre> filtres);

		void SaveFiltresRecap(List<Filtre> filtres);
		void RemoveFiltresRecap(List<Filtre> filtres);
		#endregion

		void ResetCache(bool allowResetOnCurrentUser = true);
	}

	//il ne faut pas hériter cette interface
	public interface ISQLToolBox
	{
		List<DomainObject> QueryRows(string shapeType, string query);

		List<T> QueryDataGeneric<T>(string query) where T: new ();

		void CloseSQLiteConnection();

		/// <summary>
		/// Tells whether the local database structure must be rebuilt before use.
		/// </summary>
		bool IsRegenNeeded();

		void ForceStructureRegeneration();

		void UpdateZenriVanInfos();

		void ResetDatabase();

		void RestoreBackup();

		void TruncateTable(string shapeType);
	}

	public interface IDataManager
	{
		bool Save(DomainObject o);
		bool Delete(DomainObject o, string operationType="");
		int GetCount(Filtre filtre);
		bool Has(Filtre filtre, int nbMin=1);
		bool Has(string shapeType);
		// on est obligé d'avoir un class constraint pour T, new() (new impossible, comportement non défini), on ajoute un override dans chaque que l'on utilise T
		List<T> GetObjects<T>(Filtre filtre, int nb=0) where T : DomainObject;
		List<T> GetObjects<T>(string shapetype, int nb = 0) where T : DomainObject;
		List<DomainObject> GetObjects(Filtre filtre, int nb = 0);
		T GetObject<T>(string shapetype, string id) where T : DomainObject;
		T GetObject<T>(Filtre filtre) where T : DomainObject;
		/// <summary>
		/// Sauvegarde les objects passés en paramètres
		/// </summary>
		/// <returns>une liste d'objets ayant des contraintes rompus en base sinon null</returns>
		EvrenixServiceResult SaveObjects(List<DomainObject> objects);
		EvrenixServiceResult RunOperation(string operationId, OperationState parameters);
		EvrenixServiceResult RunOperation(string operationId, OperationState parameters, List<string> requiredFiles);
		EvrenixServiceResult RunOperation(string operationId, DomainObject persistent, OperationState parameters, List<string> requiredFiles);
		/// <summary>
		/// Returns only the identifiers of the objects that match, not the objects.
		/// </summary>
		string[] GetObjectsIds(Filtre filtre); //return ModelBase.Id
	}

	public interface IDataServiceBase
	{
		void InitProx();
		bool Ping();
		bool IISService { get; }
		bool EvrenixApiUsed { get; }
		void RebuildToken();
	}

	/// <summary>
	/// Local store. Append adds rows for one shape type; with allowReplaceIfExists an existing row
	/// may be overwritten.
	/// </summary>
	public interface IOfflineDataManager : IDataManager
	{
		List<T> GetObjectsById<T> (string shapType, IEnumerable<string> ids);
		void Reset(string shapType);
		void ResetCache(bool allowResetOnCurrentUser = true);
		void Append(string shapetype, List<DomainObject> liste);
		void Append(string shapetype, List<ModelBase> liste);
		void Append(string shapetype, List<DomainObject> liste, bool async, bool allowReplaceIfExists);
		void Append(string shapetype, List<ModelBase> liste, bool async, bool allowReplaceIfExists);
		void Remove(string ShapeType, IEnumerable<ModelBase> enumerable);
		void Append(string shapetype, DomainObject model);
		void Append(string shapetype, ModelBase model);
		/// <summary>
		/// Returns the ids from the given list that are not yet stored locally, for example to know
		/// what still has to be fetched.
		/// </summary>
		List<string> NotExists(string shapeType, IEnumerable<string> ids);
	}

	public interface IOnlineDataManager : IDataManager, IDataServiceBase
	{
		/// <summary>
		/// Token sent with online requests. RefreshToken reports whether it could be renewed, and
		/// RebuildToken builds it again.
		/// </summary>
		string Token { get; }

		void RebuildToken();

		bool RefreshToken();

		bool Login();
		List<DomainObject> GetObjects (Filtre filtre, int nb=0);
		/// <summary>
		/// Paged read. page selects the window and nb is the size of each page.
		/// </summary>
		List<T> GetObjects<T>(Filtre filtre, int page, int nb);
		List<Filtre> GetFiltresRecapitulatif();
		List<string> SecurityProviders();
		List<ModelBase> GetObjectsPage(Filtre filtre, int page, int nb);

		/// <summary>
		/// Permet de récup la valeur d'une propriété sans passer par un getobjects coûteux
		/// </summary>
		T GetObjectProperty<T> (string shapetype, string id, params string[] select) where T: DomainObject;
		IDictionary<string, string> GetConfigProperties();

		/// <returns>Pour tous les projets donc pas celui des options du projet courant</returns>
		IDictionary<string, string> GetOptions();

		/// <summary>
		/// Each argument names an options group to fetch.
		/// </summary>
		IDictionary<string, string> GetOptionsGroups(params string[] v);

		RemoteFile GetFile(string fileId, string fileNom);

		/// <summary>
		/// Sauvegarde les objets passés en paramètres
		/// </summary>
		/// <returns>une liste d'objets ayant des contraintes rompus en base sinon null</returns>
		EvrenixServiceResult SaveObjects(List<SaveState> objects);

		ModelUpdateDocResult CheckLatestVersion(string version);

		bool SendLogMobilite(string from, string to, string subject, string message, string societe, List<EvrenixLogFile> files);
	}

}
