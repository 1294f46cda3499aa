/*
 * Implements the online data manager, which talks to the server through either a WCF DataService
 * client or a REST sync client, chosen from the session URL. InitProx must run first: it picks the
 * transport, builds the cached session token string and sets the shared proxy that the read and
 * push methods call. Most of these methods first renew the token expiration where that applies.
 * Reads fetch models, write embedded images to local files and convert the models to domain
 * objects. SaveObjects pushes queued save states in a fixed order, moves temporary ids to server
 * ids across the pending queue and refreshes the offline store; several other members only throw
 * NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Reflection;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.IdentityModel.Tokens.Jwt;
using core;
using data;
using service;
using dao;
using tools;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using RestSharp;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using OperationState = data.OperationState;

namespace Service
{
	/// <summary>
	/// Online implementation of IOnlineDataManager: the state of one connection lives in the proxy
	/// fields and the flags set by InitProx.
	/// </summary>
	public class ServiceDataManager : IOnlineDataManager
    {
        /// <summary>
        /// Current proxy that every server call goes through; InitProx sets it to either the WCF
        /// client or the sync client, and it stays null until then.
        /// </summary>
        protected IDataService prox = null;
        /// <summary>
        /// WCF client, set only when InitProx takes the DataService path.
        /// </summary>
        protected DataServiceClient datServiceClient;
        /// <summary>
        /// REST sync client, set only when InitProx takes the API path; Login, Ping, RefreshToken
        /// and the instance SecurityProviders read it directly.
        /// </summary>
        protected EvrenixApiSyncClient syncClient;
        /// <summary>
        /// True on the API path, and on the WCF path only when the final URL ends with
        /// DataService.svc (case-sensitive check).
        /// </summary>
        public bool IISService { get; private set; }
        /// <summary>
        /// Set by InitProx from the session URL; it selects the transport, the token expiration
        /// handling and the login protocol probe.
        /// </summary>
        public bool EvrenixApiUsed { get; private set; }
        /// <summary>
        /// True only on the API path when the URL ends with /Secure or EvrenixSecureSync; it also
        /// adds the CertificatePinning entry to the token.
        /// </summary>
        public bool SecureSync { get; private set; }

        /// <summary>
        /// Récupère les méthodes d'authentification déclarées sur l'url indiquée
        /// </summary>
        /// <param name="baseUrl">Url de base à partir de laquelle rechercher les fonctionnalités secure</param>
        /// <returns></returns>
        public static List<string> SecurityProviders(string baseUrl)
        {
            // Any failure, including a malformed URL or a network error, yields an empty list
            // rather than an exception.
            try
            {
                string uri = baseUrl;
                // The suffix checks ignore case, but Replace is case-sensitive, so a suffix
                // written in another case is left as it is.
                if (uri.EndsWith("/Secure", StringComparison.CurrentCultureIgnoreCase))
                {
                    uri = uri.Replace("/Secure", "/EvrenixBinarySync");
                }
                else if (uri.EndsWith("EvrenixSecureSync", StringComparison.CurrentCultureIgnoreCase))
                {
                    uri = uri.Replace("/EvrenixSecureSync", "/EvrenixBinarySync");
                }
                else if (!uri.EndsWith("EvrenixBinarySync", StringComparison.CurrentCultureIgnoreCase))
                {
                    uri += "/EvrenixBinarySync";
                }

                // Unlike InitProx, no /v2 segment is added here, so the providers are always
                // queried on the unversioned endpoint.
                RestClient client = new RestClient(uri);
                // Connection and read/write timeouts are both 30 seconds, in milliseconds.
                client.Timeout = 30 * 1000;
                client.ReadWriteTimeout = 30 * 1000;
                // Relative resource appended to the normalised base URL; RestSharp deserialises
                // the JSON body into a list of strings.
                RestRequest req = new RestRequest("SecurityProviders");
                var response = client.Execute<List<string>>(req);
                // A non-success status, such as 404 on a server without this feature, gives an
                // empty list.
                if (response.IsSuccessful) return response.Data;
                return new List<string>();
            }
            catch
            {
                // An empty list means both "no providers" and "call failed"; callers cannot tell
                // them apart.
                return new List<string>();
            }
        }

		/// <summary>
		/// Maps the running application's name to the application name sent in the token: two known
		/// names have their own value and every other name gets the default.
		/// </summary>
		public string ApplicationName
		{
			get
			{
				if (AppManagerAccess.Manager.ApplicationName == "EVRENIXTouchDI") return "CORIMSYNCDI"; 
				if (AppManagerAccess.Manager.ApplicationName == "EVRENIXTouchStock") return "CORIMRAPIDSTOCK";
				return "CORIMSYNC";
			}
		}

		/// <summary>
		/// Cached token string; null or empty means it must be rebuilt on the next read of Token.
		/// InitProx and RebuildToken clear it.
		/// </summary>
		private string _token = null;
        /// <summary>
        /// Builds the session descriptor lazily and caches it, so later changes to the session
        /// user, the CRC or the expiration are ignored until the cache is cleared.
        /// </summary>
        public string Token
        {
            get
            {
                // Entries are key=value pairs joined by '#'. A null session user turns each ?.
                // into null, which concatenates as empty, so the keys are still present with empty
                // values.
                if (string.IsNullOrEmpty(_token))
                {
                    // The fixed entries come first, in this order: application, user, OS platform
                    // from Xamarin.Essentials, client type, client id and application version.
                    _token = "Application="+ApplicationName+
                            "#Utilisateur=" + EvrenixServices.SessionUser?.User +
							"#OS=" + Xamarin.Essentials.DeviceInfo.Platform.ToString() +
                            "#ClientType=" + EvrenixServices.ClientType +
                            "#ClientId=" + EvrenixServices.ClientId +
                            "#Version=" + AppManagerAccess.Manager.Version;

                    // Without a server-provided CRC, the password and the platform id are sent
                    // instead; with one, only the CRC is sent and the password entry is omitted.
                    if (string.IsNullOrEmpty(EvrenixServices.TokenCRC))
                    {
                        _token += "#MotDePasse=" + EvrenixServices.SessionUser?.Mdp;
                        _token += "#PlatformId=" + AppManagerAccess.Manager?.PlatformId;
                        
                        // For SAML users a CRC is computed from license, user and today's date as
                        // yyMMdd, so the value changes daily; for a date of 5 March 2024 the
                        // suffix is 240305.
                        if (EvrenixServices.SessionUser?.Provider == "SAML")
                        {
                            _token += "#CRC=" + EvrenixUtils.HashCode(EvrenixServices.SessionUser?.License + EvrenixServices.SessionUser?.User + DateTime.Today.ToString("yyMMdd"));
                        }
                    }
                    else
                    {
                        _token += "#CRC=" + EvrenixServices.TokenCRC;
                    }

                    // The licence entry appears only when the session user has a non-empty
                    // license.
                    if (!string.IsNullOrEmpty(EvrenixServices.SessionUser?.License))
                    {
                        _token += "#Licence=" + EvrenixServices.SessionUser?.License;
                    }

                    // The expiration entry appears only when a date is set and expiration tokens
                    // are enabled; "O" is the ISO 8601 round-trip format.
                    if (EvrenixServices.DateExpirationToken > DateTime.MinValue && EvrenixServices.UseExpirationToken)
                    {
                        _token += "#Expiration=" + EvrenixServices.DateExpirationToken.ToString("O");
                    }

                    // Reflects the SecureSync flag at build time, which is why InitProx sets
                    // SecureSync before reading Token.
                    if (SecureSync) _token += "#CertificatePinning=True";
                }

                return _token;
            }
        }

        /// <summary>
        /// Allow-list for the first RunOperation overload: only these operation ids are forwarded
        /// to the server, using an exact, case-sensitive match.
        /// </summary>
        readonly string[] _operationsAdHocAutorises = new string[] { "operation.fichier.majMobilite", "operation.synchro.requetePaginee", "operation.synchro.libererRequetePaginee", "operation.ElementParc.majMobiliteSuppression", "operation.RelQteArticleMagasin.majMobilite", "operation.codeLibelle.majMobilite", "operation.RelPropriete.majMobilite" };

        public ServiceDataManager()
        {

        }

        /// <summary>
        /// Exposes the current proxy, which is null before InitProx.
        /// </summary>
        public IDataService Service { get { return prox; } }

        /// <summary>
        /// Chooses the transport from the session URL and builds the matching client. It must run
        /// before any other call, and again after the URL changes. Clearing _token first makes the
        /// token pick up the current session values.
        /// </summary>
        public virtual void InitProx()
        {
            _token = null;
            Uri uri;
            BasicHttpBinding binding;
            EndpointAddress endpointaddress;

            string url = EvrenixServices.SessionUser?.Url ?? "";
			// API mode is chosen when the URL contains corimapi or 5000, or lacks dataservice (all
			// lowercased). An empty URL has no dataservice, so it also selects API mode.
			EvrenixApiUsed = url.ToLowerInvariant().Contains("corimapi") || url.ToLowerInvariant().Contains("5000") || !url.ToLowerInvariant().Contains("dataservice");
			IISService = true;

			// WCF path: a SOAP BasicHttpBinding client to the DataService endpoint.
			if (!EvrenixApiUsed)
            {
                SecureSync = false;

                if (string.IsNullOrEmpty(url)) url = "http://localhost:35080/DataService";

                if (!url.EndsWith("DataService", StringComparison.CurrentCultureIgnoreCase))
                    url += "/DataService.svc";

                IISService = url.EndsWith("DataService.svc");
                uri = new Uri(url);

                // An https scheme gets transport security and any other scheme none. Messages are
                // limited to 64 MiB, opening times out after 10 seconds and sending after 5
                // minutes.
                binding = new BasicHttpBinding(uri.Scheme == "https" ? BasicHttpSecurityMode.Transport : BasicHttpSecurityMode.None)
                {
                    Name = "basicHttpBinding",
                    MaxReceivedMessageSize = 1024 * 1024 * 64,
                    OpenTimeout = new TimeSpan(0, 0, 10),
                    SendTimeout = new TimeSpan(0, 5, 0),
                };
                endpointaddress = new EndpointAddress(uri);
                // Goes through the virtual factory, so a subclass can supply its own client.
                datServiceClient = BuildClient(binding, endpointaddress);
                prox = datServiceClient;
            }
            else
            {
                // API path: a REST sync client, with secure mode derived from the URL suffix.
                SecureSync = false;

                // /Secure becomes /EvrenixSecureSync with pinning on; an explicit
                // EvrenixSecureSync URL keeps its form with pinning on; any other URL not already
                // ending with EvrenixBinarySync gets the v2 binary endpoint.
                if (url.EndsWith("/Secure", StringComparison.CurrentCultureIgnoreCase))
                {
                    SecureSync = true;
                    url = url.Replace("/Secure", "/EvrenixSecureSync");
                }
                else if (url.EndsWith("EvrenixSecureSync", StringComparison.CurrentCultureIgnoreCase))
                {
                    SecureSync = true;
                }
                else if (!url.EndsWith("EvrenixBinarySync", StringComparison.CurrentCultureIgnoreCase))
                {
                    url += "/v2/EvrenixBinarySync";
                }
                
                // SecureSync is already final here, so the client and the token agree on pinning.
                syncClient = BuildSyncClient(url);
                // The client receives the encoded form of the cached token string.
                syncClient.Token = BuildToken(Token);
                prox = syncClient;
            }
        }

        /// <summary>
        /// Negotiates the protocol when needed, then authenticates (protocol 2) or pings (other
        /// cases). The result is the outcome of that final call.
        /// </summary>
        public bool Login()
        {
            // Si le protocole de la session utilisateur n'a pas encore été défini 
            // et que l'on utilise evrenixApi on vérifie si v2 est disponible sur le serveur.
            if (EvrenixApiUsed && EvrenixServices.SessionUser?.Protocol < 2)
            {
                // The probe only runs when Protocol is known and below 2; a null session user or a
                // null Protocol makes the comparison false and skips it.
                RestClient client = new RestClient(syncClient.Uri);
                client.Timeout = 30 * 1000;
                client.ReadWriteTimeout = 30 * 1000;
                try
                {
                    // Probes Alive on the current sync URI, normally the /v2 endpoint.
                    var req = new RestRequest("Alive");
                    var response = client.Execute<bool>(req);

                    // v2 n'est pas disponible on revient sur la version antérieure
                    if (response.StatusCode == System.Net.HttpStatusCode.NotFound)
                    {
                        // A 404 means there is no v2: the session drops to protocol 1, the URI
                        // loses its /v2 segment and the authenticate method is turned off. A URI
                        // without /v2 is left unchanged by the Replace.
                        EvrenixServices.SessionUser.Protocol = 1;
                        syncClient.Uri = syncClient.Uri.Replace("/v2/EvrenixBinarySync", "/EvrenixBinarySync");
                        syncClient.WithAutenticateMethod = false;
                    }
                    // v2 de l'API est disponible on ajuste la session utilisateur en conséquence puis on démarre la procédure d'autentification
                    // sur ce protocole.
                    else if (response.Data)
                    {
                        // Only a body of true upgrades the session to protocol 2; any other
                        // non-404 answer leaves Protocol unchanged, and exceptions are swallowed
                        // by the empty catch.
                        EvrenixServices.SessionUser.Protocol = 2;
                    }
                }
                catch { }
            }

            // Protocol 2 uses the client's own authentication; WCF mode and protocol 1 just check
            // reachability through the proxy.
            if (EvrenixApiUsed && EvrenixServices.SessionUser?.Protocol == 2)
            {
                return syncClient.Authenticate();
            }
            else
            {
                return prox.Ping();
            }
        }

        /// <summary>
        /// Virtual factory for the sync client; it receives the SecureSync value already decided by
        /// InitProx.
        /// </summary>
        protected virtual EvrenixApiSyncClient BuildSyncClient(string uri)
        {
            return new EvrenixApiSyncClient(uri, SecureSync);
        }

        /// <summary>
        /// When an application manager exists, the token goes through EvrenixUtils.Encode and then
        /// Encode64; otherwise the raw string is returned.
        /// </summary>
        [Obsolete]
        protected virtual string BuildToken(string token)
        {
            return AppManagerAccess.Manager != null ? EvrenixUtils.Encode64(EvrenixUtils.Encode(token)) : token;
        }

        /// <summary>
        /// Virtual factory for the WCF client, called once per InitProx on the WCF path.
        /// </summary>
        protected virtual DataServiceClient BuildClient(Binding binding, EndpointAddress remoteAddress)
        {
            return new DataServiceClient(binding, remoteAddress);
        }

		/// <summary>
		/// Pre-v2 expiration handling: in API mode, once UTC now passes the stored expiration, the
		/// expiration moves one hour ahead and the token is rebuilt. It does nothing in WCF mode or
		/// before expiry.
		/// </summary>
		[Obsolete]
		protected void UpdateTokenExpiration()
        {
            if (EvrenixApiUsed && DateTime.UtcNow > EvrenixServices.DateExpirationToken)
            {
                // The new date only enters the token if UseExpirationToken is on, because Token
                // checks that flag.
                EvrenixServices.DateExpirationToken = DateTime.UtcNow.AddHours(1);
                RebuildToken();
            }
        }

        #region Noyau
        /// <summary>
        /// Méthode à utiliser pour reconstruire un token après une modification des options
        /// </summary>
        [Obsolete]
        public void RebuildToken()
        {
            // API mode clears the cache and pushes a fresh token into the sync client; reassigning
            // prox keeps it pointing at that same client.
            if (EvrenixApiUsed)
            {
                _token = null;
                syncClient.Token = BuildToken(Token);
                prox = syncClient;
            }
            else
            {
                // WCF mode turns expiration entries off for good and only clears the cache; the
                // rebuilt token is produced on the next Token read.
                EvrenixServices.UseExpirationToken = false;
                _token = null;
            }
        }

        /// <summary>
        /// Renews the sync client's credentials, then returns the result of a proxy ping. It needs
        /// the API path, because syncClient is null otherwise.
        /// </summary>
        public bool RefreshToken()
        {
            // l'expiration arrive bientôt, voyons si on peut avancer.
            if (!syncClient.Authenticated || DateTime.UtcNow.Subtract(syncClient.TokenExpirationDate).TotalDays >= 1)
                syncClient.Authenticate();
            else
                syncClient.RefreshToken();
            // The return value comes from the ping, not from the authentication or refresh call.
            return prox.Ping();
        }

        /// <summary>
        /// Keeps credentials valid before pinging: protocol 2 handles them with the sync client,
        /// and other protocols use the hourly token expiration.
        /// </summary>
        public bool Ping()
        {
            // If the token expired a day or more ago, or the client never authenticated, it
            // performs a full Authenticate. If it expired less than a day ago, it refreshes. An
            // unexpired token is left alone.
            if (EvrenixServices.SessionUser?.Protocol >= 2)
            {
                // on vérifie que la date d'expiration est encore valide
                if (!syncClient.Authenticated || DateTime.UtcNow.Subtract(syncClient.TokenExpirationDate).TotalDays >= 1)
                    syncClient.Authenticate();
                else if (syncClient.TokenExpirationDate <= DateTime.UtcNow)
                    syncClient.RefreshToken();
            }
            else
            {
                // Covers protocol 1, WCF mode and a null session user.
                UpdateTokenExpiration();
            }

            return prox.Ping();
        }

		/// <summary>
		/// Uses the sync client's current URI, so it needs the API path; the static overload then
		/// normalises that URI.
		/// </summary>
		public List<string> SecurityProviders()
		{
            return SecurityProviders(syncClient.Uri);
		}

        /// <summary>
        /// Deletion is only supported by the offline manager; online deletes go through
        /// SuppressionState entries in SaveObjects.
        /// </summary>
        public bool Delete(dao.DomainObject o, string operationType = "")
        {
            throw new NotSupportedException("Fonctionne uniquement sur le manager OffLine");
        }

        public IDictionary<string, string> GetConfigProperties()
        {
			// Renews the token expiration if needed before the server call; most read methods
			// below do the same.
			UpdateTokenExpiration();
			return prox.GetConfigProperties();
        }

        /// <summary>
        /// Returns -1 when the service reports it cannot connect or when the call throws, so -1
        /// also marks a failure.
        /// </summary>
        public int GetCount(Filtre filtre)
        {
			try
			{
                if (EvrenixServices.CanConnect)
                {
					UpdateTokenExpiration();
					return prox.GetCount(filtre.ToDataServiceFiltre());
                }
				return -1;
			}
			catch { return -1; }
        }

        /// <summary>
        /// Downloads a file and writes it to path. The returned RemoteFile always carries the id
        /// and path, but Downloaded, ContentSize and DateDownloaded are only set on success.
        /// </summary>
        public RemoteFile GetFile(string fileId, string path)
        {
			UpdateTokenExpiration();
			// Priority is fixed at 0 for files fetched this way.
			RemoteFile fichier = new RemoteFile() { FileId = fileId, FileName = path, Priority = 0 };

			try
			{
				// Exceptions from the proxy or from the file writes are swallowed, so a failure
				// returns the RemoteFile without the download fields set.
				byte[] content = prox.GetFile(fileId, path);
				// A null body leaves the file on disk untouched.
				if (content != null)
				{
                    // On force l'écriture du fichier
					if (File.Exists(path))
					{
						tools.Tools.File.Delete(path);
					}
					
					// An existing file is deleted first, so the written bytes replace it
					// completely.
					tools.Tools.File.WriteAllBytes(path, content);

                    fichier.Downloaded = true;
					fichier.ContentSize = content.Length;
					fichier.DateDownloaded = DateTime.Now;
                }
			}
			catch { }
			
			return fichier;
        }

        public List<Filtre> GetFiltresRecapitulatif()
        {
			UpdateTokenExpiration();
			return prox.GetFiltresRecapitulatif();
        }

        /// <summary>
        /// Fetches one model matching the filter, moves any embedded image to a file under the
        /// update directory, and converts the model to T using the filter's ShapeType.
        /// </summary>
        public T GetObject<T>(Filtre filtre) where T : DomainObject
        {
			UpdateTokenExpiration();
			// The filter is converted to the server's form before the call.
			var dto = prox.GetObject(filtre.ToDataServiceFiltre());

            // Expense lines carry their sub-line inline; it is stored offline on its own under
            // SousLigneDepense.
            if(dto is ModelLigneDepense && (dto as ModelLigneDepense).SousLigneDepenseDB != null)
            {
                DataManager.Offline.Append("SousLigneDepense", (dto as ModelLigneDepense).SousLigneDepenseDB);
            }
            else if (dto is ModelArticle)
            {
                if ((dto as ModelArticle).Image != null)
                {
                    // Image file name is <Id>_Image.jpeg under UpdateDirectory/Article. The bytes
                    // are then cleared from the model so that only the path is kept, and the same
                    // pattern is used for the branches below.
                    string imageDirectory = Tools.Path.Combine(AppManagerAccess.Manager.UpdateDirectory, "Article");
                    string localImage = Tools.Path.Combine(imageDirectory, (dto as ModelArticle).Id + "_Image.jpeg");
                    Tools.File.WriteAllBytes(localImage, (dto as ModelArticle).Image);
                    (dto as ModelArticle).ImagePath = localImage;
                    (dto as ModelArticle).Image = null;
                }
            }
            else if (dto is ModelElementParc)
            {
                if ((dto as ModelElementParc).Image != null)
                {
                    string imageDirectory = Tools.Path.Combine(AppManagerAccess.Manager.UpdateDirectory, "ElementParc");
                    string localImage = Tools.Path.Combine(imageDirectory, (dto as ModelElementParc).Id + "_Image.jpeg");
                    Tools.File.WriteAllBytes(localImage, (dto as ModelElementParc).Image);
                    (dto as ModelElementParc).ImagePath = localImage;
                    (dto as ModelElementParc).Image = null;
                }
            }
            else if (dto is ModelConsigneParc)
            {
                if ((dto as ModelConsigneParc).Pictogramme != null)
                {
                    string imageDirectory = Tools.Path.Combine(AppManagerAccess.Manager.UpdateDirectory, "ConsigneParc");
                    string localImage = Tools.Path.Combine(imageDirectory, (dto as ModelConsigneParc).Id + "_Pictogramme.png");
                    Tools.File.WriteAllBytes(localImage, (dto as ModelConsigneParc).Pictogramme);
                    (dto as ModelConsigneParc).PictogrammePath = localImage;
                    (dto as ModelConsigneParc).Pictogramme = null;
                }
            }
            else if (dto is ModelConsigneIntervention)
            {
                if ((dto as ModelConsigneIntervention).Pictogramme != null)
                {
                    string imageDirectory = Tools.Path.Combine(AppManagerAccess.Manager.UpdateDirectory, "ConsigneIntervention");
                    string localImage = Tools.Path.Combine(imageDirectory, (dto as ModelConsigneIntervention).Id + "_Pictogramme.png");
                    Tools.File.WriteAllBytes(localImage, (dto as ModelConsigneIntervention).Pictogramme);
                    (dto as ModelConsigneIntervention).PictogrammePath = localImage;
                    (dto as ModelConsigneIntervention).Pictogramme = null;
                }
            }
            else if (dto is ModelPersonne)
            {
                if ((dto as ModelPersonne).Photo != null)
                {
                    string imageDirectory = Tools.Path.Combine(AppManagerAccess.Manager.UpdateDirectory, "Personne");
                    string localImage = Tools.Path.Combine(imageDirectory, (dto as ModelPersonne).Id + "_Image.png");
                    Tools.File.WriteAllBytes(localImage, (dto as ModelPersonne).Photo);
                    (dto as ModelPersonne).PhotoPath = localImage;
                    (dto as ModelPersonne).Photo = null;
                }
            }

			// Any other model type is converted unchanged.
			return DomainObject.FromModel<T>(filtre.ShapeType, dto);
        }

        /// <summary>
        /// Fetches one model by shape type and id, stripping '!' characters from both ends of the
        /// id (e.g. !123! becomes 123). Unlike the filter overload, images are written only above a
        /// size threshold and only when an application manager exists.
        /// </summary>
        public T GetObject<T>(string shapetype, string id) where T : DomainObject
        {
			UpdateTokenExpiration();
			// The model is looked up by shape type and the trimmed id.
			var dto = prox.GetObjectById(shapetype, id.Trim('!'));
			if(dto is ModelLigneDepense && (dto as ModelLigneDepense).SousLigneDepenseDB != null)
			{
				DataManager.Offline.Append("SousLigneDepense", (dto as ModelLigneDepense).SousLigneDepenseDB);
			}
            else if (dto is ModelArticle)
            {
                // Article, ConsigneParc, ConsigneIntervention and Personne images are written only
                // when longer than 700 bytes; smaller ones stay inline in the model.
                if ((dto as ModelArticle).Image != null && (dto as ModelArticle).Image.Length > 700 && AppManagerAccess.Manager != null)
                {
                    string imageDirectory = Tools.Path.Combine(AppManagerAccess.Manager.UpdateDirectory, "Article");
                    string localImage = Tools.Path.Combine(imageDirectory, (dto as ModelArticle).Id + "_Image.jpeg");
                    Tools.File.WriteAllBytes(localImage, (dto as ModelArticle).Image);
                    (dto as ModelArticle).ImagePath = localImage;
                    (dto as ModelArticle).Image = null;
                }
            }
            else if (dto is ModelElementParc)
            {
                // Element images need more than 1000 bytes, and this branch also sets AvecImage.
                if ((dto as ModelElementParc).Image != null && (dto as ModelElementParc).Image.Length > 1000 && AppManagerAccess.Manager != null)
                {
                    string imageDirectory = Tools.Path.Combine(AppManagerAccess.Manager.UpdateDirectory, "ElementParc");
                    string localImage = Tools.Path.Combine(imageDirectory, (dto as ModelElementParc).Id + "_Image.jpeg");
                    Tools.File.WriteAllBytes(localImage, (dto as ModelElementParc).Image);
					(dto as ModelElementParc).AvecImage = true;
                    (dto as ModelElementParc).ImagePath = localImage;
                    (dto as ModelElementParc).Image = null;
                }
            }
            else if (dto is ModelConsigneParc)
            {
                if ((dto as ModelConsigneParc).Pictogramme != null && (dto as ModelConsigneParc).Pictogramme.Length > 700 && AppManagerAccess.Manager != null)
                {
                    string imageDirectory = Tools.Path.Combine(AppManagerAccess.Manager.UpdateDirectory, "ConsigneParc");
                    string localImage = Tools.Path.Combine(imageDirectory, (dto as ModelConsigneParc).Id + "_Pictogramme.png");
                    Tools.File.WriteAllBytes(localImage, (dto as ModelConsigneParc).Pictogramme);
                    (dto as ModelConsigneParc).PictogrammePath = localImage;
                    (dto as ModelConsigneParc).Pictogramme = null;
                }
            }
            else if (dto is ModelConsigneIntervention)
            {
                if ((dto as ModelConsigneIntervention).Pictogramme != null && (dto as ModelConsigneIntervention).Pictogramme.Length > 700 && AppManagerAccess.Manager != null)
                {
                    string imageDirectory = Tools.Path.Combine(AppManagerAccess.Manager.UpdateDirectory, "ConsigneIntervention");
                    string localImage = Tools.Path.Combine(imageDirectory, (dto as ModelConsigneIntervention).Id + "_Pictogramme.png");
                    Tools.File.WriteAllBytes(localImage, (dto as ModelConsigneIntervention).Pictogramme);
                    (dto as ModelConsigneIntervention).PictogrammePath = localImage;
                    (dto as ModelConsigneIntervention).Pictogramme = null;
                }
            }
            else if (dto is ModelPersonne)
            {
                if ((dto as ModelPersonne).Photo != null && (dto as ModelPersonne).Photo.Length > 700 && AppManagerAccess.Manager != null)
                {
                    string imageDirectory = Tools.Path.Combine(AppManagerAccess.Manager.UpdateDirectory, "Personne");
                    string localImage = Tools.Path.Combine(imageDirectory, (dto as ModelPersonne).Id + "_Image.png");
                    Tools.File.WriteAllBytes(localImage, (dto as ModelPersonne).Photo);
                    (dto as ModelPersonne).PhotoPath = localImage;
                    (dto as ModelPersonne).Photo = null;
                }
            }

			// The caller's shape type, not the model's, is passed to the conversion.
			return DomainObject.FromModel<T>(shapetype, dto);
        }

        /// <summary>
        /// Fetches only the selected properties of one object from the server and merges them into
        /// its offline copy, which must already exist because its model is used directly.
        /// </summary>
        T IOnlineDataManager.GetObjectProperty<T>(string shapetype, string id, params string[] select)
        {
			UpdateTokenExpiration();
			// The filter targets the single object whose IdentifiantId equals id, and restricts
			// the returned columns to select.
			Filtre filtre = new Filtre(shapetype);
			filtre.AddFiltreAttribute("IdentifiantId", id);
			filtre.Select = select;
			ExtendedModelBase dto = (ExtendedModelBase)prox.GetObject(filtre.ToDataServiceFiltre());

			// Loads the local copy whose model will receive the fetched values.
			var objetexistant = DataManager.Offline.GetObject<T>(shapetype, id);
			// Mise a jour de l'objet avec les proprietes recuperees
			var typeObj = objetexistant.Model.GetType();

			// Values are copied by property name through reflection onto the local model's runtime
			// type.
			foreach (var prop in dto.ExtendedProperties)
			{
				// Nested model values are skipped unless the key ends with DB, so related objects
				// are not overwritten.
				if (prop.Value != null && prop.Value.GetType().GetTypeInfo().IsSubclassOf(typeof(ModelBase)) && !prop.Key.EndsWith("DB"))
                {
                    continue;
                }
                // Domain object values are never copied.
                if (prop.Value != null && prop.Value.GetType().GetTypeInfo().IsSubclassOf(typeof(DomainObject)))
                {
                    continue;
                }

                // Keys with no matching property on the local model are ignored.
                var p = typeObj.GetRuntimeProperty(prop.Key);

                if (p != null) p.SetValue(objetexistant.Model, prop.Value);
            }

            // Stores the merged model back offline, and the re-read returns the stored version.
            DataManager.Offline.Append(shapetype, objetexistant);

            return DataManager.Offline.GetObject<T>(shapetype, id);
        }

        /// <summary>
        /// Returns only the ids of the matching objects, with the filter in server form.
        /// </summary>
        public string[] GetObjectsIds(Filtre filtre)
		{
			UpdateTokenExpiration();
			return prox.GetObjectsIds(filtre.ToDataServiceFiltre());
        }

        /// <summary>
        /// The 100 here is a page size: the call chain ends in GetObjects with page -1, so every
        /// page of 100 is fetched until a short page comes back.
        /// </summary>
        public List<T> GetObjects<T>(string shapetype, int nb = 100) where T : DomainObject
        {
            return GetObjects<T>(new Filtre(shapetype), nb);
        }

        /// <summary>
        /// Delegates with nb 0: a filter without NumRow becomes paged fetching in pages of 100,
        /// while a filter with NumRow set is fetched in one unpaged call.
        /// </summary>
        public List<DomainObject> GetObjects(Filtre filtre, int nb = 0)
        {
            return GetObjects<DomainObject>(filtre, nb);
        }

        /// <summary>
        /// Page -1 asks the full overload to walk all pages.
        /// </summary>
        public List<T> GetObjects<T>(Filtre filtre, int nb = -1) where T : DomainObject
		{
            return GetObjects<T>(filtre, -1, nb);
        }

		/// <summary>
		/// Remonte des ModelBase paginés.
		/// Attention : Point de vue spécialisé pagination phone, notamment pour les fonctions "Charger plus"
		/// Privilégier les autres méthodes pour des besoins plus génériques.
		/// </summary>
		/// <param name="filtre"></param>
		/// <param name="page"></param>
		/// <param name="nb"></param>
		/// <returns></returns>
		public List<ModelBase> GetObjectsPage(Filtre filtre, int page, int nb)
		{
			// Token expiration is renewed before the call.
			UpdateTokenExpiration();
			// The default of 100 applies only when the caller gave no size and the filter has no
			// NumRow.
			if(nb == 0 && filtre.NumRow == 0) nb = 100;
			filtre = filtre.ToDataServiceFiltre();
			return prox.GetObjectsPage(filtre, page, nb);
        }

        /// <summary>
        /// Remonte des DomainObject paginés.
        /// Attention : Point de vue spécialisé pagination phone, notamment pour les fonctions "Charger plus"
        /// Privilégier les autres méthodes pour des besoins plus génériques.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="filtre"></param>
        /// <param name="page"></param>
        /// <param name="nb"></param>
        /// <returns></returns>
        public List<T> GetObjects<T>(Filtre filtre, int page, int nb)
        {
			// Token expiration is renewed before the fetch.
			UpdateTokenExpiration();
			// After this line nb is 0 only if the filter sets NumRow.
			if(nb == 0 && filtre.NumRow == 0) nb = 100;
			List<ModelBase> models = new List<ModelBase>();
			List<ModelBase> modelsTotal = new List<ModelBase>();
			filtre = filtre.ToDataServiceFiltre();
			// nb of -1 or 0 fetches everything in a single unpaged call.
			if (nb == -1 || nb == 0)
			{
    				modelsTotal = prox.GetObjects(filtre);
			}
			else
			{
				// Page -1 walks pages from 0 until a page returns fewer than nb items. For nb 100
				// and pages of 100, 100 and 37 items, three calls give 237 models. An exact
				// multiple costs one extra call that returns an empty page.
				if(page == -1)
				{
					page = 0;
    					// Each page is appended to the running total.
    					do
    					{
    						models = prox.GetObjectsPage(filtre, page, nb);
    						modelsTotal.AddRange(models);
    						page++;
    					}
    					while (models.Count >= nb);
				}
				else
				{
					// Any other page number fetches only that page.
					models = prox.GetObjectsPage(filtre, page, nb);
					modelsTotal.AddRange(models);
				}
            }

			// The shape type comes from the converted filter; each branch casts every model to its
			// own type, so the models must match the filter's shape type.
			if (filtre.ShapeType == "LigneDepense")
            {
                DataManager.Offline?.Append("SousLigneDepense", modelsTotal.Where(arg => ((ModelLigneDepense)arg).SousLigneDepenseDB != null).Select(o => (ModelBase)((ModelLigneDepense)o).SousLigneDepenseDB).ToList());
            }
            else if (filtre.ShapeType == "Article")
            {
                // List fetches write Article, ElementParc and Consigne images under
                // SynchroDirectory, with no size threshold, unlike the single-object fetches.
                string imageDirectory = Tools.Path.Combine(AppManagerAccess.Manager.SynchroDirectory, "Article");
				foreach (ModelArticle m in modelsTotal.Where(arg => ((ModelArticle)arg).Image != null))
                {
                    string localImage = Tools.Path.Combine(imageDirectory, m.Id + "_Image.jpeg");
                    Tools.File.WriteAllBytes(localImage, m.Image);
                    m.ImagePath = localImage;
                    m.Image = null;
                }
            }
            else if (filtre.ShapeType == "ElementParc")
            {
                string imageDirectory = Tools.Path.Combine(AppManagerAccess.Manager.SynchroDirectory, "ElementParc");
				foreach (ModelElementParc m in modelsTotal.Where(arg => ((ModelElementParc)arg).Image != null))
                {
                    string localImage = Tools.Path.Combine(imageDirectory, m.Id + "_Image.jpeg");
                    Tools.File.WriteAllBytes(localImage, m.Image);
                    m.ImagePath = localImage;
                    m.Image = null;
                }
            }
            else if (filtre.ShapeType == "ConsigneParc")
            {
                string imageDirectory = Tools.Path.Combine(AppManagerAccess.Manager.SynchroDirectory, "ConsigneParc");
				foreach (ModelConsigneParc m in modelsTotal.Where(arg => ((ModelConsigneParc)arg).Pictogramme != null))
                {
                    string localImage = Tools.Path.Combine(imageDirectory, m.Id + "_Pictogramme.png");
                    Tools.File.WriteAllBytes(localImage, m.Pictogramme);
                    m.PictogrammePath = localImage;
                    m.Pictogramme = null;
                }
            }
            else if (filtre.ShapeType == "ConsigneIntervention")
            {
                string imageDirectory = Tools.Path.Combine(AppManagerAccess.Manager.SynchroDirectory, "ConsigneIntervention");
				foreach (ModelConsigneIntervention m in modelsTotal.Where(arg => ((ModelConsigneIntervention)arg).Pictogramme != null))
                {
                    string localImage = Tools.Path.Combine(imageDirectory, m.Id + "_Pictogramme.png");
                    Tools.File.WriteAllBytes(localImage, m.Pictogramme);
                    m.PictogrammePath = localImage;
                    m.Pictogramme = null;
                }
            }
            else if (filtre.ShapeType == "Personne")
            {
                // Personne photos go under UpdateDirectory, like the single-object fetches.
                string imageDirectory = Tools.Path.Combine(AppManagerAccess.Manager.UpdateDirectory, "Personne");
				foreach (ModelPersonne m in modelsTotal.Where(arg => ((ModelPersonne)arg).Photo != null))
                {
                    string localImage = Tools.Path.Combine(imageDirectory, m.Id + "_Image.png");
                    Tools.File.WriteAllBytes(localImage, m.Photo);
                    m.PhotoPath = localImage;
                    m.Photo = null;
                }
            }

			// The models are converted with the filter's shape type once every image has been
			// moved out to a file.
			List<T> results = DomainObject.FromModels<T>(filtre.ShapeType, modelsTotal);

			return results;
        }

        public IDictionary<string, string> GetOptions()
		{
			UpdateTokenExpiration();
			return prox.GetOptions();
        }

        public IDictionary<string, string> GetOptionsGroups(string[] groups)
		{
			UpdateTokenExpiration();
			return prox.GetOptionsGroups(groups);
        }

        /// <summary>
        /// Fetches a file's bytes by id with an empty path and returns them without writing to
        /// disk.
        /// </summary>
        public byte[] RetournerFichier(string id)
        {
			UpdateTokenExpiration();
			return prox.GetFile(id, string.Empty);
        }

        /// <summary>
        /// Execute une operation au niveau du datagate
        /// Le lancement d'AdHoc renvoi en principe true des lors qu'on ne tombe pas
        /// sur une exception
        /// </summary>
        /// <param name="operationId"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public EvrenixServiceResult RunOperation(string operationId, OperationState parameters)
		{
			UpdateTokenExpiration();
			// Only allow-listed operations reach the server; any other id throws, as in the
			// offline-only overloads below.
			if (_operationsAdHocAutorises.Contains(operationId))
			{
				return prox.RunOperation(operationId, parameters);
			}
			// Not-allowed operation ids end here with NotSupportedException.
			throw new NotSupportedException("Fonctionne uniquement sur le manager OffLine");
		}

        /// <summary>
        /// Operations with files are only supported by the offline manager.
        /// </summary>
        public EvrenixServiceResult RunOperation(string operationId, OperationState parameters, List<string> requiredFiles)
        {
            throw new NotSupportedException("Fonctionne uniquement sur le manager OffLine");
        }

        public EvrenixServiceResult RunOperation(string operationId, DomainObject persistent, OperationState parameters, List<string> requiredFiles)
        {
            throw new NotSupportedException("Fonctionne uniquement sur le manager OffLine");
        }

        /// <summary>
        /// Direct saves are only supported by the offline manager; online writes go through
        /// SaveObjects with SaveState entries.
        /// </summary>
        public bool Save(DomainObject o)
        {
            throw new NotSupportedException("Fonctionne uniquement sur le manager OffLine");
        }

        /// <summary>
        /// Only the SaveState overload pushes to the server.
        /// </summary>
        public EvrenixServiceResult SaveObjects(List<DomainObject> objects)
        {
            throw new NotSupportedException("Fonctionne uniquement sur le manager OffLine");
        }

        /// <summary>
        /// Sauvegarde les opérations en ligne.
        /// NE PAS IMPLEMENTER DE TRAITEMENT AVANCE (qui doivent être implementés dans InternalSaveObjects) car la session peut vite expirer dans ce cas.
        /// </summary>
        /// <param name="objects"></param>
        public EvrenixServiceResult SaveObjects(List<SaveState> objects)
		{
			// Pushes in this order: deletions, creations one at a time, then modifications in one
			// batch, then operations. States accepted by the server collect in savedStates, and
			// the finally block removes them from AppData even if an exception ends the push.
			UpdateTokenExpiration();
			// Holds the result of the last server call and is returned. It stays null when objects
			// is empty or holds only deletions.
			EvrenixServiceResult result = null;
			// Tous les Ids persistents et opérations sauvegardés pendant l'envoi des données
			List<SaveState> savedStates = new List<SaveState>();

			try
			{
				// Suppression d'abord
				var supprimes = objects.Where(x => x is SuppressionState).ToList();
				// Deletions run before everything else.
				foreach (SuppressionState s in supprimes)
				{
                    // A deletion with no server identifiant is never sent, yet it is still counted
                    // as saved, so it leaves the queue.
                    if (!string.IsNullOrEmpty(s.Identifiant))
                    {
                        prox.Delete(s);
                    }
                    // Each deletion is counted as saved once its server call returns.
                    savedStates.Add(s);
				}

                // A creation is a modification state that has no server identifiant yet.
                var creations = objects.Where(x => x is ModificationState && String.IsNullOrEmpty(((ModificationState)x).Identifiant)).ToList();
                foreach (ModificationState creation in creations)
                {
                    // Attachments with a local file wait for a good enough network: if the signal
                    // is below synchro.fichier.qualiteMinimalEnvoi (default VeryGood), the
                    // creation is skipped and stays queued. Files named signature* are always
                    // sent.
                    if (creation.Persistent is ModelRelDocumentFichier)
                    {
                        var doc = creation.Persistent as ModelRelDocumentFichier;
                        if ((int)AppManagerAccess.Manager.SignalStrenght() < (int)ConfigurationManagerAccess.Manager.GetEnumValue<ESignalStrength>("synchro.fichier.qualiteMinimalEnvoi", ESignalStrength.VeryGood) &&
                            !string.IsNullOrEmpty(doc.NomFichierLocal) && !doc.NomFichierLocal.StartsWith("signature"))
                        {
                            Diagnostic.Log(Diagnostic.ELevelLog.Info, "Pull", "Le reseau n'est pas suffisant pour envoyé le fichier " + doc.NomFichierLocal, null, true);
                            continue;
                        }
                    }
                    // Each creation goes alone, so its server id can be read from the result
                    // before the next one.
                    result = InternalSaveObjects(new[] { creation });
                    // A null result counts as failure.
                    if (result?.Resultat ?? false)
                    {
                        savedStates.Add(creation);

                        if (creation.Persistent != null && string.IsNullOrEmpty(creation.Identifiant))
						{
							// Les creations nécessitent un Id available coté serveur, il faut le changer après le PUSH
							var localId = creation.Persistent.Id;
							// The first return value is taken as the new server id.
							var newId = result.GetValeurRetour(0);
                            // The factory releases the object held under the local id and returns
                            // it, or null.
                            var obj = DomainObjectFactory.ReleaseCreatedObject(creation.ShapeType, localId, newId);

							// The old offline entry under the local id is removed before the
							// object takes the server id.
							if(obj != null)
							{
								// Transfert l'objet créé vers le offline
								DataManager.Offline.Remove(creation.ShapeType, new[] { obj.Model });
								// Mise a jour de l'Id Available
								obj.Id = newId;
                                obj.NewId = null;
                                // The quote page's factory holds the quote by its temporary id: it follows the new one.
                                if (DevisFactory.Factory.PersistentId == localId) { DevisFactory.Factory.Persistent.Id = newId; DevisFactory.Factory.PersistentId = newId; }
                            }

                            // The object is re-read from the server only when no other pending
                            // modification (attachments aside) targets the same UniqueId.
                            ModelBase objetrecupere = null;
                            // Counts pending modification states other than this one that share
                            // its UniqueId and are not attachments.
                            if (DataManager.AppData.GetSaveStates().Where(s => s.Value is ModificationState && s.Value.Id != creation.Id && !((s.Value as ModificationState).Persistent is ModelRelDocumentFichier) && (s.Value as ModificationState).Persistent?.UniqueId == creation.Persistent?.UniqueId).Count() == 0)
                            {
								// Récupération de l'objet crée (pour mettre à jour le offline)
								objetrecupere = prox.GetObjectById(obj.ShapeType, newId);
								
								//S'il n'a pas été récupéré l'objet a été supprimé on donne d'autres instructions.
								if(objetrecupere == null)
								{
									// A null re-read skips the rest of this creation, including
									// the id remapping below, but the state is already counted as
									// saved.
									continue;
								}
								
                                // Stores the server's version offline under the object's shape
                                // type.
                                DataManager.Offline.Append(obj.ShapeType, objetrecupere);
                                if(objetrecupere is ModelLigneDepense && (objetrecupere as ModelLigneDepense).SousLigneDepenseDB != null)
                                {
                                    DataManager.Offline.Append("SousLigneDepense", (objetrecupere as ModelLigneDepense).SousLigneDepenseDB);
                                }
                                
								if (obj != null)
								{
									// Attachments keep their local file name across Load, and the
									// local file is renamed to match the server file id.
									if (obj is dao.RelDocumentFichier)
									{
                                        var fichier = obj as dao.RelDocumentFichier;
                                        if (fichier != null && !string.IsNullOrEmpty(fichier.NomFichierLocal))
                                        {
                                            // The name is saved before Load and restored if Load
                                            // leaves it empty.
                                            var nom_fichier_local = fichier.NomFichierLocal;
                                            // La variable chemin est clear dans le CreateObject
                                            fichier.Load(objetrecupere);
                                            fichier.NomFichierLocal = string.IsNullOrEmpty(fichier.NomFichierLocal) ? nom_fichier_local : fichier.NomFichierLocal;
                                            // Both paths are in UpdateDirectory: with local name
                                            // photo.jpg and FichierId F1, photo.jpg is renamed to
                                            // in_F1.jpg.
                                            var fileSource = Path.Combine(AppManagerAccess.Manager.UpdateDirectory, nom_fichier_local);
                                            // Destination name is in_ + FichierId + the local
                                            // file's extension.
                                            var fileDest = Path.Combine(AppManagerAccess.Manager.UpdateDirectory, "in_" + fichier.FichierId + Path.GetExtension(nom_fichier_local));
                                            File.Move(fileSource, fileDest);
                                        }
                                        else
                                        {
                                            obj.Load(objetrecupere);
                                        }
									}
									else
									{
										obj.Load(objetrecupere);
									}
								}
                            }

							// For any attachment, the linked file record is refreshed offline with
							// the local name, and the linked document is refreshed too.
							if (obj is dao.RelDocumentFichier)
							{
                                var dtoRelDocFichier = obj as dao.RelDocumentFichier;
                                if(dtoRelDocFichier.FichierId != null)
                                {
                                    try
                                    {
                                        // Errors while refreshing the file record are swallowed
                                        // and do not stop the push.
                                        var fichier_actif = GetObject<dao.Fichier>("Fichier", dtoRelDocFichier.FichierId);
                                        ((ModelFichier)fichier_actif.Model).Nom = dtoRelDocFichier.NomFichierLocal;
                                        DataManager.Offline.Append("Fichier", fichier_actif);
                                    }
                                    catch (Exception)
                                    {


                                    }
                                }

                                // The document fetch is not inside a try, so its exceptions reach
                                // the caller, after the finally block runs.
                                if (dtoRelDocFichier.DocumentId != null)
                                    DataManager.Offline.Append("Document", GetObject<DomainObject>("Document", dtoRelDocFichier.DocumentId));
                            }

                            // Collects the pending states whose content was rewritten, so each is
                            // saved back only once.
                            List<SaveState> statesToSave = new List<SaveState>();
                            List<ModelBase> objetsToSave = new List<ModelBase>();

                            #region On remplace les references d'Ids dans le AppData
                            // Rewrites every other pending modification that still refers to the
                            // local id so it points to the server id.
                            foreach (ModificationState s in DataManager.AppData.GetSaveStates().Select(kvp => kvp.Value).Where(s => s is ModificationState && s.Id != creation.Id))
							{
								// A state whose identifiant or persistent id is the local id (or
								// already the new id) is retargeted to the server id.
								if(s.Identifiant == localId || s.Persistent?.Id == localId || s.Persistent?.Id == newId)
								{
									s.Identifiant = newId;
                                    if (!statesToSave.Contains(s))
                                    {
                                        statesToSave.Add(s);
                                    }
                                }
                                if (s.Operations != null)
                                {
                                    foreach (var op in s.Operations)
                                    {
                                        // Substring replacement in operation parameters: with
                                        // local id L12 and server id 987, the value
                                        // Intervention.L12 becomes Intervention.987.
                                        var op_params_to_replace = op.Parametres.Where(kvp => kvp.Value?.Contains(localId) ?? false).ToList();
                                        foreach (OperationParametre par in op_params_to_replace)
                                        {
                                            var new_value = par.Value.Replace(localId, newId);
                                            par.Value = new_value;
                                            if (!statesToSave.Contains(s))
                                            {
                                                statesToSave.Add(s);
                                            }
                                        }
                                    }
                                }
                                if (s.ModifiedProperties != null)
                                {
                                    foreach (var kvp in s.ModifiedProperties.Where(kvp => kvp.Value?.Contains(localId) ?? false).ToList())
                                    {
                                        if (kvp.Key == "NomFichierLocal") // Cas spécifique des NomFichierLocal qu'il ne faut pas mofidier
                                        {
                                            continue;
                                        }
                                        // The same substring replacement applies to modified
                                        // property values, except NomFichierLocal.
                                        var new_value = s.ModifiedProperties[kvp.Key].Replace(localId, newId);
                                        s.ModifiedProperties[kvp.Key] = new_value;
                                        if (!statesToSave.Contains(s))
                                        {
                                            statesToSave.Add(s);
                                        }
                                    }
                                }
                            }
							// Standalone operations in the queue get the same parameter rewriting.
							foreach (OperationState s in DataManager.AppData.GetSaveStates().Select(kvp => kvp.Value).Where(s => s is OperationState))
							{
                                var op_params_to_replace = s.Parametres.Where(kvp => kvp.Value?.Contains(localId) ?? false).ToList();
                                foreach (OperationParametre par in op_params_to_replace)
                                {
                                    var new_value = par.Value.Replace(localId, newId);
                                    par.Value = new_value;
                                    if (!statesToSave.Contains(s))
                                    {
                                        statesToSave.Add(s);
                                    }
								}
							}
							#endregion

                            #region On gère l'enregistrement des nouvelles valeurs dans le AppData
							// Rewritten states are saved to AppData and also swapped into the
							// caller's list by Id, so the later modification and operation passes
							// send the rewritten versions.
							foreach (SaveState s in statesToSave)
							{
								DataManager.AppData.SaveState(s);
								
								// Matches by state Id; states that are not in the list being
								// pushed are only saved to AppData.
								var index = objects.FindIndex(obj => obj.Id == s.Id);
                                if (index >= 0)
                                {
                                    // On maj l'objet présent dans la liste objects passée en argument, afin de ne pas écraser ces valeurs lors du break'
                                    // NOTE : sinon quand on sort d'une boucle for each et qu'on re rentre a l'intérieur on restart à 0 la boucle
                                    objects[index] = s;
                                }
							}

                            foreach (ModelBase objet in objetsToSave)
                            {
                                DataManager.Offline.Append(objet.GetType().Name.Replace("Model", ""), objet);
                            }
                            #endregion

                            // Runs the object's post-creation hook once remapping is done.
                            if (obj != null)
								obj.AfterCreated();
						}
					}
					else
					{
                        // A business rejection (no exception text) marks the state in error, lets
                        // element shapes react, and stops the whole push at once. The finally
                        // block still removes the states pushed so far.
                        if(string.IsNullOrEmpty(result.Exception))
                        {
                            SetErreur(creation, result);

                            if (result.OperationMessages?.Count > 0)
                                HandleFailedSyncData(creation, result);
                            // Later creations, modifications and operations are not sent in this
                            // call.
                            return result;
                        }
                        // With exception text, the creation is only logged, stays queued and the
                        // loop goes on.
                        Diagnostic.Log(Diagnostic.ELevelLog.Warn, "SaveNewObject", creation.ShapeType + " - " + creation.UniqueId + " - " + creation.Libelle, null, true);
                    }
				}
				
				// Modifications are the remaining modification states, excluding every creation,
				// including creations skipped for weak signal.
				var majs = objects.Where(x => x is ModificationState).Cast<ModificationState>().Except(creations.Cast<ModificationState>());
                if (majs.Count() > 0)
				{
					// Sent as one batch, so they succeed or fail together.
					result = InternalSaveObjects(majs);
					if (result?.Resultat ?? false)
					{
						savedStates.AddRange(majs);
					}
                    else
                    {
                        // A business rejection marks each state in error, while an exception is
                        // only logged; in both cases the states stay queued.
                        if(string.IsNullOrEmpty(result.Exception))
                        {
                            foreach (ModificationState m in majs)
                            {
                                SetErreur(m, result);
                            }
                        }
                        else
                        {
                            Diagnostic.Log(Diagnostic.ELevelLog.Warn, "UpdateObject", String.Format("Nb : {0}", majs.Count()), null, true);
                        }
                    }
				}

				// Traitement des operations
				var ops = objects.OfType<OperationState>().ToList();
				// Operations run only if the last creation or modification call succeeded, or if
				// no such call was made.
				if (ops.Count > 0)
				{
					// A null result here means no creation or modification was sent, and it counts
					// as success.
					if (result?.Resultat ?? true)
					{
						foreach (OperationState s in ops)
						{
							// Each operation is sent on its own; a failure does not stop the later
							// ones.
							result = prox.RunOperation(s.Operation, s);
							if (result?.Resultat ?? false)
							{
                                savedStates.Add(s);

                                #region CUSTOM MOBILITY
                                // After an element move, every element whose CodeParc starts with
                                // the returned value (a LIKE-style pattern with %) is fetched
                                // online and stored offline.
                                if (s.Operation.Contains("ElementParcWeb.deplacer"))
                                {
                                    if (!string.IsNullOrEmpty(result.ValeurRetour))
                                    {
                                        // The filter matches CodeParc values that begin with the
                                        // returned value.
                                        var filtre = new Filtre("ElementParc");
                                        filtre.AddFiltreAttribute("CodeParc", (result.ValeurRetour + "%"));
                                        DataManager.Offline.Append(filtre.ShapeType, DataManager.Online.GetObjects(filtre));
                                    }
                                }
                                else if (s.Operation.Contains("operation.elementParc.transfertReparableAtelierMobilite"))
                                {
                                    // After a workshop transfer, the intervention whose id was
                                    // returned is fetched and stored offline.
                                    if (!string.IsNullOrEmpty(result.ValeurRetour))
                                    {
                                        var filtreTransfert = new Filtre("Intervention");
                                        filtreTransfert.AddFiltreAttribute("Id", result.ValeurRetour);
                                        DataManager.Offline.Append(filtreTransfert.ShapeType, DataManager.Online.GetObjects(filtreTransfert));

                                        // The third parameter is split on '.', and its second
                                        // segment, when present, is the id of another intervention
                                        // to refresh; for example Intervention.456 gives 456.
                                        var paramsurDemande = s.Parametres[2].Value;
                                        // The second segment of the split is used as the id.
                                        var separated = paramsurDemande.Split('.');

                                        if(separated.Length > 1)
                                        {
                                            var interventionDemandeId = separated[1];
                                            var filtreDemande = new Filtre("Intervention");
                                            filtreDemande.AddFiltreAttribute("Id", interventionDemandeId);
                                            DataManager.Offline.Append(filtreDemande.ShapeType, DataManager.Online.GetObjects(filtreDemande));
                                        }
                                    }
                                }
								#endregion
							}
							else
							{
								// A failed operation is not marked in error and stays queued, but
								// the returned result reports failure.
								result.Resultat = false;
							}
						}
					}
					else
					{
                        // When earlier pushes failed, every operation is marked in error with that
                        // failing result and none is sent.
                        foreach (OperationState m in ops)
                        {
                            SetErreur(m, result);
                        }
					}
				}
            }
            finally
            {
                // Supprime tous les SaveStates qui ont été valables et envoyés au serveur
                DataManager.AppData.RemoveSaveStates(savedStates);
            }

			// Returns the last server result, which may reflect an earlier failure or be null.
			return result;
        }

        /// <summary>
        /// Sends a diagnostic log with attachments through the proxy; any exception gives false.
        /// </summary>
        public bool SendLogMobilite(string from, string to, string subject, string message, string societe, List<EvrenixLogFile> files)
        {
            try
            {
                // Unlike most calls here, no token expiration renewal is done first.
                return prox.SendLogMobilite(from, to, subject, message, societe, files);
            }
            catch (Exception)
            {

                return false;
            }
        }
        
        /// <summary>
        /// Asks the server about newer versions, after renewing the token expiration if needed.
        /// </summary>
        public ModelUpdateDocResult CheckLatestVersion(string version)
        {
			UpdateTokenExpiration();
			return prox.CheckLatestVersion(version);
        }

        /// <summary>
        /// Récupere un object Shape pour pouvoir effectuer les traitements associés
        /// doit pouvoir etre recupere par GetObject r1.GetObject<T>(o.Identifiant);
        /// </summary>
        /// <param name="failedSyncData"></param>
        private void HandleFailedSyncData(ModificationState failedSyncData, EvrenixServiceResult serverResult)
        {
            // Only ElementParc has a handler for failed creations; other shapes are logged at
            // debug level.
            switch (failedSyncData.ShapeType)
            {
                case "ElementParc":
					ParcFactory.Factory.OnFailedSyncData(failedSyncData, serverResult);
                    break;
                default:
                    Diagnostic.Log(Diagnostic.ELevelLog.Debug, "HandleFailedSyncData/" + failedSyncData.ShapeType, "Shapetype non géré", null, true);
                    break;
            }
        }

        /// <summary>
        /// Marks a save state as failed with an HTML-like description, reports it to App Center and
        /// persists it in AppData.
        /// </summary>
        private void SetErreur(SaveState action, EvrenixServiceResult result)
        {
            // The error flag is set even when result is null.
            action.Erreur = true;
            if (result != null)
			{
				// The description is reset only when there is a result; a null result keeps any
				// earlier text.
				action.DesriptionErreur = "";

                if (!string.IsNullOrEmpty(result.MessageRetour))
				{
                    action.DesriptionErreur += result.MessageRetour + "<br/>";
                }

                if (!string.IsNullOrEmpty(result.Exception))
                {
                    action.DesriptionErreur += result.Exception.Trim() + "<br/>";
                }

				// Each error body is added, followed by its causes when any exist.
				foreach (var msg in result.OperationMessages ?? new List<OperationMessage>())
				{
					if(msg.Errors != null)
					{
						foreach(var err in msg.Errors)
						{
							action.DesriptionErreur += err.Corps + "<br/>";
							// Cause avec doublons
							if(err.Causes.Count > 0)
							{
								// Aggregate folds the causes pairwise: for causes a and b, the
								// result is " - a<br/>b"; a third cause c gives " - -
								// a<br/>b<br/>c".
								action.DesriptionErreur += err.Causes.Aggregate((n, j) => " - " + n + "<br/>" + j);
								action.DesriptionErreur += "<br/>";
							}
						}
					}
				}
            }

			// 1.1.40014 Envoi au serv
			Crashes.TrackError(null, new Dictionary<string, string> { { "descriptionErreur", action.DesriptionErreur } });

            // Persisting keeps the error flag and description on the queued state.
            DataManager.AppData.SaveState(action);
        }

        /// <summary>
        /// Sends modification states in one server call and then refreshes each affected object
        /// offline. It is used by SaveObjects both for single creations and for the modification
        /// batch.
        /// </summary>
        private EvrenixServiceResult InternalSaveObjects(IEnumerable<ModificationState> objects)
		{
			UpdateTokenExpiration();

			// Stripped copies are sent instead of the queued states.
			List<ModelBase> modifications = new List<ModelBase>();
			foreach (ModificationState ms in objects)
			{
				// Copies only the metadata, the modified properties and the operations; Persistent
				// is not sent.
				var objetModifie = new ModificationState();
				objetModifie.DateCreation = ms.DateCreation;
				objetModifie.DateModif = ms.DateModif;
				objetModifie.Id = ms.Id;
				objetModifie.Identifiant = ms.Identifiant;
				objetModifie.Libelle = ms.Libelle;
				objetModifie.OperationType = ms.OperationType;
				objetModifie.ShapeType = ms.ShapeType;
				objetModifie.UserModifId = ms.UserModifId;

				// NOTE On ne push jamais persistent pour les modification quelque soit le format,il n'y a donc aucune raison de l'envoyer au serveur.
				// dans le cas de modif de personnel il n y a pas de format

				objetModifie.ModifiedProperties = ms.ModifiedProperties;
                // Operations are copied via getCopieOperation, which may also drop their
                // Persistent.
                objetModifie.Operations = ms.Operations.Select(op => getCopieOperation(op)).ToList();

				modifications.Add(objetModifie);
			}

            // One call for the whole batch; the result applies to all of them.
            var result = prox.SaveObjects(modifications);

			// The offline refresh runs whatever the result was.
			foreach (ModificationState ms in objects)
			{
				// Récupération de l'objet modifier pour mise a jour de l'offline
				if (!string.IsNullOrEmpty(ms.Identifiant))
				{
					// Re-fetches only when no other pending modification targets the same
					// identifiant; creations have none, so they are skipped here and handled by
					// the caller.
					if (DataManager.AppData.GetSaveStates().Where(s => s.Value is ModificationState && s.Value.Id != ms.Id && (s.Value as ModificationState).Identifiant == ms.Identifiant).Count() == 0)
                    {
                        var objetRecupere = prox.GetObjectById(ms.ShapeType, ms.Identifiant);
						//S'il n'a pas été récupéré l'objet a été supprimé on donne d'autres instructions.
						if (objetRecupere != null)
						{
							DataManager.Offline.Append(ms.ShapeType, objetRecupere);
                            if(objetRecupere is ModelLigneDepense && (objetRecupere as ModelLigneDepense).SousLigneDepenseDB != null)
                            {
                                DataManager.Offline.Append("SousLigneDepense", (objetRecupere as ModelLigneDepense).SousLigneDepenseDB);
                            }
                        }
					}
				}

				// Local files attached to operations are deleted only after a successful push.
				if (result != null && result.Resultat)
				{
					foreach (OperationState op in ms.Operations)
					{
						releaseOperation(op);
					}
				}

                // Mise a jour de l'objet modifie avec les valeurs de Model

                var obj = DomainObject.FromModel<DomainObject>(ms.ShapeType, ms.Persistent);
                // The post-modification hook runs on a domain object built from the queued
                // Persistent, for every state and whatever the result.
                if (obj != null)
                    obj.AfterModification();
            }

            return result;
        }

        /// <summary>
        /// Libere les fichiers de parametre
        /// </summary>
        /// <param name="op"></param>
        private void releaseOperation(OperationState op)
        {
            // Deletes local files referenced by file parameters; a missing or empty path is
            // skipped.
            foreach (OperationParametre p in op.Parametres)
            {
                // l'operation ou l'object est eligible a recuperer des fichiers
                if (p is FileParametre)
                {
                    FileParametre fparm = (FileParametre)p;
                    // Parameters without a path, or whose file is already gone, are left alone.
                    if (!string.IsNullOrEmpty(fparm.Path))
                    {
                        if (System.IO.File.Exists(fparm.Path))
                        {
                            tools.Tools.File.Delete(fparm.Path);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fonction à utiliser pour enregistrer les copies des opérations avant envoi sur le réseau
        /// </summary>
        /// <param name="op"></param>
        /// <returns></returns>
        private OperationState getCopieOperation(OperationState op)
        {
            // Builds the copy of an operation that is sent over the network, so the queued
            // original is not changed.
            OperationState opModifiee = new OperationState();
            opModifiee.BoPersistent = op.BoPersistent;
            opModifiee.DateCreation = op.DateCreation;
            opModifiee.Id = op.Id;
            opModifiee.Libelle = op.Libelle;
            opModifiee.OperationType = op.OperationType;
            opModifiee.Persistent = op.Persistent;
            opModifiee.UserModifId = op.UserModifId;

            opModifiee.Flag = op.Flag;
            opModifiee.Operation = op.Operation;
            // Each parameter becomes a plain OperationParametre with only Formatter, Nom and
            // Value, so subtype data such as file paths is not carried over.
            opModifiee.Parametres = op.Parametres.Select(p => new data.OperationParametre { Formatter = p.Formatter, Nom = p.Nom, Value = p.Value }).ToList();

            // Persistent is dropped when there are no parameters or when the first parameter uses
            // the persistent batch formatter.
            if(opModifiee.Persistent != null && (opModifiee.Parametres.Count == 0 || opModifiee.Parametres[0].Formatter == "evrenix.antenna.batch.CPersistentBatchParam,evrenix.antenna.business"))
            {
                opModifiee.Persistent = null;
            }

            return opModifiee;
        }

        /// <summary>
        /// Existence checks are only supported by the offline manager.
        /// </summary>
        public bool Has(Filtre filtre, int limit = 1)
        {
            throw new NotSupportedException("Fonctionne uniquement sur le manager OffLine");
        }

        /// <summary>
        /// Always throws NotSupportedException; shape-level checks are offline only.
        /// </summary>
        public bool Has(string shapeType)
        {
            throw new NotSupportedException("Fonctionne uniquement sur le manager OffLine");
        }
		#endregion
	}
}
