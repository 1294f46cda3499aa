/*
 * Drives the login screen: it loads saved user sessions, prefills a LoginModel form from the most
 * recent one, and sends a chosen session to direct authentication, to a password form or to a SAML
 * provider page. The commands are linked by the form model, the shared EvrenixServices.SessionUser
 * and the FromSession flag, which makes Connexion either save a new configuration through
 * PushConfig and open it, or authenticate the form as typed. Authentication runs on a thread-pool
 * worker and sets IsAuthenticated only on success, while RechercheDerniereSession clears it and
 * reloads the list. Init must run for the change-password message to be handled, and
 * NotifyStep/NotifyStop share one progress dialog, always touched on the main thread.
 */
using evrenix.mobility.UIKit.Dialogs;
using evrenix.mobility.Touch.Cultures;
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Essentials;
using data;
using evrenix.mobility.Touch.ViewModels.Common;
using service;
using Acr.UserDialogs;
using core;
using tools;
using static tools.Diagnostic;
using static engine.Sync;
using evrenix.mobility.Touch.ViewModels.Journal;
using Newtonsoft.Json;
using Microsoft.AppCenter;
using static tools.Diagnostic.ELevelLog;
using evrenix.mobility.Touch.ViewForms.Login;
using dao;
namespace evrenix.mobility.Touch.ViewModels.Login
{
    /// <summary>
    /// View model bound to the login pages; the FormulaireLogin, ServerConfigurer and provider
    /// pages all receive this same instance, so they share one FormulaireModel.
    /// </summary>
    public class LoginViewModel : ViewModelBase
    {
        private List<SessionUserState> sessionsList;
        private LoginModel formulaireModel;
        /// <summary>
        /// Guards OpenSession: while true, a tap on any session does nothing until
        /// RechercheDerniereSession clears it.
        /// </summary>
        private bool _isAuthenticated = false;

        public bool IsAuthenticated
        {
            get
            {
                return _isAuthenticated;
            }
            set
            {
                SetProperty(ref _isAuthenticated, value);
            }
        }

        public string Version
        {
            get
            {
                return AppManagerAccess.Manager.Version;
            }
        }

        /// <summary>
        /// True makes Connexion authenticate the form's own values; false makes it save them as a
        /// new session first and then open that session.
        /// </summary>
        public bool FromSession { get; set; } = false;
        public bool FromFormulaire { get; set; } = false;

        /// <summary>
        /// True when the list is null or empty; IsListSessionEmpty uses the same rule.
        /// </summary>
        public bool NoSession
        {
            get
            {
                return SessionsList == null || (SessionsList != null && sessionsList.Count == 0);
            }
        }

        public SessionUserState EditingSession { get; set; }

        public List<SessionUserState> SessionsList
        {
            get => sessionsList;
            set
            {
                // Both emptiness properties derive from this list, so their change notices are
                // raised with it.
                this.SetProperty(ref sessionsList, value);
                RaisePropertyChange("IsListSessionEmpty");
                RaisePropertyChange("NoSession");
            }
        }

        public LoginModel FormulaireModel
        {
            get => formulaireModel;
            set => SetProperty(ref formulaireModel, value);
        }

        private bool canProviderConnect = false;
        public bool CanProviderConnect
        {
            get => canProviderConnect;
            set => SetProperty(ref canProviderConnect, value);
        }

        public bool IsListSessionEmpty
        {
            get
            {
                return SessionsList == null || (SessionsList != null && sessionsList.Count == 0);
            }
            // The assigned value is ignored; setting the property only makes bindings read it
            // again.
            set
            {
                OnPropertyChanged("IsListSessionEmpty");
            }
        }

        /// <summary>
        /// Returns a file name, which Xamarin.Forms turns into a file ImageSource; one application
        /// name gets a different logo.
        /// </summary>
        public ImageSource LogoTouch
        {
            get
            {
                string path = "logo_touch.png";
                if (AppManagerAccess.Manager.ApplicationName == "EVRENIXTouchDI")
                {
                    path = "logo_touch_di.png";
                }
                return path;
            }
        }

        public ICommand SessionOpenCommand { get; set; }
        public ICommand SessionPressCommand { get; private set; }
        public ICommand ScanUrlQRCodeCommand { get; set; }
        public ICommand SaveSettingsCommand { get; set; }
        public ICommand ConnexionCommand { get; set; }
        public ICommand ProviderConnexionCommand { get; set; }
        public ICommand AddUserCommand { get; set; }
        public ICommand OpenListLogsCommand { get; set; }

        private IProgressDialog progressDialog = null;

        public LoginViewModel()
        {
            SessionOpenCommand = new Command<SessionUserState>(OpenSession);
            SessionPressCommand = new Command<SessionUserState>(SessionPressed);
            ConnexionCommand = new Command(Connexion);
            ProviderConnexionCommand = new Command(ProviderConnexion);
            ScanUrlQRCodeCommand = new Command(ScanUrlQRCode);
            SaveSettingsCommand = new Command(SaveSettings);
            AddUserCommand = new Command(AddUser);
            // RefreshPageCommand comes from the base class; here a refresh reloads the sessions
            // and rebuilds the form.
            RefreshPageCommand = new Command(RechercheDerniereSession);
            OpenListLogsCommand = new Command(() => AbstractAppManager.Instance.PresentContentPage<ListLogsViewModel>(false));
        }

        public override Task Init()
        {
            // Raised first so the page rebinds to the current form before the change-password
            // subscription is added.
            RaisePropertyChange("FormulaireModel");

            MessageSubscribe();

            return base.Init();
        }

        protected override void Back()
        {
            Uri uriResult;

            if(Uri.TryCreate(FormulaireModel.Services, UriKind.Absolute, out uriResult))
                base.Back();
            else
                Dialog.ShowAlert(Trad.information.UpperFirstChar(), Trad.url_invalide.UpperFirstChar(), Trad.ok.UpperFirstChar());
        }

        /// <summary>
        /// Clearing the stored password and the shared session user means OpenSession cannot reuse
        /// a password, so a non-SAML session goes to the password form. Nothing happens while
        /// IsAuthenticated is still true.
        /// </summary>
        private void ReAuthenticate(SessionUserState session)
        {
            session.Mdp = null;
            EvrenixServices.SessionUser = null;
            OpenSession(session);
        }

        /// <summary>
        /// EditingSession is remembered so that SaveSettings updates this session rather than
        /// opening the login form.
        /// </summary>
        private void ConfigureUrl(SessionUserState session)
        {
            EditingSession = session;

            FormulaireModel.User = session?.User ?? "";
            FormulaireModel.Pwd = session?.Mdp ?? "";
            FormulaireModel.Base = session?.Base ?? "";
            FormulaireModel.Services = session?.Url ?? "";
            FormulaireModel.Title = session?.Libelle ?? "";

            Task.Run(() => {
                MainThread.BeginInvokeOnMainThread(() => Navigation.PushAsync(new ServerConfigurer(this)));
            });
        }

        private void OpenSession(SessionUserState session)
        {
            if (session == null || IsAuthenticated)
                return;

            // A SAML session whose expiration is unset (MinValue) or past goes through the
            // provider page; otherwise it authenticates straight away.
            if("SAML".Equals(session.Provider))
            {
                if (session.ExpirationDate == DateTime.MinValue || session.ExpirationDate <= DateTime.Now)
                    ProviderConnexion(session.Url);
                else
                    Authenticate(session, true);
            }
            else
            {
                // When the tapped session belongs to the current shared user (same user and URL),
                // its password is taken from the stored session that also matches Base, or from
                // the shared user if none does.
                if (session.User == EvrenixServices.SessionUser?.User && session.Url == EvrenixServices.SessionUser?.Url)
                {
                    var matchingSession = DataManager.AppData.LoadSessions()
                        .Find(s => s.User == session.User && s.Url == session.Url && s.Base == session.Base);

                    if (matchingSession != null)
                        session.Mdp = matchingSession.Mdp;
                    else
                        session.Mdp = EvrenixServices.SessionUser?.Mdp;
                }

                // With no password, the form is prefilled and FromSession set, so the next
                // Connexion authenticates what the user types.
                if (string.IsNullOrEmpty(session?.Mdp))
                {
                    FromFormulaire = false;
                    FormulaireModel.User = session?.User ?? "";
                    FormulaireModel.Pwd = session?.Mdp ?? "";
                    FormulaireModel.Base = session?.Base ?? "";
                    FormulaireModel.Services = session?.Url ?? "";
                    FormulaireModel.Title = session?.Libelle ?? "";

                    FromSession = true;
                    Navigation.PushAsync(new FormulaireLogin(this));
                }
                else {
                    // Authenticate only queues the work, so FromSession is reset before the
                    // authentication result is known.
                    Authenticate(session);
                    FromSession = false;
                }    
            }
        }

        public void Authenticate(SessionUserState session, bool updateToken = false)
        {
            // Runs on the thread pool; IsAuthenticated is set only on success, and nothing here
            // reports a failure.
            ThreadPool.QueueUserWorkItem(o => {
                // Token built from platform, platform id, user, password, base and today's date as
                // two-digit year, month and day, then encoded and stored on the session.
                session.Token = EvrenixUtils.Encode("#OS=" + DeviceInfo.Platform.ToString()
                    + "#PlatformId=" + AppManagerAccess.Manager.PlatformId
                    + "#User=" + session.User
                    + "#Pwd=" + session.Mdp
                    + "#Base=" + session.Base
                    + "#Date=" + DateTime.Today.ToString("yyMMdd"));

                bool success = engine.Sync.Engine.Authenticate(session.Url, session.SecretKey, session.Base, session.User, session.Mdp, true);
                if (success)
                {
                    IsAuthenticated = true;
                    // Tags the crash/analytics user as "License/User" of whatever session user is
                    // current after authentication.
                    if (EvrenixServices.SessionUser != null)
                        AppCenter.SetUserId($"{EvrenixServices.SessionUser.License}/{EvrenixServices.SessionUser.User}");
                }
            });
        }

        private void ClearDataSession(SessionUserState session)
        {
            if (session != null)
            {
                Dialog.ShowQuestion(
                    Trad.confirmez_suppression_donnees_session.UpperFirstChar(),
                    session.Libelle,
                    new Action(() =>
                    {
                        // Runs only on the Yes answer; the list is not reloaded here, unlike
                        // DeleteSession.
                        DataManager.AppData.ClearDataSession(session);
                    }), null
                    , Trad.oui
                    , Trad.non
                );
            }
        }

        private void DeleteSession(SessionUserState session)
        {
            if (session != null)
            {
                Dialog.ShowQuestion(
                    Trad.confirmez_suppression_session,
                    session.Libelle,
                    new Action(() =>
                    {
                        DataManager.AppData.DeleteSession(session);
                        // Reloaded after deletion so the list and the NoSession/IsListSessionEmpty
                        // bindings update.
                        SessionsList = DataManager.AppData.LoadSessions();
                    }), null
                    , Trad.oui
                    , Trad.non
                );
            }
        }

        private void SessionPressed(SessionUserState session)
        {
            if (session != null)
            {
                ActionSheetConfig config = new ActionSheetConfig()
                {
                    Cancel = new ActionSheetOption(Trad.annuler.UpperFirstChar(), null),
                    Title = session?.Libelle ?? "",
                    
                };
                config.Add(Trad.reconnecter_session.UpperFirstChar(), () => { ReAuthenticate(session); });
                config.Add(Trad.configurer.UpperFirstChar(), () => { ConfigureUrl(session); });
                config.Add(Trad.supprimer_donnees_session.UpperFirstChar(), () => { ClearDataSession(session); });
                // On iOS the delete entry becomes the sheet's Destructive option; on other
                // platforms it is a plain entry.
                if (!Device.RuntimePlatform.Equals(Device.iOS)) {                    
                    config.Add(Trad.supprimer_session.UpperFirstChar(), () => { DeleteSession(session); });
                } else {
                    config.Destructive = new ActionSheetOption(Trad.supprimer.UpperFirstChar(), () => { DeleteSession(session); });
                }
                    
                UserDialogs.Instance.ActionSheet(config);

            }
        }

        public void RechercheDerniereSession()
        {
            // The list shows again (after a log-out): a tap on a session signs in anew.
            IsAuthenticated = false;
            SessionsList = DataManager.AppData.LoadSessions();

            SessionUserState derniereSession = null;
            if (SessionsList.Count > 0)
            {
                // A session never connected (DateLastConnexion is MinValue) takes priority;
                // otherwise the latest date wins, and on a tie Find returns the first. Sessions A
                // (MinValue) and B (any date) give A.
                derniereSession = SessionsList.Find(x => x.DateLastConnexion == DateTime.MinValue);
                if (derniereSession == null)
                {
                    DateTime derniereConnexion = SessionsList.Max(x => x.DateLastConnexion);
                    derniereSession = SessionsList.Find(x => x.DateLastConnexion == derniereConnexion);
                }
            }

            string url = derniereSession?.Url ?? "";
            string domain = "";
            string serviceName = "";
            string portel = "";
            string serverName = "";
            bool isSSL = !url.EndsWith("DataService");
            string protocolType = "DIRECT";

            if (string.IsNullOrEmpty(url))
            { 
                // With no session URL only the default port is filled in; domain, server and
                // service stay empty.
                portel = "35080";
            }
            else
            {
                try
                {
                    Uri uri = new Uri(url);
                    serverName = uri.Host;
                    domain = serverName;

                    if(uri.Port != 80 && uri.Port != 443)
                    {
                        portel = uri.Port.ToString();
                        domain += ":" + uri.Port.ToString();
                    }

                    if (isSSL)
                    {
                        protocolType = uri.Scheme.ToUpper();
                    }

                    serviceName = uri.LocalPath.Trim('/').Trim();
                    url = "<b>" + domain + "</b><br/>" + serviceName;
                }
                catch
                {
                    // Il y a des urls qui ne sont pas valides ...
                }
            }

            // Setting defaults to true; when false the password is blanked on the loaded session
            // object before the form is filled.
            if (!ConfigurationManagerAccess.Manager.GetBoolValue("sauvegarderPassword", true) && derniereSession != null)
            {
                derniereSession.Mdp = "";
            }

            FormulaireModel = new LoginModel
            {
                Base = derniereSession?.Base ?? "",
                User = derniereSession?.User ?? "",
                Pwd = derniereSession?.Mdp ?? "",
                Services = derniereSession?.Url ?? "",
                Title = derniereSession?.Libelle ?? "",
                Domain = domain,
                ServiceName = serviceName,
                ServicesDescription = url,
                Version = AppManagerAccess.Manager.Version,
                Port = portel,
                ServerName = serverName,
                Type = protocolType,
                CanEditUser = derniereSession == null || string.IsNullOrEmpty(derniereSession.User),
            };
        }

        private async void ScanUrlQRCode()
        {
            await Task.Run(() => {
                AppManagerAccess.Manager.Scanner((content, barcodeFormat) =>
                {
                    List<string> parameters = new List<string>(content.Split('&'));
                    
                    try
                    {
                        if (parameters.Count > 0)
                        {
                            Uri uri = new Uri(parameters[0]);
                        }
                    }
                    catch
                    {
                        Toast.Show(Toast.EBadge.ERROR, Trad.url_invalide.UpperFirstChar());
                        return;
                    }

                    FormulaireModel.Services = parameters.Count > 0 ? parameters[0] : string.Empty;
                    FormulaireModel.User = parameters.Count > 1 ? parameters[1] : string.Empty;

                    if (!string.IsNullOrEmpty(FormulaireModel.Services))
                    {
                        RaisePropertyChange("FormulaireModel");
                    }
                }, null);
            });
        }

        private async void SaveSettings()
        {
            try
            {
                Uri u = new Uri(FormulaireModel.Services);
            }
            catch (UriFormatException)
            {
                Toast.Show(Toast.EBadge.ERROR, Trad.url_invalide.UpperFirstChar());
                return;
            }
            FromSession = true;
            FromFormulaire = false;
            // User, password and title are cleared so the next form starts blank for the new
            // server.
            FormulaireModel.CanEditUser = true;

            FormulaireModel.Pwd = "";
            FormulaireModel.User = "";
            formulaireModel.Title = "";

            // The saved-configuration alert is skipped only when the form still matches the
            // current session user by URL, user and password.
            if (!(EvrenixServices.SessionUser?.Url == FormulaireModel.Services
                && (string.IsNullOrEmpty(FormulaireModel.User) || FormulaireModel.User == EvrenixServices.SessionUser?.User)
                && (formulaireModel.Pwd == EvrenixServices.SessionUser.Mdp))
            )
            {
                await UserDialogs.Instance.AlertAsync(Trad.configuration_enregistre.UpperFirstChar() 
                    + " " + FormulaireModel.Services, Trad.information.UpperFirstChar());
            }

            MainThread.BeginInvokeOnMainThread(() => RaisePropertyChange("FormulaireModel"));

            if (EditingSession != null)
            {
                string url = FormulaireModel.Services;
                string secretKey = url.Contains("#") ? url.Split('#').Last() : "";
                // The old folder token must be taken before Url and SecretKey change; if the token
                // changes, the synchro and update folders are moved from old to new so the local
                // data stays with the session.
                string folderToken = AbstractAppManager.GetTokenForUserSynchroDirectory(EditingSession);

                url = url.Split('#').First();
                EditingSession.Url = url;
                EditingSession.SecretKey = secretKey;

                var newFolderToken = AbstractAppManager.GetTokenForUserSynchroDirectory(EditingSession);
                if(newFolderToken != folderToken)
                {
                    AbstractAppManager.Instance.ChangeUserSynchroDirectory(AbstractAppManager.Instance.CommonSynchroDirectory, folderToken, newFolderToken);
                    AbstractAppManager.Instance.ChangeUserSynchroDirectory(AbstractAppManager.Instance.CommonUpdateDirectory, folderToken, newFolderToken);
                }

                DataManager.AppData.SaveSession(EditingSession);
                EditingSession = null;
                MainThread.BeginInvokeOnMainThread(() => Navigation.PopAsync());
            }
            else if (App.PreviousPage is FormulaireLogin)
            {
                AbstractAppManager.Instance.Back(true);
            }
            else
            {
                FormulaireLogin page = new FormulaireLogin(this);
                FromSession = true;

                MainThread.BeginInvokeOnMainThread(() => Navigation.PushAsync(page, true));
            }
        }

        public void PushConfig(bool showAlert = false)
        {
            // Runs only when the form differs from the current session user by URL, user or
            // password; otherwise nothing is saved.
            if (!(EvrenixServices.SessionUser?.Url == FormulaireModel.Services
                && (string.IsNullOrEmpty(FormulaireModel.User) || FormulaireModel.User == EvrenixServices.SessionUser?.User)
                && (formulaireModel.Pwd == EvrenixServices.SessionUser.Mdp)))
            {
                try
                {
                    Uri u = new Uri(FormulaireModel.Services);
                }
                catch (UriFormatException)
                {
                    Toast.Show(Toast.EBadge.ERROR, Trad.url_invalide.UpperFirstChar());
                    return;
                }
                // New session with a fresh GUID and an upper-cased user; the label is the
                // upper-cased title, or the user when the title is empty.
                SessionUserState sessionUser = new SessionUserState()
                {
                    Id = System.Guid.NewGuid().ToString(),
                    User = FormulaireModel.User.ToUpper(),
                    Mdp = FormulaireModel.Pwd,
                    Libelle = string.IsNullOrEmpty(FormulaireModel.Title.ToUpper()) ? FormulaireModel.User.ToUpper() : FormulaireModel.Title.ToUpper(),
                    Url = FormulaireModel.Services,
                    Base = FormulaireModel.Base,
                    DateModif = DateTime.Now,
                };

                try
                {
                    DataManager.AppData.SaveSession(sessionUser);

                    // The new session becomes the shared user before the list and form are
                    // rebuilt, which is what Connexion then opens.
                    EvrenixServices.SessionUser = sessionUser;
                    RechercheDerniereSession();
                    RaisePropertyChange("FormulaireModel");

                    if (showAlert)
                    {
                        UserDialogs.Instance.Alert(Trad.configuration_enregistre.UpperFirstChar() + " " + sessionUser.Url, Trad.information);
                    }
                }
                catch (Exception ex)
                {
                    // A failure to save shows an alert and logs the exception; the shared user is
                    // left unchanged if SaveSession threw.
                    UserDialogs.Instance.Alert(Trad.configuration_echouee.UpperFirstChar(), Trad.information);
                    Log(ELevelLog.ERROR, "PushConfig", ex.Message, ex, true);
                }
            }
        }

        public void ProviderConnexion()
        {
            ProviderConnexion(FormulaireModel.Services);
        }

        public void ProviderConnexion(string url)
        {
            var requestedAuthentificationView = new Touch.Login.RequestedAuthentificationView(url);
            // The provider page binds to this view model so it can reach its commands and form.
            requestedAuthentificationView.BindingContext = this;

            Navigation.PushAsync(requestedAuthentificationView);
        }

        public void Connexion()
        {
            if (FromSession == false)
            {
                // PushConfig shows its own toast on a bad URL; the check below also stops
                // OpenSession in that case.
                PushConfig();
                if (!Uri.TryCreate(FormulaireModel.Services, UriKind.Absolute, out _))
                    return;
                OpenSession(EvrenixServices.SessionUser);
            }
            else
            {
                // An empty user is refused before any network call.
                if (string.IsNullOrEmpty(FormulaireModel.User))
                {
                    Toast.Show(Toast.EBadge.ERROR, Trad.error_code_user_empty.UpperFirstChar());
                    return;
                }

                ThreadPool.QueueUserWorkItem(o => {
                    IsLoading = true;
                    // Authenticates the form as typed, with an empty secret key; IsLoading is set
                    // from the worker thread around the call.
                    bool success = engine.Sync.Engine.Authenticate(FormulaireModel.Services, "", FormulaireModel.Base, FormulaireModel.User, FormulaireModel.Pwd, true);
                    IsLoading = false;

                    if (success)
                    {
                        // On success the form is cleared so the credentials do not stay on screen.
                        FormulaireModel.Pwd = "";
                        FormulaireModel.User = "";
                        FormulaireModel.Title = "";

                        RaisePropertyChange("FormulaireModel");
                    }
                });
            }
        }

        public bool ChangePassword(string oldPassword, string newPassword, string newPasswordConfirmation)
        {
            // Synchronous call that uses the form's Base and User with the passwords given.
            return engine.Sync.Engine.ChangePassword(FormulaireModel.Base, FormulaireModel.User, oldPassword, newPassword, newPasswordConfirmation);
        }

        /// <summary>
        /// Resets the form for a new user and reaches the login form the same way SaveSettings
        /// does.
        /// </summary>
        private void AddUser()
        {
            if (FormulaireModel == null)
                return;

            FormulaireModel.User = string.Empty;
            FormulaireModel.Pwd = string.Empty;
            FormulaireModel.Title = string.Empty;
            FormulaireModel.CanEditUser = true;

            FromFormulaire = false;
            FromSession = true;

            if (App.PreviousPage is FormulaireLogin)
            {
                AbstractAppManager.Instance.Back(true);
            }
            else
            {
                Navigation.PushAsync(new FormulaireLogin(this));
            }
        }

        public void MessageSubscribe()
        {
            // A "changePassword" message from the Application opens a modal new-password form
            // bound to this view model; MessageUnsubscribe removes the handler.
            MessagingCenter.Subscribe<Application>(this, "changePassword", (sender) => {
                FormulaireNewPassword formulaireNewPassword = new FormulaireNewPassword() { BindingContext = this };

                MainThread.BeginInvokeOnMainThread(() => Navigation.PushModalAsync(formulaireNewPassword));
            });
        }

        public void MessageUnsubscribe()
        {
            MessagingCenter.Unsubscribe<Application>(this, "changePassword");
        }

        /// <summary>
        /// Same '&amp;' parsing as the QR scan, but the URL is not validated here.
        /// </summary>
        public override void Receive(string contents, string format)
        {
            List<string> data = new List<string>(contents.Split('&'));
            FormulaireModel.Services = data.Count > 0 ? data[0] : string.Empty;
            FormulaireModel.User = data.Count > 1 ? data[1] : string.Empty;

            if (!string.IsNullOrEmpty(FormulaireModel.Services))
            {
                RaisePropertyChange("FormulaireModel");
            }
        }

        public override void NotifyStop()
        {
            // Allows the screen to sleep again and disposes the dialog; setting it to null makes
            // the next NotifyStep create a new one.
            MainThread.BeginInvokeOnMainThread(() => {
                DeviceDisplay.KeepScreenOn = false;
                if (progressDialog != null && progressDialog.IsShowing)
                {
                    progressDialog.Hide();
                    progressDialog.Dispose();
                    progressDialog = null;
                }
            });
        }

        public override void NotifyStep(string message1 = "", string message2 = "")
        {
            // A second message goes on its own line: ("Sync", "3/10") gives "Sync\n3/10".
            string message = string.IsNullOrEmpty(message2) ? message1 : message1 + "\n" + message2;
            MainThread.BeginInvokeOnMainThread(() => {
                DeviceDisplay.KeepScreenOn = true;
                // The first step creates and shows the dialog; later steps only change its title.
                if (progressDialog == null)
                {
                    progressDialog = UserDialogs.Instance.Loading(message, onCancel: null, cancelText: null, show: true, maskType: (MaskType?)MaskType.None);
                    progressDialog.Show();
                }
                else
                {
                    progressDialog.Title = message;
                }
            });
        }
    }
}
