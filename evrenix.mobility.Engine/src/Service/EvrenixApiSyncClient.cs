/*
 * Sends the app's data-service calls to a REST server with RestSharp, under one of three token
 * schemes. Each call builds its request with BackwardsCompatibility(methodName, ...), which picks
 * the route and auth headers from WithAutenticateMethod, EvrenixServices.UseExpirationToken and
 * SecureSync. Execute or DownloadData then pass the request through
 * BackwardsCompatibility(request), which in secure mode packs every parameter into one encoded
 * octet-stream body on the "Call" route. Small replies are read by RestSharp's typed Execute, and
 * binary payloads go through DeserializeObject, which decodes them first in secure mode.
 * Authenticate and RefreshToken store a JWT through ReadToken, and Ping writes negotiated protocol
 * values into EvrenixServices and may switch token mode and retry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.ServiceModel;
using System.IdentityModel.Tokens.Jwt;
using Microsoft.IdentityModel.Tokens;
using Newtonsoft.Json;
using RestSharp;
using data;
using service;
using tools;
using core;

namespace Service
{
    /// <summary>
    /// Both RestClients share one CookieContainer, so a refresh-token cookie stored by ReadToken
    /// goes out with later calls on either client.
    /// </summary>
    public class EvrenixApiSyncClient : IDataService
    {
        /// <summary>
        /// Set only by the constructor. It selects the encoded "Call" route, the form of request
        /// bodies and the decoding of responses.
        /// </summary>
        public bool SecureSync { get; private set; }
        /// <summary>
        /// Becomes true once ReadToken accepts a JWT; nothing in this class sets it back to false.
        /// </summary>
        public bool Authenticated { get; private set; } = false;

        /// <summary>
        /// Starts null, so the constructor's assignment of Uri differs from it and pushes the
        /// address to both clients.
        /// </summary>
        string baseUri = null;

        public string Uri
        {
            get
            {
                return baseUri;
            }
            // The internal setter writes the new address to both clients, and only when it differs
            // from the current one. new System.Uri throws on a null or relative value.
            internal set
            {
                //Rebuild client with new uri if necessary
                if (value != baseUri)
                {
                    baseUri = value;
                    _restClient.BaseUrl = new System.Uri(value);
                    _restClientFile.BaseUrl = new System.Uri(value);
                }
            }
        }

        /// <summary>
        /// Legacy token, used only when WithAutenticateMethod is false: sent as a headerToken
        /// header, or appended to the route as methodName/Token.
        /// </summary>
        public string Token { get; set; }

        /// <summary>
        /// Filled by ReadToken and sent as "Bearer " + value by RefreshToken and by bearer-scheme
        /// requests.
        /// </summary>
        public string BearerToken { get; set; }

        /// <summary>
        /// UTC ValidTo of the last JWT read. It stays DateTime.MinValue until a token's lifetime
        /// parses.
        /// </summary>
        public DateTime TokenExpirationDate { get; private set; } = DateTime.MinValue;

        /// <summary>
        /// Defaults to true, which selects the bearer scheme in BackwardsCompatibility(string) and
        /// token refresh in Ping.
        /// </summary>
        public bool WithAutenticateMethod { get; internal set; } = true;

        /// <summary>
        /// _restClient carries regular calls without decompression. _restClientFile is used by
        /// DownloadData only when compress is true.
        /// </summary>
        protected RestClient _restClient = null;
        protected RestClient _restClientFile = null;
        protected JsonSerializer _serializer = new JsonSerializer();
        protected CookieContainer cookieContainer = new CookieContainer();

        /// <summary>
        /// secure defaults to false. Both clients are created with the same uri and the same cookie
        /// container.
        /// </summary>
        public EvrenixApiSyncClient(string uri, bool secure = false)
        {
            SecureSync = secure;
            _restClient = new RestClient(uri);
            _restClient.CookieContainer = cookieContainer;
            _restClientFile = new RestClient(uri);
            _restClientFile.CookieContainer = cookieContainer;
            // 300000 ms is five minutes, for both the connection and the read/write timeouts of
            // file transfers.
            _restClientFile.Timeout = 300000;
            _restClientFile.ReadWriteTimeout = 300000;
            _restClient.ConfigureWebRequest(wr =>
            {
                wr.AutomaticDecompression = DecompressionMethods.None;
            });
            _restClientFile.ConfigureWebRequest(wr =>
            {
                wr.AutomaticDecompression = DecompressionMethods.GZip;
            });
            // Runs after both clients exist, because the setter writes BaseUrl on each of them.
            Uri = uri;
        }

        /// <summary>
        /// Turns a raw response into an object, decoding it first in secure mode. On failure it
        /// pings: a server that answers means it raised an unhandled error, so
        /// InvalidOperationException is thrown with the caller's name. Otherwise the connection is
        /// reported lost and a failed EvrenixServiceResult is returned. Callers that cast that
        /// result to a dictionary or list will then throw InvalidCastException.
        /// </summary>
        protected virtual object DeserializeObject(byte[] buffer, [CallerMemberName] string methodName = "SyncClient")
        {
            try
            {
                if (SecureSync)
                {
                    //Traitement specifique pour la connexion securisee
                    buffer = AppManagerAccess.Manager?.DecodeUserData(buffer);
                }
                // When AppManagerAccess.Manager is null, the result is null and the callers' casts
                // pass that null on.
                return AppManagerAccess.Manager?.DeserializeObject(buffer) ?? null;
            }
            catch (Exception e)
            {
                // Ping can itself throw CommunicationException, which then leaves this method
                // instead of either branch.
                if (Ping())
                {
                    //Service accessible et serveur actif
                    //Erreur provenant d'une exception non gérée côté serveur
                    throw new InvalidOperationException(methodName);
                }
                else
                {
                    //Perte de la connexion avec le serveur
                    EvrenixServices.CatchServiceException(e, "", true);
                    return new EvrenixServiceResult() { Resultat = false };
                }
            }
        }

        /// <summary>
        /// POSTs the current bearer token to "RefreshToken" along with the identity headers. The
        /// shared cookie container also returns any X-Refresh-Token cookie stored earlier. It
        /// returns false on a non-OK status, and otherwise true only when the body reads as a JWT.
        /// </summary>
        internal bool RefreshToken()
        {
            var request = new RestRequest("RefreshToken");
            request.Method = Method.POST;
            request.AddHeader("Authorization", "Bearer " + this.BearerToken);
            request.AddHeader("Identity", EvrenixServices.Utilisateur);
            request.AddHeader("PlatformId", AppManagerAccess.Manager?.PlatformId);
            request.AddHeader("ClientType", AppManagerAccess.Manager?.NotificationClientType);
            request.AddHeader("Version", AppManagerAccess.Manager?.Version);

            // The resource is never "Call", so the secure rewrite in Execute leaves this request
            // unchanged.
            var response1 = Execute<string>(request);

            if (response1.StatusCode == HttpStatusCode.OK)
            {
                return ReadToken(response1);
            }

            return false;
        }

        /// <summary>
        /// Signs in with the session user's credentials. On failure it throws
        /// CommunicationException, preferring the server's EvrenixMessage header, then the
        /// WebException status, then a "Bad secret key" body, then the error text, then the status
        /// description.
        /// </summary>
        internal bool Authenticate()
        {
            var request = new RestRequest("GenerateToken");
            // If SessionUser is null, every credential field is sent as null. The Application
            // value is fixed.
            request.AddJsonBody(new ModelGetToken()
            {
                SecretKey = EvrenixServices.SessionUser?.SecretKey,
                Licence = EvrenixServices.SessionUser?.License,
                Application = "CORIMSYNC",
                Mdp = EvrenixServices.SessionUser?.Mdp,
                User = EvrenixServices.SessionUser?.User
            });
            request.Method = Method.POST;
            request.AddHeader("User", EvrenixServices.SessionUser?.User);
            request.AddHeader("PlatformId", AppManagerAccess.Manager?.PlatformId);
            request.AddHeader("ClientType", AppManagerAccess.Manager?.NotificationClientType);
            request.AddHeader("Version", AppManagerAccess.Manager?.Version);
            var response1 = Execute<string>(request);

            // An empty body counts as a failure even with status OK.
            if (string.IsNullOrWhiteSpace(response1.Content) || response1.StatusCode != HttpStatusCode.OK)
            {
                //Si null, pas de communication et l'exception explique l'erreur
                Func<Parameter, bool> selector = (x) => x.Name == "EvrenixMessage";
                var customMes = response1.Headers?.FirstOrDefault(selector)?.Value?.ToString();
                if (!String.IsNullOrEmpty(customMes))
                {
                    throw new CommunicationException(customMes);
                }
                else
                {
                    if (response1.ErrorException != null)
                    {
                        if (response1.ErrorException is WebException)
                        {
                            var status = ((WebException)response1.ErrorException).Status;
                            var err = status.ToString();

                            throw new CommunicationException(((WebException)response1.ErrorException).Status.ToString());
                        }
                        else
                        {
                            var bestszForce = response1.Content?.Contains("Bad secret key") == true;

                            if (bestszForce)
                            {
                                throw new CommunicationException("Bad secret key");
                            }

                            throw new CommunicationException(response1.ErrorException.Message);
                        }
                    }
                    else
                    {
                        throw new CommunicationException(response1.StatusDescription);
                    }
                }
            }
            // Even after an OK response, the result is false when the body is not a readable JWT.
            return ReadToken(response1);
        }

        /// <summary>
        /// response.Data is the whole body as a string. CanReadToken checks it for the compact JWT
        /// form before anything is stored.
        /// </summary>
        private bool ReadToken(IRestResponse<string> response)
        {
            var jwtHandler = new JwtSecurityTokenHandler();
            // Read JWT token lifetime from web server and adjust
            if (jwtHandler.CanReadToken(response.Data))
            {
                // Authenticated and BearerToken are set before the lifetime is parsed, so a token
                // with no readable expiry still counts as signed in.
                Authenticated = true;

                this.BearerToken = response.Data;

                // Copying the cookie into the shared container lets both clients send it on later
                // calls, including RefreshToken.
                var token = response.Cookies?.FirstOrDefault(x => x.Name == "X-Refresh-Token");
                if (token != null)
                    cookieContainer.Add(new Cookie(token.Name, token.Value, token.Path, token.Domain));

                // If parsing fails, TokenExpirationDate keeps its previous value.
                try
                {
                    var tokenInformation = jwtHandler.ReadJwtToken(this.BearerToken);
                    TokenExpirationDate = tokenInformation.ValidTo.ToUniversalTime();
                }
                catch
                {
                    //pas de date
                }

                return true;
            }
            return false;
        }

        /// <summary>
        /// Builds a request for one of three schemes. In the bearer scheme, "GetObjects" gets route
        /// GetObjects and an Authorization header unless authorizationRequired is false. With
        /// WithAutenticateMethod false and SecureSync true, it gets route "Call" with a methodName
        /// parameter and a headerToken header. With neither SecureSync nor UseExpirationToken, it
        /// gets route GetObjects/{Token}.
        /// </summary>
        protected RestRequest BackwardsCompatibility(string methodName, bool authorizationRequired = true)
        {
            // code de compatibilité des deux solutions de securité implantées
            RestRequest request;

            if (WithAutenticateMethod)
            {
                request = new RestRequest(methodName);

                request.AddHeader("Content-Type", "text/json");

                if (authorizationRequired)
                {
                    request.AddHeader("Authorization", "Bearer " + this.BearerToken);
                }
            }
            else
            {
                if (EvrenixServices.UseExpirationToken || SecureSync)
                {
                    // Ping, Negotiate and SecurityProviders keep their own routes even in secure
                    // mode, so the protocol can be set up before encoding is possible.
                    if (SecureSync && methodName != "Ping" && methodName != "Negotiate" && methodName != "SecurityProviders")
                    {
                        request = new RestRequest("Call");
                        // This parameter is GetOrPost, so the request rewrite later collects it
                        // first: the encoded array begins with the method name.
                        request.AddParameter("methodName", methodName);
                        request.AddHeader("Content-Type", "application/octet-stream");
                    }
                    else
                    {
                        request = new RestRequest(methodName);
                        request.AddHeader("Content-Type", "text/json");
                    }

                    request.AddHeader("headerToken", this.Token);
                }
                else
                {
                    request = new RestRequest(string.Format(methodName + "/{0}", Token));
                    request.AddHeader("Content-Type", "text/json");
                }
            }

            // These identity headers are added under every scheme.
            request.AddHeader("Identity", EvrenixServices.Utilisateur);
            request.AddHeader("PlatformId", AppManagerAccess.Manager?.PlatformId);
            request.AddHeader("ClientType", AppManagerAccess.Manager?.NotificationClientType);
            request.AddHeader("Version", AppManagerAccess.Manager?.Version);

            return request;
        }

        /// <summary>
        /// Forces POST. In secure mode the list object itself becomes the body value, for the
        /// request rewrite to collect and encode. Otherwise it is sent as JSON text.
        /// </summary>
        protected void AddRequestBody(RestRequest request, string parameterName, List<ModelBase> models)
        {
            request.Method = Method.POST;
            if (SecureSync)
            {
                request.AddParameter(parameterName, models, ParameterType.RequestBody);
            }
            else
            {
                request.AddParameter(parameterName, JsonConvert.SerializeObject(models), "text/json", ParameterType.RequestBody);
            }
        }

        /// <summary>
        /// Forces POST and always serialises the model to JSON. In secure mode the JSON string,
        /// rather than the object, is collected into the encoded array. Calls with a
        /// List&lt;ModelBase&gt; argument made explicitly generic, as in SaveObjects, come here
        /// rather than to the list overload.
        /// </summary>
        protected void AddRequestBody<T>(RestRequest request, string parameterName, T model)
        {
            request.Method = Method.POST;
            if (SecureSync)
            {
                request.AddParameter(parameterName, JsonConvert.SerializeObject(model), ParameterType.RequestBody);
            }
            else
            {
                request.AddParameter(parameterName, JsonConvert.SerializeObject(model), "text/json", ParameterType.RequestBody);
            }
        }

        /// <summary>
        /// Acts only when SecureSync is set and the resource is "Call".
        /// BackwardsCompatibility(string) produces that resource only when WithAutenticateMethod is
        /// false.
        /// </summary>
        protected void BackwardsCompatibility(RestRequest request)
        {
            // code de compatibilité des deux solutions de securité implantées
            if (SecureSync && request.Resource == "Call")
            {
                request.Method = Method.POST;
                var parameters = new List<object>();
                // FindAll returns a separate list, so removing items from request.Parameters
                // inside the loop does not disturb the iteration. Headers are not collected.
                foreach (var parameter in request.Parameters.FindAll(x => x.Type == ParameterType.GetOrPost || x.Type == ParameterType.QueryString || x.Type == ParameterType.RequestBody || x.Type == ParameterType.QueryStringWithoutEncode))
                {
                    parameters.Add(parameter.Value);
                    request.Parameters.Remove(parameter);
                }
                // The collected values, in the order they were added, are serialised as one array,
                // encoded and sent as the single "input" body. Query parameters therefore travel
                // inside the body, and GET calls become POST.
                request.AddParameter("input", AppManagerAccess.Manager.EncodeUserData(AppManagerAccess.Manager.SerializeObject(parameters.ToArray())), "application/octet-stream", ParameterType.RequestBody);
            }
        }

        /// <summary>
        /// Every typed call goes through here, so the secure rewrite runs exactly once before
        /// sending.
        /// </summary>
        protected IRestResponse<T> Execute<T>(RestRequest request)
        {
            BackwardsCompatibility(request);
            return _restClient.Execute<T>(request);
        }

        /// <summary>
        /// compress selects the file client, with GZip and five-minute timeouts. throwOnError is
        /// passed to RestSharp, which then throws on failure instead of returning the bytes it got.
        /// </summary>
        protected byte[] DownloadData(RestRequest request, bool compress = false, bool throwOnError = false)
        {
            BackwardsCompatibility(request);
            byte[] result = null;
            if (compress)
                result = _restClientFile.DownloadData(request, throwOnError);
            else
                result = _restClient.DownloadData(request, throwOnError);
            return result;
        }

        public virtual List<string> SecurityProviders()
        {
            // authorizationRequired is false, so no bearer header is sent.
            var request = this.BackwardsCompatibility("SecurityProviders", false);
            request.Method = Method.GET;

            try
            {
                // Appel ne provoquant pas d'évènement de refresh du token
                return Execute<List<string>>(request)?.Data;
            }
            catch
            {
                // Any exception is turned into an empty list, while a failed response with no
                // exception yields its null Data.
                return new List<string>();
            }
        }

        public virtual bool Ping()
        {
            // In secure mode without a PublicKey, the route is "Negotiate". Once Ping has stored a
            // key, even an empty one, later calls use "Ping".
            var request = this.BackwardsCompatibility(!SecureSync || EvrenixServices.PublicKey != null ? "Ping" : "Negotiate");
            request.Method = Method.GET;

            var response = Execute<bool>(request);

            if (string.IsNullOrWhiteSpace(response.Content) || response.StatusCode != HttpStatusCode.OK)
            {
                //Si null, pas de communication et l'exception explique l'erreur
                Func<Parameter, bool> selector = (x) => x.Name == "EvrenixMessage";
                var customMes = response.Headers?.FirstOrDefault(selector)?.Value?.ToString();

                if (!string.IsNullOrEmpty(customMes))
                {
                    // On "Token expired", the bearer scheme returns the result of RefreshToken.
                    // The expiration scheme turns UseExpirationToken off, rebuilds the token and
                    // pings once more, and that second call no longer takes this branch.
                    if (response.Content.Contains("Token expired") || customMes.Contains("Token expired"))
                    {
                        if (WithAutenticateMethod)
                        {
                            return RefreshToken();
                        }
                        else if (EvrenixServices.UseExpirationToken)
                        {
                            //Plus d'utilisation de l'expiratino du token - par défaut on ne le connais pas!!!!
                            EvrenixServices.UseExpirationToken = false;
                            //Relancer le ping pour déterminer le methode de gestion du token
                            ((IDataServiceBase)DataManager.Online).RebuildToken();
                            return Ping();
                        }
                        else
                        {
                            throw new CommunicationException(customMes);
                        }
                    }
                    else
                    {
                        throw new CommunicationException(customMes);
                    }
                }
                else
                {
                    if (response.ErrorException != null)
                    {
                        if (response.ErrorException is WebException)
                        {
                            var status = ((WebException)response.ErrorException).Status;
                            var err = status.ToString();

                            throw new CommunicationException(((WebException)response.ErrorException).Status.ToString());
                        }
                        else
                            throw new CommunicationException(response.ErrorException.Message);
                    }
                    else
                    {
                        //Si la version du serveur et l'appli sont pas aligné, le ping retourne not found -> reconnexion permettant de prendre latest WW
                        if (response.StatusDescription.Equals("Not Found") && EvrenixServices.UseExpirationToken || response.StatusDescription.Equals("Token expired") && EvrenixServices.UseExpirationToken)
                        {
                            EvrenixServices.UseExpirationToken = false;
                            ((IDataServiceBase)DataManager.Online).RebuildToken();
                            return Ping();
                        }
                        else
                            throw new CommunicationException(response.StatusDescription);
                    }
                }
            }

            // Only a true reply is checked for the Protocol header, which is decoded into
            // query-string pairs.
            if (response.Data)
            {
                Func<Parameter, bool> selector = (x) => x.Name == "Protocol";
                var param = response.Headers?.FirstOrDefault(selector);

                if (param != null)
                {
                    var prot = AppManagerAccess.Manager.Decode(param.Value.ToString());

                    if (!string.IsNullOrEmpty(prot))
                    {
                        var parsed = EvrenixUtils.DecodeQuery(prot);
                        // A missing PublicKey is stored as an empty string, not null.
                        EvrenixServices.PublicKey = parsed.ContainsKey("PublicKey") ? parsed["PublicKey"] : "";

                        if (parsed.ContainsKey("License") && !string.IsNullOrEmpty(parsed["License"]))
                            EvrenixServices.Licence = parsed["License"];

                        // License, User and Ad overwrite the session values only when present and
                        // non-empty. Ad is converted to a bool for SessionUser.Secure.
                        if (parsed.ContainsKey("User") && !string.IsNullOrEmpty(parsed["User"]))
                            EvrenixServices.SessionUser.User = parsed["User"];

                        if (parsed.ContainsKey("Ad") && !string.IsNullOrEmpty(parsed["Ad"]))
                            EvrenixServices.SessionUser.Secure = EvrenixUtils.ConvertToBool(parsed["Ad"]);

                        ((IDataServiceBase)DataManager.Online).RebuildToken();
                    }
                }
            }
            // Returns the parsed bool, so an OK reply whose body is false gives false without
            // throwing.
            return response.Data;
        }

        public virtual bool Alive()
        {
            var request = this.BackwardsCompatibility("Alive");
            request.Method = Method.GET;

            var response = Execute<bool>(request);

            // Unlike Ping, any failure returns false and nothing is thrown.
            if (string.IsNullOrWhiteSpace(response.Content) || response.StatusCode != HttpStatusCode.OK)
                return false;
            return response.Data;
        }

        public virtual string GetServerUrl()
        {
            var request = this.BackwardsCompatibility("GetServerUrl");
            request.Method = Method.GET;

            var response = Execute<string>(request);

            if (string.IsNullOrWhiteSpace(response.Content) || response.StatusCode != HttpStatusCode.OK)
                return "";
            // Returns the raw body text rather than a deserialised value, and "" on failure.
            return response.Content;
        }

        public virtual IDictionary<string, string> GetConfigProperties()
        {

            var request = this.BackwardsCompatibility("GetConfigProperties");
            request.Method = Method.GET;
            // A null or empty buffer goes straight to DeserializeObject. The cast throws if the
            // result is not a string dictionary.
            var buffer = DownloadData(request);
            return (IDictionary<string, string>)DeserializeObject(buffer);
        }

        public virtual IDictionary<string, string> GetOptions()
        {

            var request = this.BackwardsCompatibility("GetOptions");
            request.Method = Method.GET;
            var buffer = DownloadData(request);
            return (IDictionary<string, string>)DeserializeObject(buffer);
        }

        public virtual IDictionary<string, string> GetOptionsGroups(string[] groups)
        {
            var request = this.BackwardsCompatibility("GetOptionsGroups");
            request.Method = Method.GET;
            // In secure mode the array is collected into the encoded body along with the method
            // name.
            request.AddParameter("groups", groups, ParameterType.QueryString);
            var buffer = DownloadData(request);
            return (IDictionary<string, string>)DeserializeObject(buffer);
        }

        public virtual EvrenixServiceResult RunOperation(string operationId, OperationState parameters)
        {
            var request = BackwardsCompatibility("RunOperation");
            // In secure mode the encoded array is ["RunOperation", parameters JSON, operationId],
            // in the order the values were added.
            AddRequestBody(request, "parameters", parameters);
            request.AddParameter("operationId", operationId, ParameterType.QueryString);
            byte[] buffer = null;
            try
            {
                buffer = DownloadData(request);
                if (buffer == null || buffer.Length == 0)
                    return new EvrenixServiceResult { Resultat = false };
            }
            catch (Exception ex)
            {
                // Only download errors are caught here. Exceptions raised by DeserializeObject
                // below leave the method.
                return new EvrenixServiceResult { Resultat = false, Exception = ex.Message, MessageRetour = "Erreur non gérée" };
            }
            return (EvrenixServiceResult)DeserializeObject(buffer);
        }

        public virtual ModelBase GetObject(Filtre filtre)
        {
            var request = this.BackwardsCompatibility("GetObject");
            AddRequestBody(request, "filtre", filtre);
            // Reads RawBytes from Execute rather than using DownloadData. A missing or empty body
            // gives null.
            var response = Execute<byte[]>(request);
            if (response == null || response.RawBytes == null || response.RawBytes.Length == 0)
                return null;
            return (ModelBase)DeserializeObject(response.RawBytes);
        }

        public virtual ModelBase GetObjectById(string shapetype, string id)
        {
            var request = BackwardsCompatibility("GetObjectById");
            request.Method = Method.GET;
            // In secure mode the encoded array is ["GetObjectById", shapetype, id].
            request.AddParameter("shapetype", shapetype, ParameterType.QueryString);
            request.AddParameter("id", id, ParameterType.QueryString);
            var response = Execute<byte[]>(request);
            if (response == null || response.RawBytes == null || response.RawBytes.Length == 0)
                return null;
            return (ModelBase)DeserializeObject(response.RawBytes);
        }

        public virtual string[] GetObjectsIds(Filtre filtre)
        {
            var request = BackwardsCompatibility("GetObjectsIds");
            AddRequestBody(request, "filtre", filtre);
            var buffer = DownloadData(request);
            // An empty reply gives an empty array, not null.
            if (buffer == null || buffer.Length == 0)
                return new string[] { };
            return (string[])DeserializeObject(buffer);
        }

        public virtual List<Filtre> GetFiltresRecapitulatif()
        {
            var request = BackwardsCompatibility("GetFiltresRecapitulatif");
            request.Method = Method.GET;

            var buffer = DownloadData(request);
            if (buffer == null || buffer.Length == 0)
            {
                return new List<Filtre>();
            }

            var filtres = DeserializeObject(buffer);
            List<Filtre> returnObj = new List<Filtre>();
            // DeserializeObject may return a failed EvrenixServiceResult after a lost connection,
            // and this cast then throws. Items of another type are kept as null.
            foreach (var item in (System.Collections.IList)filtres)
            {
                returnObj.Add(item as Filtre);
            }

            return returnObj;
        }

        public virtual List<ModelBase> GetObjectsPage(Filtre filtre, int page, int nb)
        {
            var request = BackwardsCompatibility("GetObjectsPage");
            AddRequestBody(request, "filtre", filtre);
            request.AddParameter("page", page, ParameterType.QueryString);
            request.AddParameter("nb", nb, ParameterType.QueryString);
            var response = Execute<byte[]>(request);
            if (response == null || response.RawBytes == null || response.RawBytes.Length == 0)
                return new List<ModelBase>();
            List<ModelBase> retour = new List<ModelBase>();
            var models = DeserializeObject(response.RawBytes);
            // Items that are not ModelBase are added as null, so the count matches the server's
            // list.
            foreach (var model in (System.Collections.IList)models)
            {
                retour.Add(model as ModelBase);
            }
            return retour;
        }

        public virtual List<ModelBase> GetObjects(Filtre filtre)
        {
            var request = BackwardsCompatibility("GetObjects");
            AddRequestBody(request, "filtre", filtre);
            var buffer = DownloadData(request);
            if (buffer == null || buffer.Length == 0)
                return new List<ModelBase>();

            var models = DeserializeObject(buffer);
            List<ModelBase> returnObj = new List<ModelBase>();

            // The same conversion as GetObjectsPage, but for the full result downloaded through
            // DownloadData.
            foreach (var item in (System.Collections.IList)models)
            {
                returnObj.Add(item as ModelBase);
            }

            return returnObj;
        }

        /// <summary>
        /// Supprime le modele passe en parametre
        /// </summary>
        public virtual bool Delete(ModelBase model)
        {
            var request = this.BackwardsCompatibility("Delete");
            AddRequestBody(request, "model", model);
            // Returns false on an empty body or a non-OK status, and otherwise the server's bool.
            var response = Execute<bool>(request);

            if (string.IsNullOrWhiteSpace(response.Content) || response.StatusCode != HttpStatusCode.OK)
                return false;
            return response.Data;
        }

        /// <summary>
        /// Sauvegarde le model passe en parametre
        /// </summary>
        public virtual bool Save(ModelBase model)
        {
            var request = this.BackwardsCompatibility("Save");
            AddRequestBody(request, "model", model);
            // The model goes through AddRequestBody<T>, so it is sent as JSON in both modes.
            var response = Execute<bool>(request);

            if (string.IsNullOrWhiteSpace(response.Content) || response.StatusCode != HttpStatusCode.OK)
                return false;
            return response.Data;
        }


        /// <summary>
        /// Sauvegarde les modeles passes en parametre
        /// </summary>
        public virtual EvrenixServiceResult SaveObjects(List<ModelBase> objects)
        {
            var request = this.BackwardsCompatibility("SaveObjects");
            // The explicit type argument sends the list as a JSON string even in secure mode.
            AddRequestBody<List<ModelBase>>(request, "objects", objects);
            byte[] buffer = null;
            try
            {
                // throwOnError is true, so transport failures arrive as exceptions. An empty reply
                // is turned into SocketException(-1) so it falls into the same branch.
                buffer = DownloadData(request, false, true);
                if (buffer == null || buffer.Length == 0)
                    throw new SocketException(-1);
                // A reply of another type gives null instead of throwing.
                return DeserializeObject(buffer) as EvrenixServiceResult;
            }
            catch (Exception ex)
            {
                // Socket failures, direct or wrapped, keep their message. Any other exception,
                // including InvalidOperationException from DeserializeObject, gives a generic
                // failure without details.
                if (ex as SocketException != null || ex.InnerException as SocketException != null)
                {
                    return new EvrenixServiceResult { Resultat = false, Exception = ex.Message, MessageRetour = "Erreur sur la requête" };
                }
                return new EvrenixServiceResult { Resultat = false, MessageRetour = "Erreur sur la requête non gérée" };
            }
        }

        public virtual byte[] GetFile(string fileId, string nom)
        {
            var request = this.BackwardsCompatibility("GetFile");
            request.Method = Method.GET;
            request.AddParameter("fileId", fileId, ParameterType.QueryString);
            request.AddParameter("nom", nom, ParameterType.QueryString);
            // DownloadData applies the secure "Call" rewrite; in secure mode the bytes are decoded.
            var buffer = DownloadData(request, true);
            if (SecureSync && buffer != null && buffer.Length > 0)
                buffer = AppManagerAccess.Manager?.DecodeUserData(buffer);
            return buffer;
        }

        public virtual ModelUpdateDocResult CheckLatestVersion(string version)
        {
            var request = this.BackwardsCompatibility("CheckLatestVersion");
            request.Method = Method.GET;
            request.AddParameter("version", version, ParameterType.QueryString);
            // RestSharp deserialises the JSON body into ModelUpdateDocResult. null means the call
            // failed.
            var response = Execute<ModelUpdateDocResult>(request);
            if (string.IsNullOrWhiteSpace(response.Content) || response.StatusCode != HttpStatusCode.OK)
                return null;
            return response.Data;
        }

        public virtual int GetCount(Filtre filtre)
        {
            var request = this.BackwardsCompatibility("GetCount");
            AddRequestBody(request, "filtre", filtre);
            var response = Execute<int>(request);

            // -1 distinguishes a failed call from a real count of zero.
            if (string.IsNullOrWhiteSpace(response.Content) || response.StatusCode != HttpStatusCode.OK)
                return -1;

            return response.Data;
        }

        public bool SendLogMobilite(string from, string to, string subject, string message, string societe, List<EvrenixLogFile> files)
        {
            var request = this.BackwardsCompatibility("SendLogMobilite");
            // AddRequestBody switches this to POST. Without SecureSync the five query values stay
            // on the URL, and the files list goes in the JSON body.
            request.Method = Method.GET;
            request.AddParameter("from", from, ParameterType.QueryString);
            request.AddParameter("to", to, ParameterType.QueryString);
            request.AddParameter("subject", subject, ParameterType.QueryString);
            request.AddParameter("message", message, ParameterType.QueryString);
            request.AddParameter("societe", societe, ParameterType.QueryString);
            AddRequestBody(request, "files", files);
            // Returns false on an empty body or a non-OK status, and otherwise the server's bool.
            var response = Execute<bool>(request);

            if (string.IsNullOrWhiteSpace(response.Content) || response.StatusCode != HttpStatusCode.OK)
                return false;

            return response.Data;
        }
    }
}
