using evrenix.mobility.UIKit;
using dao;
using data;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using System.Collections.Generic;

namespace core
{
	#region delegate

	/// <summary>
	/// Delegate : numéro saisi caméra ou lecteur code barre suivant config
	/// </summary>
	/// <param name="content">contenu de l'étiquette</param>
	/// <param name="format">format de l'étiquette</param>
	public delegate void ScanCapturedDelegate(string content, string format);

	/// <summary>
	/// Delegate : quitter camera ou lecteur code barre sans scanner
	/// </summary>
	public delegate void ScanCanceledDelegate();

	/// <summary>
	/// Delegate : signature numérique saisie
	/// </summary>
	public delegate void SignatureCapturedDelegate(string file, byte[] signature, data.Enums.EModeSignature modeSignature, string signataireClient, string fileName="");
	#endregion

	/// <summary>
	/// Platform services the shared code reaches through this contract: storage paths, device
	/// identity, local encryption, background work, scanning, location and session control.
	/// </summary>
	public interface IApp
	{
		string BaseDirectory { get; }
		string UpdateBaseDirectory { get; }
		string CommonSynchroDirectory { get; }
		string OldSynchroDirectory { get; }
		string SynchroDirectory { get; }
		string UpdateDirectory { get; }
		string DownloadDirectory { get; }
		string DocumentsDirectory { get; }
		string Identity { get; }
		bool AndroidNeedLocation { get; }
		int FreeStorageRemaining { get; }
		string AvailableRamMemory { get; }

		// Cryptage locale
		byte[] Encode(byte[] inputByteArray);
		/// <summary>
		/// Decode is expected to reverse Encode on the same device, so data written with one must
		/// be read back with the other.
		/// </summary>
		byte[] Decode(byte[] inputByteArray);
		byte[] EncodeUserData(byte[] data);
		/// <summary>
		/// User data has its own pair, kept apart from Encode and Decode; bytes encoded by one pair
		/// are not meant to be read by the other.
		/// </summary>
		byte[] DecodeUserData(byte[] data);

		string PlatformId { get; }
		string DeviceId { get; }
		string NotificationClientType { get; }
		string Name { get; }
		string Version { get; }
		bool ServiceWorked { get; }

		Newtonsoft.Json.JsonTextReader RecupererInfosPrerequis();

		/// <summary>
		/// Background work
		/// </summary>
		/// <param name="work">work</param>
		/// <param name="onCompleted">action on main thread to do at the end of work</param>
		void BackgroundWork(Action work, Action onCompleted = null);

		/// <summary>
		/// Native Background work
		/// </summary>
		/// <param name="work">work</param>
		/// <param name="onCompleted">action on main thread to do at the end of work</param>
		void NativeBackgroundWork(Action work, Action onCompleted, bool lockSynchro=true);

		/// <summary>
		/// Service work
		/// </summary>
		/// <param name="work">work</param>
		/// <param name="onCompleted">action on main thread to do at the end of work</param>
		void ServiceWork(Action work, Action onCompleted = null, bool lockSynchro = true);

		/// <summary>
		/// Task-returning form of BackgroundWork, for callers that await the work instead of
		/// waiting for onCompleted.
		/// </summary>
		System.Threading.Tasks.Task BackgroundWorkAsync(Action work, Action onCompleted);

		service.ESignalStrength SignalStrenght();

		void Stop();

		bool IsBackgroundMode();

		string ApplicationName { get; }

		void IEvrenix(string action, string controller, IDictionary<string, string> data);

		void IEvrenixNavigateur(string action, string controller, IDictionary<string, string> data);
		/// <summary>
		/// Kept only for existing callers; the attribute sends new code to
		/// NotificationService.Show().
		/// </summary>
		[Obsolete("Utiliser NotificationService.Show() à la place")]
		bool ProcessNotification(IDictionary<string, string> data);

		/// <summary>
		/// Scan a given code (Code barre, Code QR ...)
		/// </summary>
		/// <returns>Contenu en fonction du type de code lu</returns>
		System.Threading.Tasks.Task<string> Scanner(ScanCapturedDelegate d, ScanCanceledDelegate cancel);

		/// <summary>
		/// The result comes back only through onSuccess or onError, so callers must handle both
		/// paths. desiredAccuracy picks the source listed in ELocationAccuracy, and timeOut bounds
		/// the wait.
		/// </summary>
		void GetPosition(data.Enums.ELocationAccuracy desiredAccuracy, int timeOut, Action<LocalisationPoint> onSuccess, Action<Exception> onError);

		void ClearBackgroundAction();

		string Encode(string query);

		string Decode(string query);

		void Logout();
		void LogoutPopToRoot();

		void Login(string user);

		void InstallLocalApplication(string pathToApp);

		byte[] SerializeObject(Object o);
		/// <summary>
		/// Must read back the bytes produced by SerializeObject.
		/// </summary>
		Object DeserializeObject(byte[] stream);

		void CloseServices();
	}

	/// <summary>
	/// Reads and writes settings as strings. The typed getters return the given default when a key
	/// is absent; the overloads without a default fall back to false or 0.
	/// </summary>
	public interface IConfigurationManager
	{
		/// <summary>
		/// Raised when the configuration has been saved, so listeners can reload their values.
		/// </summary>
		event EventHandler Saved;

		/// <summary>
		/// Every personalisation value by key (keys in lower case).
		/// </summary>
		IDictionary<string, string> Personnalisations { get; }

		bool SetPersonnalisation(string key, string value);
		string GetPersonnalisation(string key);
		bool GetBoolPersonnalisation(string key, bool defaultValue = false);
		decimal GetDecimalPersonnalisation(string key, decimal defaultValue = 0);
		int GetIntPersonnalisation(string key, int defaultValue = 0);

		bool SetValue(string key, string value);

		string GetValue(string key, string defaultValue = "");

		int GetIntValue(string key);

		int GetIntValue(string key, int defaultValue);

		T GetEnumValue<T>(string key, T defaultValue) where T : struct;

		bool GetBoolValue(string key);

		bool GetBoolValue(string key, bool defaultValue);

		void ApplyConfiguration(string[] properties);

		void ClearPersonnalisation();

		void ApplyCulture(string culture);

		void ApplyPersonnalisation(string[] properties);

		void Save();
		/// <summary>
		/// Saves the settings shared by every clone of the app, while Save covers the current
		/// session only.
		/// </summary>
		void SaveCommon();

		void LoadConf();
	}
}

namespace dao
{
	/// <summary>
	/// Fields common to a purchase line and a sale line, so one screen can edit either kind.
	/// </summary>
	public interface ILigneAchatVente
	{
		Magasin Magasin { get; set; }
		Article Article { get; set; }
		RelQteArticleMagasin Stock { get; set; }
		Personne ImputationPersonne { get; set; }
		Intervention ImputationIntervention { get; set; }

		DateTime DateAchatVente { get; set; }
		UniteGestion UniteAchatVente { get; set; }
		string Libelle { get; set; }
		string ReferenceFournisseur { get; set; }
		string Note { get; set; }
		decimal Montant { get; set; }
		decimal PrixUnitaire { get; set; }
		decimal QuantiteAchatVente { get; set; }
		decimal Remise { get; set; }
		string Besoin { get; set; }
	}

	public interface IActivable
	{
		bool Actif { get; }
	}

	public interface IAvecStatut
	{
		Statut Statut { get; set; }
		SousStatut SousStatut { get; set; }
	}

	/// <summary>
	/// Receives progress messages during a long step.
	/// </summary>
	public delegate void StepEventHandler(string message);
}
