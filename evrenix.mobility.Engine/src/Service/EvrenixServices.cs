/*
 * Static entry point for the mobile client's link to the EVRENIX synchronisation service. It keeps
 * process-wide state: cached resources, the current session, a licence override, notification
 * switching and a cached IEvrenix instance, most of it built lazily on first read.
 * ExecuteAndResult, its async form and Execute wrap each call in the same steps: check signal,
 * ping, optionally pull, run the delegate, then always raise a Stop synchro event. Any exception
 * in those steps goes to CatchServiceException, which turns it into a French user message, logs it
 * and can show it as an error toast.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using core;
using data;
using dao;
using System.Threading;
using System.ServiceModel;
using System.Net;
using tools;
using engine;
using static engine.Sync;
using evrenix.mobility.UIKit.Dialogs;

namespace service
{
    /// <summary>
    /// All members are static, so every value here is shared by the whole process until it is reset
    /// or reassigned.
    /// </summary>
    public class EvrenixServices
    {
        /// <summary>
        /// Cache behind Intervenants; null means "not built yet". ResetResources and the
        /// Intervenants setter put it back to null.
        /// </summary>
        private static Personne[] _resources = null;
        public const string LICENCE_CRAM = "AA82";
        public const string LICENCE_ALBETEC = "AE50";
        public const string ELTEMEX = "AE22";

        #region Properties

        /// <summary>
        /// Built once and then reused. When "synchro.calendrier.service" is on and the current user
        /// has a preferred service team, it holds every resource person whose team Code matches.
        /// Otherwise it holds a one-element array with the current user.
        /// </summary>
        public static Personne[] Intervenants
        {
            get
            {
                if (_resources == null)
                {
                    #region Selection pour planing

                    if (ConfigurationManagerAccess.Manager.GetBoolValue("synchro.calendrier.service"))
                    {
                        var personnes = Engine.GetPersonnesRessources();
                        if (Engine.CurrentUser != null && Engine.CurrentUser.ServiceEquipePreferentiel != null)
                        {
                            List<Personne> intervenants = new List<Personne>();
                            foreach (Personne personne in personnes)
                            {
                                // People with no preferred team are skipped. Teams are matched on
                                // Code only, so two team objects with the same Code count as the
                                // same team.
                                if (personne.ServiceEquipePreferentiel != null && personne.ServiceEquipePreferentiel.Code == Engine.CurrentUser.ServiceEquipePreferentiel.Code)
                                {
                                    intervenants.Add(personne);
                                }
                            }
                            // An empty match gives an empty array, not null, so the single-user
                            // fallback below does not apply in that case.
                            _resources = intervenants.ToArray();
                        }
                    }
                    #endregion

                    if (_resources == null)
                    {
                        _resources = new Personne[] { Engine.CurrentUser };
                    }
                }
                return _resources;
            }

            // Any assignment, whatever the value, only clears the cache so the next read rebuilds
            // it.
            set
            {
                _resources = null;
            }
        }

        /// <summary>
        /// Backing field for SessionUser. Utilisateur and Licence read this field directly and
        /// never trigger the lazy load.
        /// </summary>
        private static SessionUserState session = null;

        /// <summary>
        /// Switched by SuspendNotify/ResumeNotify. The Execute helpers turn it off for the length
        /// of a call made with notify false.
        /// </summary>
        public static bool CanNotify { get; set; }
        public static bool CanConnect
        {
            get
            {
                // Relies on the declared order of ESignalStrength: Poor and every value after it
                // count as connectable.
                return (AppManagerAccess.Manager.SignalStrenght() >= ESignalStrength.Poor);
            }
        }

        /// <summary>
        /// Returns an empty string, never null, when there is no loaded session or the session has
        /// no user.
        /// </summary>
        public static string Utilisateur { get { return (session != null && !String.IsNullOrEmpty(session.User)) ? session.User : ""; } }

        public static DateTime DateExpirationToken { get; set; } = DateTime.MinValue;

        public static bool UseExpirationToken { get; set; } = true;

        public static SessionUserState SessionUser
        {
            get
            {
                if (session == null)
                {
                    if (DataManager.AppData == null)
                        return null;

                    // Takes the first stored session whose DateLastConnexion is still
                    // DateTime.MinValue. If none matches, session stays null, so the search runs
                    // again on the next read.
                    session = DataManager.AppData.LoadSessions().Find(x => x.DateLastConnexion == DateTime.MinValue);
                }
                return session;
            }

            set
            {
                session = value;
            }
        }

        /// <summary>
        /// Stays "?" until Register sets it; UnRegister puts it back to "?".
        /// </summary>
        public static string ClientType { get; private set; } = "?";

        /// <summary>
        /// Starts as the device id; Register replaces it with the registration id and UnRegister
        /// restores the device id.
        /// </summary>
        public static string ClientId { get; private set; } = AppManagerAccess.Manager.DeviceId;


        /// <summary>
        /// Gives a hash only while the session token is dated today. The token is decoded, its
        /// "Date" value is read and compared with today in yyMMdd form. On a match it hashes
        /// session licence + user + that date string; on any mismatch or missing input it returns
        /// an empty string.
        /// </summary>
        public static string TokenCRC
        {
            get
            {
                // The licence check uses the Licence property, which can fall back to
                // configuration, but the hash itself uses SessionUser.License.
                if (SessionUser == null || String.IsNullOrEmpty(SessionUser.Token) || String.IsNullOrEmpty(Licence)) return "";
                String tk = EvrenixUtils.Decode(SessionUser?.Token);
                String tokenDate = EvrenixUtils.GetTokenValue("Date", tk);

                if (tokenDate == DateTime.Today.ToString("yyMMdd"))
                {
                    return EvrenixUtils.HashCode(SessionUser?.License + SessionUser?.User + tokenDate);
                }
                else
                {
                    return String.Empty;
                }
            }
        }

        private static String licence = null;
        /// <summary>
        /// Lookup order: the explicitly set value first, then the loaded session's licence, then
        /// the "licence" configuration value, which defaults to an empty string.
        /// </summary>
        public static String Licence
        {
            get
            {
                if (licence != null)
                    return licence;
                else return session != null && !String.IsNullOrEmpty(session.License) ? session.License : ConfigurationManagerAccess.Manager.GetValue("licence", "");
            }
            set
            {
                // Setting "" is stored as null, so an empty assignment clears the override and
                // brings back the fallback chain.
                if (value == "") value = null;
                licence = value;
            }
        }

        /// <summary>
        /// True only when the "produit" setting equals one of these two product names exactly. Any
        /// other value, including none, selects ModeService.
        /// </summary>
        public static bool ModeIndustrie { get { return ConfigurationManagerAccess.Manager.GetValue("produit", "") == "EVRENIX Progress" || ConfigurationManagerAccess.Manager.GetValue("produit", "") == "EVRENIX Express"; } }
        public static bool ModeService { get { return !ModeIndustrie; } }
        /// <summary>
        /// Always false; callers cannot switch it on.
        /// </summary>
        public static bool AvecMessagerie { get { return false; } }
        /// <summary>
        /// Builds IEvrenix through its getter, which may recreate the instance before its address
        /// is read.
        /// </summary>
        public static bool AvecIEvrenix
        {
            get 
            { 
                if (String.IsNullOrEmpty(IEvrenix.Adresse))
                {
                    return false;
                }
                else
                {
                    // IEvrenix is only available with an address configured and one of these
                    // licence codes present.
                    return IsValid("A999") || IsValid("AC32") || IsValid("TestProgress") || IsValid("TestBusiness");
                }
            }
        }

        public static String PublicKey = null;

        public static Version VersionEvrenix
        {
            get
            {
                var vp = ConfigurationManagerAccess.Manager.GetValue("versionEvrenix", "");
                if (String.IsNullOrEmpty(vp)) vp = "4.20.0.0"; // Evrenix 4.20 introduit l'utilisation des session modernes en soap 1.2
                return new Version(vp);
            }
        }

        public static Version VersionEvrenixApi
        {
            get
            {
                var vp = ConfigurationManagerAccess.Manager.GetValue("versionEvrenixApi", "");
                if (String.IsNullOrEmpty(vp)) vp = "1.1.0.0"; // Evrenix 4.20 introduit notre api et le qrcode
                return new Version(vp);
            }
        }

        /// <summary>
        /// Packs major and minor into one number. A minor of 9 or less is scaled by ten, so 4.2
        /// gives 400 + 20 = 420 and 4.20 gives 400 + 20 = 420 as well. A two-digit minor such as
        /// 4.15 gives 415.
        /// </summary>
        public static Int32 ProductVersionEvrenix
        {
            get { return VersionEvrenix.Major * 100 + (VersionEvrenix.Minor <= 9 ? VersionEvrenix.Minor * 10 : VersionEvrenix.Minor); }
        }
        #endregion

        #region Notifications

        public static void SuspendNotify()
        {
            CanNotify = false;
        }

        public static void ResumeNotify()
        {
            CanNotify = true;
        }

        #endregion

        #region Services functions

        /// <summary>
        /// Stores the client type and id first, because the token calls that follow run after they
        /// are set. Protocol 2 or later only refreshes the token. Older protocols, or no session at
        /// all (the null-conditional comparison is false), rebuild the token and then ping.
        /// </summary>
        public static void Register(string clientType, string registrationId)
        {
            ClientType = clientType;
            ClientId = registrationId;

            if (SessionUser?.Protocol >= 2)
                DataManager.Online.RefreshToken();
            else
            {
                DataManager.Online.RebuildToken();
                Ping();
            }
        }

        /// <summary>
        /// Restores the default client identity ("?" plus the device id) and then renews the token,
        /// the same way Register does.
        /// </summary>
        public static void UnRegister()
        {
            ClientType = "?";
            ClientId = AppManagerAccess.Manager.DeviceId;

            DataManager.Online.RebuildToken();
            if (SessionUser?.Protocol >= 2)
                DataManager.Online.RefreshToken();
            else
            {
                DataManager.Online.RebuildToken();
                Ping();
            }
        }

        /// <summary>
        /// Returns a user-facing message for ex and, when notify is true, shows it as an error
        /// toast in the form "action : message". The caller's action is logged unchanged. For known
        /// server replies the action is cleared, so the toast shows the message alone.
        /// </summary>
        public static string CatchServiceException(Exception ex, string action = "", bool notify = true)
        {
            var logAction = action;
            // A null exception gives "???". A WebException is reduced to the name of its Status,
            // so the comparisons below see strings such as "ConnectFailure".
            var response = ex?.Message ?? "???";
            if (ex is WebException)
                response = ((WebException)ex).Status.ToString();
            else if (ex is FaultException<ExceptionDetail>)
            {
                var detail = (FaultException<ExceptionDetail>)ex;
                var exception = detail.Detail.Message;
                var type = detail.Detail.Type;

                // A server fault that wraps an endpoint-not-found error is given the same key as a
                // local EndpointNotFoundException, so both follow one path below.
                if (type == "System.ServiceModel.EndpointNotFoundException")
                    response = "EndpointNotFoundException";
                else
                    response = exception;

                ex = detail;
            }
            else if (ex is EndpointNotFoundException)
                response = "EndpointNotFoundException";

            // Only communication, web and fault exceptions are translated. Any other exception
            // keeps its raw Message.
            if (ex is CommunicationException || ex is WebException || ex is FaultException<ExceptionDetail>)
            {
                if (response == "EndpointNotFoundException")
                {
                    // Splits an unreachable endpoint into three cases: no usable signal, the IIS
                    // service missing at the session URL, or the sync host missing at that URL.
                    if (!CanConnect)
                    {
                        response = "Aucun réseau n'est disponible pour accéder au service EVRENIX";
                        action = "";
                    }
                    else if (DataManager.Online.IISService)
                    {
                        response = "Le service EVRENIX n'est pas disponible à l'adresse " + SessionUser?.Url;
                        action = "";
                    }
                    else
                    {
                        response = "l'hote de synchronisation n'est pas disponible à l'adresse " + SessionUser?.Url;
                        action = "";
                    }
                }
                else if (response == "Mobility not found")
                {
                    response = "Aucune licence mobilité n'est disponible";
                    action = "";
                }
                else if (response == "Certificate pinning required")
                {
                    // Points the user at the secure endpoint. For example ".../EvrenixBinarySnc"
                    // becomes ".../Secure", and ".../Other" becomes ".../Other/Secure".
                    var url = SessionUser?.Url.Replace("EvrenixBinarySnc", "Secure");
                    if (!url.EndsWith("Secure", StringComparison.CurrentCultureIgnoreCase))
                        url = url + "/Secure";

                    response = "L'hote de synchonisation n'est pas disponible, veuillez utiliser l'adresse " + url;
                    action = "";
                }
                else if (response == "Not enough chips")
                {
                    response = "Il n'y a plus d'accès disponible pour votre licence";
                    action = "";
                }
                else if (response == "User not found")
                {
                    response = "Le code utilisateur saisi est erroné";
                    action = "";
                }
                else if (response == "User not resource")
                {
                    response = "L'utilisateur n'est pas coché ressource et ne peut pas utiliser l'application";
                    action = "";
                }
                else if (response == "User locked")
                {
                    response = "L'utilisateur est verrouillé";
                    action = "";
                }
                else if (response == "Bad password")
                {
                    response = "Le mot de passe saisi n'est pas le bon";
                    action = "";
                }
                else if (response == "Bad license code")
                {
                    response = "La licence utilisée ne correspond pas";
                    action = "";
                }
                else if (response == "License not valid" || response == "License not allowed")
                {
                    if (AppManagerAccess.Manager.ApplicationName == "EVRENIXTouchDI")
                        response = "La licence n'autorise pas l'utilisation du EVRENIX Tag";
                    else if (AppManagerAccess.Manager.ApplicationName == "EVRENIXTouch")
                        response = "La licence n'autorise pas l'utilisation du EVRENIX Touch";
                    else
                        response = "La licence n'autorise pas l'utilisation du produit " + AppManagerAccess.Manager.ApplicationName;

                    action = "";
                }
                else if (response == "Authentification failed")
                {
                    response = "L'autorisation a échoué";
                    action = "";
                }
                else if (response == "Waiting for user platform validation")
                {
                    response = "En attente de validation du matériel";
                    action = "";
                }
                else if (response == "PlatformId not receveid")
                {
                    response = "L'autorisation n'a pas aboutie, l'identifiant du matériel n'a pas été transmis";
                    action = "";
                }
                else if (response == "Not yet authorized")
                {
                    response = "L'utilisateur n'est pas encore autorisé";
                    action = "";
                }
                else if (response == "No longer authorized")
                {
                    response = "L'utilisateur n'est plus autorisé";
                    action = "";
                }
                else if (response == "Token expired")
                {
                    response = "Le Token de l'utilisateur a expiré";
                    action = "";
                }
                else if (response == WebExceptionStatus.ConnectFailure.ToString() || response == WebExceptionStatus.ReceiveFailure.ToString())
                {
                    response = "Aucun réseau n'est disponible pour accéder au service EVRENIX";
                }
                else if (response.ToUpper().Contains("TIMEOUT") || response.ToUpper().Contains("TIME OUT"))
                {
                    response = "Le service EVRENIX ne réponds pas";
                }
                else if (response == WebExceptionStatus.Timeout.ToString())
                {
                    response = "Le service EVRENIX ne réponds pas";
                }
                else if (response == WebExceptionStatus.NameResolutionFailure.ToString() || response == WebExceptionStatus.ProxyNameResolutionFailure.ToString())
                {
                    response = "l'hote de synchronisation n'est pas disponible.";
                }
                else if (response.ToUpper().Contains("NOTFOUND") || response.ToUpper().Contains("NOT FOUND"))
                {
                    response = "l'hote de synchronisation n'est pas disponible.";
                }
                else if (response == WebExceptionStatus.RequestProhibitedByProxy.ToString() || response == WebExceptionStatus.TrustFailure.ToString())
                {
                    response = "l'accès au service EVRENIX n'est pas autorisé par votre infrastructure";
                }
                else if (response == "Bad secret key")
                {
                    response = "La clef fournie n'est pas validée. Veuillez scanner de nouveau le QR Code de EvrenixApi.";
                }
                else if (!CanConnect)
                {
                    response = "Aucun réseau n'est disponible pour accéder au service EVRENIX";
                }
                else
                {
                    response = "Une erreur inconnue est survenue, veuillez réessayer ultérieurement";
                }
            }

            // Logs the caller's original action through logAction, even when action has been
            // cleared for the toast.
            Diagnostic.Log(Diagnostic.ELevelLog.Warn, logAction, response, ex);

            if (notify)
            {
                string message = response.UpperFirstChar();
                if (!String.IsNullOrEmpty(action))
                {
                    message = action + " : " + message;
                }
                Toast.Show(Toast.EBadge.Error, message);
            }

            return response;
        }

        /// <summary>
        /// Substring test, so several codes can sit in one licence string. With Licence "AA82AE50",
        /// IsValid("AE50") is true. A null Licence always gives false.
        /// </summary>
        public static bool IsValid(string codeLicence)
        {
            return Licence != null && Licence.Contains(codeLicence);
        }

        /// <summary>
        /// Cache behind the IEvrenix property.
        /// </summary>
        private static IEvrenix _iEvrenix = null;
        public static IEvrenix IEvrenix
        {
            get
            {
                // The instance is rebuilt whenever the configured "urlIEvrenix" no longer equals
                // its address, which picks up a changed setting.
                if (_iEvrenix == null || _iEvrenix.Adresse != ConfigurationManagerAccess.Manager.GetValue("urlIEvrenix", ""))
                {
                    _iEvrenix = new IEvrenix();
                }
                return _iEvrenix;
            }
        }

        /// <summary>
        /// Set true to SSO comm - valid only if evrenix is compatible
        /// </summary>
        public static bool SSO { get; set; }

        /// <summary>
        /// Thin pass-through to the online data layer; the result is whatever that layer returns.
        /// </summary>
        public static bool Login()
        {
            return DataManager.Online.Login();
        }

        public static bool Ping()
        {
            return DataManager.Online.Ping();
        }

        /// <summary>
        /// Same effect as assigning Intervenants: the next read rebuilds the list.
        /// </summary>
        public static void ResetResources()
        {
            _resources = null;
        }

        /// <summary>
        /// Returns default(T) without calling p when there is no usable signal, when Ping fails, or
        /// when any step throws. The finally block raises the Stop event in every one of these
        /// cases, early returns included.
        /// </summary>
        public static T ExecuteAndResult<T>(Func<T> p, bool notify = true, bool pull = true, bool? onlyDocuments = null)
        {
            // Suspended before the try so the finally block can resume it on every exit path. When
            // notify is true this method never touches CanNotify.
            if (!notify) SuspendNotify();
            try
            {
                if (!CanConnect)
                    return default(T);

                if (!Ping())
                    return default(T);

                if (pull)
                {
                    // onlyDocuments null is treated as false. The notify flag is passed on to the
                    // pull as well.
                    Engine.Pull(false, onlyDocuments ?? false, notify);
                }

                // p runs only after the pull, so it sees freshly pulled local data.
                return p();
            }
            catch (Exception ex)
            {
                string action = "Erreur sur l'appel au service de synchronisation";
                // The service message is passed to CatchServiceException with notify, so the toast
                // follows the caller's choice. The same message is also raised as an Error synchro
                // event.
                string message = CatchServiceException(ex, action, notify);
                Engine.RaiseSynchroEvent(0, action, message, SynchroEventArgs.EState.Error);
                return default(T);
            }
            finally
            {
                Engine.RaiseSynchroEvent(0, string.Empty, string.Empty, SynchroEventArgs.EState.Stop);
                if (!notify) ResumeNotify();
            }
        }

        /// <summary>
        /// Same steps as ExecuteAndResult, but p must be a task that has not been started (for
        /// example one made with new Task&lt;T&gt;(...)). Task.Start throws on a task that is
        /// already running or finished, and that exception would land in the catch below.
        /// </summary>
        public static async Task<T> ExecuteAndResultAsync<T>(Task<T> p, bool notify = true, bool pull = true, bool? onlyDocuments = null)
        {
            if (!notify) SuspendNotify();
            try
            {
                if (!CanConnect) return default(T);
                if (!Ping()) return default(T);
                if (pull)
                {
                    Engine.Pull(false, onlyDocuments ?? false, notify);
                }

                p.Start();
                T result = await p;
                if (p.IsFaulted) throw p.Exception.InnerException;
                return result;
            }
            catch (Exception ex)
            {
                string action = "Erreur sur l'appel au service de synchronisation";
                string message = CatchServiceException(ex, action, notify);
                // Unlike the sync version, both events here pass allwaysNotify false.
                Engine.RaiseSynchroEvent(0, action, message, SynchroEventArgs.EState.Error, allwaysNotify: false);
                return default(T);
            }
            finally
            {
                Engine.RaiseSynchroEvent(0, string.Empty, string.Empty, SynchroEventArgs.EState.Stop, allwaysNotify: false);
                if (!notify) ResumeNotify();
            }
        }

        /// <summary>
        /// Wraps action in a delegate that returns true and throws the result away. A null action
        /// still runs the signal check, the ping and the optional pull.
        /// </summary>
        public static void Execute(Action action = null, bool notify = true, bool pull = true, bool? onlyDocuments = null)
        {
            ExecuteAndResult(() =>
               {
                   action?.Invoke();
                   return true;
               }
               , notify, pull, onlyDocuments);
        }



        #endregion
    }
}
