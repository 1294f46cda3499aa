/*
 * Provides the application-wide services of the mobile client: per-user synchronisation and update
 * folders, background jobs serialised on one static lock, barcode scanning, page navigation, login
 * and logout, deep links, push notifications, geolocation and DES encoding of strings and byte
 * arrays. The concrete manager is registered in AppManagerAccess.Manager, and Instance casts it to
 * this type, so subclasses supply ShowNotification and may override the virtual navigation and
 * session members. The static lck object coordinates synchronisation. BackgroundWork holds it
 * while work runs, and BackgroundAction uses IsLocked to skip a cycle when another job holds it.
 * Logout ends with CloseServices, which drops the cached per-user key so the next EncodeUserData
 * or DecodeUserData derives it again from the new licence and public key.
 */
using static data.Referentiel;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using evrenix.mobility.Touch.Core;
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.Services;
using evrenix.mobility.Touch.ViewForms.Agenda;
using evrenix.mobility.Touch.ViewForms.Dashboard;
using evrenix.mobility.Touch.ViewForms.Login;
using evrenix.mobility.Touch.ViewForms.Scan;
using evrenix.mobility.Touch.ViewModels;
using evrenix.mobility.Touch.ViewModels.Common;
using evrenix.mobility.Touch.ViewModels.Dashboard;
using evrenix.mobility.Touch.ViewModels.DemandeIntervention;
using evrenix.mobility.Touch.ViewModels.Intervention;
using evrenix.mobility.Touch.ViewModels.Login;
using evrenix.mobility.Touch.ViewModels.Parc;
using evrenix.mobility.UIKit.Dialogs;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Essentials;
using ZXing.Mobile;
using ZXing.Net.Mobile.Forms;
using data;
using static data.Enums;
using dao;
using engine;
using service;
using System.Web;
using tools;
using core;

namespace evrenix.mobility.Touch
{
    /// <summary>
    /// Instance fields hold only scanner callbacks, the queued background actions and the
    /// back-navigation guard. The lock, platform services and cached user key are static, so every
    /// subclass instance shares them.
    /// </summary>
    public abstract class AbstractAppManager
    {
        /// <summary>
        /// This is the queue drained by BackgroundAction. Every access locks the list itself
        /// (ClearBackgroundAction and the drain), separately from lck, so queueing never waits for
        /// a running synchronisation.
        /// </summary>
        private List<BackgroundAction> BackgroundActions = new List<BackgroundAction>();
        public string ApplicationName { get; set; } = "EVRENIXTouch";
        /// <summary>
        /// Set by each Scanner call and read by the torch handler, so it always refers to the most
        /// recently opened scanner.
        /// </summary>
        public ZXingScannerPage scanPage = null;
        /// <summary>
        /// Kept so the simulate handler can feed canned scans into the callback of the latest
        /// Scanner call.
        /// </summary>
        public ScanCapturedDelegate scanCaptured = null;
        public ScanCanceledDelegate scanCanceled = null;
        /// <summary>
        /// Set while Back awaits a pop so that a second call made meanwhile is ignored instead of
        /// popping a second page. It is only read and written inside Back's main-thread callback.
        /// </summary>
        private bool _backPending = false;
        
        protected AbstractAppManager()
        {
        }

        /// <summary>
        /// Fixed IV shared by every Encode and Decode overload, including the per-user variants.
        /// </summary>
        static byte[] tdesIV = new byte[] { 0x08, 0x07, 0x06, 0x05, 0x04, 0x03, 0x02, 0x01 };
        /// <summary>
        /// Fixed key for the plain Encode and Decode overloads. It is also the template that
        /// UserDesKey.Compute copies and partly overwrites to get the per-user key.
        /// </summary>
        static byte[] tdesKey = new byte[] { 0x01, 0x02, 0x03, 0x04, 0x05, 0x06, 0x07, 0x08 };

        /// <summary>
        /// Static lock shared by every manager instance. BackgroundWork holds it for the whole of a
        /// job when lockSynchro is true, and IsLocked probes it.
        /// </summary>
        protected static object lck = new object();
        public static bool OneTimeLogin = true;

        /// <summary>
        /// Guards creation and replacement of userDesKey so that concurrent callers of
        /// GetUserDesKey don't each derive a key.
        /// </summary>
        static object lckUserKey = new object();
        /// <summary>
        /// Cached per-user key. CloseServices resets it to null, and GetUserDesKey rebuilds it
        /// whenever it is null or stale.
        /// </summary>
        static UserDesKey userDesKey = null;

        /// <summary>
        /// Snapshot of the licence and public key together with the key derived from them. Valid
        /// lets GetUserDesKey detect that either value changed since Compute ran.
        /// </summary>
        class UserDesKey
        {
            public string Licence {get;set;}
            public string PublicKey {get;set;}
            public byte[] DesKey {get;set;}

            /// <summary>
            /// Returns false once EvrenixServices.PublicKey or EvrenixServices.Licence differs from
            /// the recorded values, or when no key was computed. This forces GetUserDesKey to
            /// derive a fresh key.
            /// </summary>
            public bool Valid()
            {
                if (EvrenixServices.PublicKey != PublicKey || EvrenixServices.Licence != Licence) return false;
                else if (DesKey == null) return false;
                else return true;
            }

            /// <summary>
            /// Records the current licence and public key first, so Valid compares against the
            /// exact values the key was built from. It then overlays the UTF-8 bytes of the licence
            /// plus a public-key prefix onto a copy of tdesKey.
            /// </summary>
            public void Compute(byte[] tdesKey)
            {
                Licence = EvrenixServices.Licence;
                PublicKey = EvrenixServices.PublicKey;
                // ToArray copies the template, so overwriting DesKey below leaves the static
                // tdesKey used by the plain Encode and Decode untouched.
                DesKey = tdesKey.ToArray();

                var userKey = EvrenixServices.Licence;
                if (!string.IsNullOrEmpty(EvrenixServices.PublicKey))
                {
                    // Only the first eight characters of the public key take part, so a public key
                    // shorter than eight characters makes Substring throw.
                    userKey = userKey + EvrenixServices.PublicKey.Substring(0, 8);
                }

                // A user key of zero or one character leaves DesKey equal to tdesKey. For example,
                // licence "LIC" and public key "ABCDEFGHxyz" give "LICABCDEFGH", whose first
                // DesKey.Length bytes replace the template bytes. Licence "AB" alone replaces only
                // the first two bytes, and the rest keep the tdesKey values.
                if (userKey.Length > 1)
                {
                    var b = Encoding.UTF8.GetBytes(userKey);
                    // Copies only as many bytes as both arrays hold. Extra user-key bytes are
                    // dropped, and a non-ASCII character counts as several bytes.
                    for (var i = 0; i < Math.Min(b.Length, DesKey.Length); i++) DesKey[i] = b[i];
                }
            }
        }

        /// <summary>
        /// Implemented by the platform subclass to display a notification. ProcessNotification
        /// passes RoomId as the first argument for chat messages, ShapeType for automatic messages
        /// and an empty string for plain notifications.
        /// </summary>
        protected abstract void ShowNotification(string roomId, string title, string desc, string type, string route);

        /// <summary>
        /// The cast throws InvalidCastException if the object registered in
        /// AppManagerAccess.Manager does not derive from this class.
        /// </summary>
        public static AbstractAppManager Instance
        {
            get
            {
                return (AbstractAppManager)AppManagerAccess.Manager;
            }
        }

        /// <summary>
        /// Cached DependencyService lookups, filled on first use by the properties below.
        /// </summary>
        private static INavigationService navigationService;
        private static ILauncherAppService launcherAppService;
        private static INotificationService notificationService;
        /// <summary>
        /// Resolves through DependencyService on first access and caches the result. A null result
        /// is not cached, so the lookup is retried on the next access.
        /// </summary>
        public static INavigationService NavigationService
        {
            get
            {
                if (navigationService == null)
                {
                    navigationService = DependencyService.Get<INavigationService>();
                }

                return navigationService;
            }
        }

        public static ILauncherAppService LauncherAppService
        {
            get
            {
                if (launcherAppService == null)
                    launcherAppService = DependencyService.Get<ILauncherAppService>();

                return launcherAppService;
            }
        }

        public static INotificationService NotificationService
        {
            get
            {
                if (notificationService == null)
                    notificationService = DependencyService.Get<INotificationService>();

                return notificationService;
            }
        }

        /// <summary>
        /// Non-blocking probe of lck. If TryEnter succeeds, the lock is released at once and the
        /// method reports it free. Because Monitor is reentrant, a thread that already holds lck
        /// also gets false. The answer is a snapshot, and another thread may take the lock right
        /// after.
        /// </summary>
        protected static bool IsLocked()
        {
            if (Monitor.TryEnter(lck))
            {
                Monitor.Exit(lck);
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Builds a stable folder name per server and user. The string "HashCode(url)|user" is
        /// hashed with MD5, and the 16 bytes are formatted as an upper-case GUID. The same user on
        /// two servers therefore gets two folders, and a null session gives null.
        /// </summary>
        public static string GetTokenForUserSynchroDirectory(SessionUserState session)
        {
            if (session == null) return null;

            // A null Url is treated as empty, so the hash input is always defined.
            var url = session.Url ?? "";
            var s = EvrenixUtils.HashCode(url) + "|" + session.User;

            var md5 = System.Security.Cryptography.MD5.Create();
            var bytes = md5.ComputeHash(Encoding.Default.GetBytes(s));
            // MD5 always yields 16 bytes, exactly what the Guid constructor requires, so this
            // conversion cannot fail on length.
            return new Guid(bytes).ToString().ToUpper();
        }

        /// <summary>
        /// Returns BaseDirectory/synchro and creates it on first use. If the path can't be built or
        /// created, it falls back to BaseDirectory itself.
        /// </summary>
        public string CommonSynchroDirectory
        {
            get
            {
                try
                {
                    var path = Tools.Path.Combine(AppManagerAccess.Manager.BaseDirectory, "synchro");
                    if (!Tools.Directory.Exists(path))
                    {
                        Tools.Directory.CreateDirectory(path);
                    }

                    return (path);
                }
                catch
                {
                    // The fallback is the base folder, so callers still get a usable path, only
                    // without the synchro subfolder.
                    return AppManagerAccess.Manager.BaseDirectory;
                }
            }
        }

        /// <summary>
        /// Same pattern for UpdateBaseDirectory/update. On failure it falls back to BaseDirectory,
        /// not to UpdateBaseDirectory.
        /// </summary>
        public string CommonUpdateDirectory
        {
            get
            {
                try
                {
                    var path = Tools.Path.Combine(AppManagerAccess.Manager.UpdateBaseDirectory, "update");
                    if (!Tools.Directory.Exists(path))
                    {
                        Tools.Directory.CreateDirectory(path);
                    }

                    return (path);
                }
                catch
                {
                    return AppManagerAccess.Manager.BaseDirectory;
                }
            }
        }

        /// <summary>
        /// With a current user, returns that user's subfolder of the common synchro folder,
        /// migrating or creating it. With no user, or on any error (printed to the console), it
        /// returns the common folder.
        /// </summary>
        public string SynchroDirectory
        {
            get
            {
                try
                {
                    if (EvrenixServices.Utilisateur != null && EvrenixServices.Utilisateur != "")
                    {
                        
                        return PrepareUserSynchroDirectory(this.CommonSynchroDirectory);
                    }
                    else
                    {
                        return CommonSynchroDirectory;
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                    return (CommonSynchroDirectory);

                }
            }
        }

        /// <summary>
        /// Mirrors SynchroDirectory over the update folder. Errors here are swallowed silently
        /// rather than printed.
        /// </summary>
        public string UpdateDirectory
        {
            get
            {
                try
                {
                    if (EvrenixServices.Utilisateur != null && EvrenixServices.Utilisateur != "")
                    {
                        return PrepareUserSynchroDirectory(this.CommonUpdateDirectory);
                    }
                    else
                    {
                        return CommonUpdateDirectory;
                    }

                    
                }
                catch
                {
                    return CommonUpdateDirectory;
                }
            }
        }

        public bool WithLogin { get; set; }

        /// <summary>
        /// The cached user key is cleared first, so data encoded for the previous licence and
        /// public key cannot be decoded with it afterwards. The token expiry is moved one hour
        /// ahead in UTC, and the online proxy is reinitialised.
        /// </summary>
        public void CloseServices()
        {
            userDesKey = null;
            EvrenixServices.ResetResources();
            EvrenixServices.Licence = null;
            EvrenixServices.DateExpirationToken = DateTime.UtcNow.AddHours(1);
            EvrenixServices.PublicKey = null;
            data.DataManager.Online.InitProx();
        }

        /// <summary>
        /// Renames the folder for lastToken to newToken inside commonFolder. If newToken's folder
        /// already exists it wins and the old folder is left in place. The method returns false
        /// only when neither folder exists.
        /// </summary>
        public bool ChangeUserSynchroDirectory(string commonFolder, string lastToken, string newToken)
        {
            var newDir = Tools.Path.Combine(commonFolder, newToken);
            var lastDir = Tools.Path.Combine(commonFolder, lastToken);

            if (Tools.Directory.Exists(newDir))
            {
                return true;
            }
            else if (Tools.Directory.Exists(lastDir))
            {
                Tools.Directory.Move(lastDir, newDir);
                return true;
            }
            else return false;
        }

        /// <summary>
        /// Resolves the user folder in a fixed order: the token folder from
        /// GetTokenForUserSynchroDirectory first, then a folder named after the user name, which is
        /// renamed to the token name, and otherwise a new token folder.
        /// </summary>
        private string PrepareUserSynchroDirectory(string commonFolder)
        {
            var path = Tools.Path.Combine(commonFolder, GetTokenForUserSynchroDirectory(EvrenixServices.SessionUser));
            var lastPath = Tools.Path.Combine(commonFolder, EvrenixServices.Utilisateur);


            // The token folder is checked before the name-based one so that a completed migration
            // is never repeated.
            if (Tools.Directory.Exists(path))
            {
                
                return path;
            }
            else if (Tools.Directory.Exists(lastPath))
            {
  
             
                // The move keeps the files synchronised under the older per-user-name folder and
                // places them under the token folder.
                Tools.Directory.Move(lastPath, path);
                return path;
            }
            else
            {
                
                Tools.Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>
        /// Delegates the licence check entirely to EvrenixServices.IsValid.
        /// </summary>
        public bool IsControlSpec(string licence)
        {
            return EvrenixServices.IsValid(licence);
        }

        /// <summary>
        /// Makes threads created later, including Task.Run work, use the UI culture for both
        /// formatting and resources, and publishes the same culture to EvrenixUtils.
        /// </summary>
        public void InitPortable()
        {
            System.Globalization.CultureInfo.DefaultThreadCurrentUICulture = System.Globalization.CultureInfo.CurrentUICulture;
            // Both default cultures take CurrentUICulture, so number and date formatting follow
            // the UI language rather than the regional settings.
            System.Globalization.CultureInfo.DefaultThreadCurrentCulture = System.Globalization.CultureInfo.CurrentUICulture;
            EvrenixUtils.CurrentCulture = System.Globalization.CultureInfo.CurrentUICulture;
        }

        /// <summary>
        /// Shorthand that always runs the work under lck.
        /// </summary>
        public void BackgroundWork(Action work, Action onCompleted)
        {
            BackgroundWork(work, onCompleted, true);
        }

		/// <summary>
		/// Despite its async signature it contains no await. It starts the work, blocks the calling
		/// thread with WaitAll until the work ends and returns the finished task. An exception from
		/// the work surfaces as an AggregateException from WaitAll. It neither takes lck nor runs
		/// onCompleted.
		/// </summary>
		public async Task<Task> BackgroundWorkAsync(Action work, Action onCompleted)
		{
			var workTask = Task.Factory.StartNew(work);
            Task.WaitAll(workTask);
            return workTask;
		}

        public bool ServiceWorked { get; set; }

        /// <summary>
        /// Virtual hook that subclasses can override. By default it forwards to BackgroundWork with
        /// the same lock choice.
        /// </summary>
        public virtual void ServiceWork(Action work, Action onCompleted = null, bool lockSynchro = true)
        {
            BackgroundWork(work, onCompleted, lockSynchro);
        }

        /// <summary>
        /// Runs the work on the thread pool. When lockSynchro is true, lck is held for the whole
        /// work, so such jobs run one at a time and IsLocked reports busy meanwhile. The method is
        /// async void, so callers cannot await it and get control back immediately.
        /// </summary>
        public async void BackgroundWork(Action work, Action onCompleted, bool lockSynchro = true)
        {

            try
            {
                await Task.Run(() =>
                {
                    // Jobs started with lockSynchro false skip the lock and may run concurrently
                    // with locked jobs.
                    if (lockSynchro)
                    {
                        lock (lck)
                        {
                            work();
                        }
                    }
                    else
                    {
                        work();
                    }
                    // onCompleted is queued to the main thread only after the work returned
                    // normally and after lck was released. If the work throws, it is not called.
                    if (onCompleted != null)
                    {
                        MainThread.BeginInvokeOnMainThread(() => onCompleted());
                    }
                });
            }
            catch (Exception ex)
            {
                // Exceptions from the work are caught here and only logged at critical level.
                // Nothing propagates to the caller.
                Diagnostic.Log(Diagnostic.ELevelLog.Critical, "BackgroundWork", ex.Message, null);
            }
        }

        /// <summary>
        /// Builds a maps link for an establishment and opens it, on emulators in the browser and on
        /// devices in the maps application. The launch tasks are not awaited.
        /// </summary>
        public virtual void Maps(Etablissement etablissement)
        {
            // Coordinates are used only when both are non-zero. For example, latitude 48.85 with
            // longitude 0 falls back to the postal address fields.
            var url = (etablissement.Latitude != 0 && etablissement.Longitude != 0) ?
                Tools.LinkToMaps(etablissement.Latitude, etablissement.Longitude, etablissement.Nom) :
                Tools.LinkToMaps(etablissement.Adresse1, etablissement.Adresse2, etablissement.CodePostal, etablissement.Ville, etablissement.Nom);

            // Emulators may lack a maps application, hence the browser path for
            // DeviceType.Virtual.
            if (DeviceInfo.DeviceType == DeviceType.Virtual)
            {
                LauncherAppService.OpenBrowserAsync(url);
            }
            else
            {
                LauncherAppService.OpenAppAsync(url);
            }

        }

        /// <summary>
        /// Uses coordinates only. When either value is zero the URL stays the empty string set
        /// above and is still handed to the launcher.
        /// </summary>
        public virtual void Maps(GeoPositionnement geoPositionnement)
        {
            string url = "";

            if (geoPositionnement.Latitude != 0 && geoPositionnement.Longitude != 0)
                url = Tools.LinkToMaps(geoPositionnement.Latitude, geoPositionnement.Longitude);


            if (DeviceInfo.DeviceType == DeviceType.Virtual)
            {
                LauncherAppService.OpenBrowserAsync(url);
            }
            else
            {
                LauncherAppService.OpenAppAsync(url);
            }
        }

        /// <summary>
        /// Closes the scanner from any thread by queueing the pop on the main thread. It pops a
        /// modal page when the current page's modal stack is non-empty, otherwise the top page of
        /// the main navigation stack.
        /// </summary>
        public void StopScann()
        {
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                // Popping without animation lets the scan callback that follows run with the
                // scanner already leaving the screen.
                if (App.CurrentPage.Navigation.ModalStack.Count > 0)
                {
                    await Xamarin.Forms.Application.Current.MainPage.Navigation.PopModalAsync(false);
                }
                else
                {
                    await Xamarin.Forms.Application.Current.MainPage.Navigation.PopAsync(false);
                }
            });
        }

        /// <summary>
        /// Stores the callbacks, builds a scanner page with a custom overlay and pushes it modally
        /// on the main thread. The result reaches the caller only through d or cancel, and the
        /// returned task is always null.
        /// </summary>
        public Task<string> Scanner(ScanCapturedDelegate d, ScanCanceledDelegate cancel = null)
        {
            scanCaptured = d;
            scanCanceled = cancel;

            var scanView = new ScanView();
            scanView.Torch_Clicked += ActionTorch_Clicked;
            scanView.Cancel_Clicked += ActionRetour_Clicked;
            scanView.Simulate_Clicked += ActionSimulate_Clicked;

            // Scans use the rear camera only, wait 2000 ms between continuous reads, try harder
            // and inverted images, and recognise only the five listed formats.
            var options = new MobileBarcodeScanningOptions
            {
                AutoRotate = false,
                UseFrontCameraIfAvailable = false,
                DelayBetweenContinuousScans = 2000,
                TryHarder = true,
                TryInverted = true,
                PossibleFormats = new List<ZXing.BarcodeFormat>
                {
                    ZXing.BarcodeFormat.QR_CODE,
                    ZXing.BarcodeFormat.CODE_128,
                    ZXing.BarcodeFormat.CODE_39,
                    ZXing.BarcodeFormat.EAN_13,
                    ZXing.BarcodeFormat.DATA_MATRIX,
                }
            };

            // A new page is created on every call, so the overlay handlers attached above belong
            // to this scan only.
            scanPage = new ZXingScannerPage(options, scanView);

            // Subscribe to parse result event
            scanPage.OnScanResult += (async result =>
            {
                // Stop analysis until we navigate away so we don't keep reading barcodes
                scanPage.IsAnalyzing = false;

                // If scanning dialog, stop scanning
                if (scanPage.IsScanning)
                {
                    scanPage.IsScanning = false;
                    scanPage.AutoFocus(0, 500);
                }

                // If we just cancelled, do nothing
                if (scanPage.IsEnabled == true)
                {
                    // The scanner is closed before the callback runs, so any page the callback
                    // opens is pushed after the pop has been queued.
                    StopScann();

                    // A result with no capture callback, or a null result with no cancel callback,
                    // does nothing beyond closing the scanner.
                    if(result != null && d != null)
                    {
                        d(result.Text, result.BarcodeFormat.ToString());
                    }
                    else if(result == null && cancel != null)
                    {
                        cancel();
                    }
                }
            });

            MainThread.BeginInvokeOnMainThread(() =>
            {
                Xamarin.Forms.Application.Current.MainPage.Navigation.PushModalAsync(scanPage);
            });

            return null;
        }

        /// <summary>
        /// The overlay's cancel button pops the scanner through Back. This path does not invoke the
        /// cancel callback given to Scanner.
        /// </summary>
        private void ActionRetour_Clicked(object sender, EventArgs e)
        {
            Instance.Back(true);
        }

        /// <summary>
        /// Toggles the torch of the page created by the latest Scanner call.
        /// </summary>
        private void ActionTorch_Clicked(object sender, EventArgs e)
        {
            scanPage.ToggleTorch();
        }

        /// <summary>
        /// Closes the scanner, then offers an action sheet whose choices feed canned payloads into
        /// the current capture callback with the same (text, format name) signature as a real scan.
        /// This exercises the handlers without a camera.
        /// </summary>
        private void ActionSimulate_Clicked(object sender, EventArgs e)
        {
            Instance.Back(true);

            var cfg = new Acr.UserDialogs.ActionSheetConfig()
            {
                Title = "Quel scan voulez-vous simuler ?",
                Message = "Sélectionnez l'entité que vous vouler simuler."
            };

            // Payloads follow the query form ShapeType=...&Id=..., optionally with &Action=...,
            // which capture handlers receive as raw text.
            cfg.Add("Article (11002)", () => scanCaptured("ShapeType=Article&Id=11002", "QR_CODE"));
            cfg.Add("Compteur (CH1)", () => scanCaptured("ShapeType=CompteurMesure&Id=CH1", "QR_CODE"));
            cfg.Add("ElementParc (AVD2-01)", () => scanCaptured("ShapeType=ElementParc&Id=AVD2-01", "QR_CODE"));
            cfg.Add("ZoneAstreinte - Arreter (AST1)", () => scanCaptured("ShapeType=ZoneAstreinte&Id=AST1&Action=ARRETER", "QR_CODE"));
            cfg.Add("Intervention N°230498", () => scanCaptured("ShapeType=Intervention&Id=230498", "QR_CODE"));

            // Plain payloads and an unknown format name let handlers be tested on unstructured
            // text and on unrecognised barcode types.
            cfg.Add("TEST_QR_CODE", () => scanCaptured("TEST_QR_CODE", "QR_CODE"));
            cfg.Add("TEST_CODE_128", () => scanCaptured("TEST_CODE_128", "CODE_128"));
            cfg.Add("TEST_CODE_INCONNU", () => scanCaptured("TEST_CODE_99999", "CODE_99999"));

            // The sheet is queued on the main thread because the button event may arrive while the
            // scanner is being closed.
            MainThread.BeginInvokeOnMainThread(() =>
            {
                Acr.UserDialogs.UserDialogs.Instance.ActionSheet(cfg);
            });
        }

        /// <summary>
        /// Tears the session down in order, between an EndSync event and a StopSync event raised in
        /// finally, so listeners always see the stop even if a step throws. Downloads stop, pending
        /// saves are pushed while the SQLite connection is still open, and the session is expired
        /// and cleared.
        /// </summary>
        public virtual void Logout()
        {
            // EndSync is raised before any work so that synchronisation indicators stop first.
            engine.Sync.Engine.RaiseSynchroEvent(-1, "", string.Empty, SynchroEventArgs.EState.EndSync, true, false);
            try
            {

                DownloadFileManager.Stop();

                // The push needs both a connection and the local save states, so it must run
                // before CloseSQLiteConnection below.
                if (EvrenixServices.CanConnect && DataManager.AppData.GetSaveStates().Count > 0)
                {
                    Diagnostic.Log(Diagnostic.ELevelLog.Critical, "Pull automatique [" + DataManager.AppData.GetSaveStates().Count + "]", WorkflowInterventionFactory.Factory.State.ToString(), null);
                    EvrenixServices.Execute(null);
                }

                // After this call the offline database is closed, so nothing below may read local
                // data.
                AbstractSQLOfflineDataManager.Instance.ToolBox.CloseSQLiteConnection();
                ConfigurationManagerAccess.Manager.ApplyCulture(System.Globalization.CultureInfo.CurrentUICulture.ToString());

                if (EvrenixServices.SessionUser != null)
                {
                    // Setting ExpirationDate to DateTime.MinValue and saving the session marks the
                    // stored session as expired, so it isn't reused as still valid.
                    EvrenixServices.SessionUser.ExpirationDate = DateTime.MinValue;
                    DataManager.AppData.SaveSession(EvrenixServices.SessionUser);
                }

                EvrenixServices.SessionUser = null;

                CloseServices();
            }
            finally
            {
                // Runs even when a step above throws, so the StopSync event is always raised.
                engine.Sync.Engine.RaiseSynchroEvent(-1, string.Empty, string.Empty, SynchroEventArgs.EState.StopSync, true, false);
            }
        }

        /// <summary>
        /// Logout runs synchronously on the calling thread through the registered manager, so
        /// overrides apply. Only the pop to the root page is queued on the main thread.
        /// </summary>
        public virtual void LogoutPopToRoot()
        {
            AppManagerAccess.Manager.Logout();
            MainThread.BeginInvokeOnMainThread(() =>
            {
                Xamarin.Forms.Application.Current.MainPage.Navigation.PopToRootAsync(true);
            });
        }

        public virtual void TimerLogout()
        {
        }

        /// <summary>
        /// Reads the embedded resource whose name contains "Prerequis.json". Single throws if there
        /// is none or more than one. The caller owns the returned reader and the underlying stream.
        /// </summary>
        public JsonTextReader RecupererInfosPrerequis()
        {
            string resource;
            resource = Assembly
               .GetExecutingAssembly()
               .GetManifestResourceNames()
               .Single(str => str.Contains("Prerequis.json"));

            // The stream is not disposed here because the JsonTextReader keeps reading from it
            // after this method returns.
            Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resource);
            StreamReader reader = new StreamReader(stream);
            return new JsonTextReader(reader);
        }

        /// <summary>
        /// Post-login hook. It checks for application updates only when a connection is possible
        /// and the platform isn't iOS, then starts the download manager and resets the background
        /// sync switches.
        /// </summary>
        public virtual void Login(string user)
        {
            if (EvrenixServices.CanConnect && DeviceInfo.Platform != DevicePlatform.iOS)
            {
                 AppVersionManager.CheckForUpdates();
            }

            DownloadFileManager.Start();
            Sync.ResetBackgroundCheckSwitches();
        }

        /// <summary>
        /// Locks the list, not lck, so clearing never waits for a running synchronisation.
        /// </summary>
        public void ClearBackgroundAction()
        {
            lock (BackgroundActions)
            {
                BackgroundActions.Clear();
            }
        }

        /// <summary>
        /// Periodic push of pending local saves and queued actions. It does nothing when offline or
        /// while the sync engine runs. IsLocked lets the caller return at once when another job
        /// already holds lck, instead of blocking.
        /// </summary>
        public void BackgroundAction(bool forceRefresh = false)
        {

            if (EvrenixServices.CanConnect &&  !engine.Sync.Engine.Running)
            {
                // IsLocked only probes. If another thread takes lck before the lock statement
                // below, this call still waits for it.
                if (!IsLocked())
                {
                    lock (lck)
                    {
                        BackgroundAction[] actions = null;

                        // Snapshotting and clearing under the list lock means actions queued from
                        // now on wait for the next cycle. Actions taken here are removed even if
                        // running them later fails.
                        lock (BackgroundActions)
                        {
                            actions = BackgroundActions.ToArray();
                            BackgroundActions.Clear();


                        }


                        // The job is only scheduled here. BackgroundWork takes lck again on a pool
                        // thread after this method has released it.
                        if (DataManager.AppData.GetSaveStates().Count > 0 || actions.Length > 0)
                        {
                            AppManagerAccess.Manager.BackgroundWork(() =>
                            {
                                // The pending count is read again inside the job because it may
                                // have changed since scheduling. Saves are pushed before the
                                // queued actions run.
                                if (DataManager.AppData.GetSaveStates().Count > 0)
                                {
                                    Diagnostic.Log(Diagnostic.ELevelLog.Critical, "Pull automatique [" + DataManager.AppData.GetSaveStates().Count + "]", WorkflowInterventionFactory.Factory.State.ToString(), null);
                                    EvrenixServices.Execute(null, false, true);
                                }

                                if (actions.Length > 0)
                                {
                                    Diagnostic.Log(Diagnostic.ELevelLog.Critical, "Actions automatique [" + actions.Length + "]", WorkflowInterventionFactory.Factory.State.ToString(), null);

                                    // All queued actions run in queue order inside a single
                                    // Execute call, each logged with its title first.
                                    EvrenixServices.Execute(() =>
                                    {
                                        foreach (var ba in actions)
                                        {
                                            Diagnostic.Log(Diagnostic.ELevelLog.Critical, ba.Title, WorkflowInterventionFactory.Factory.State.ToString(), null);
                                            ba.Action();
                                        }
                                    }, false, true);
                                }

                            }, null);
                        }
                    }
                }
            }
            else
            {
                // When the cycle is skipped, a warning is logged only if saves are pending,
                // reporting signal strength and whether the engine is running.
                if (DataManager.AppData.GetSaveStates().Count > 0) Diagnostic.Log(Diagnostic.ELevelLog.Warning, "BackgroundAction", $"Synchro back non effectuée, Puissance signal (Average (3) requis) : {AppManagerAccess.Manager.SignalStrenght()} + Engine running : {engine.Sync.Engine.Running}", null, true);

            }
        }

        /// <summary>
        /// Handles two deep-link forms and returns true for every input, including unrecognised
        /// ones. ReturnToTouch links carry a controller/action route after ?Bridge. OpenSession
        /// links carry an encoded login token after ?Token.
        /// </summary>
        public bool OpenUrl(string localUrl)
        {
            if (localUrl.Contains("ReturnToTouch"))
            {
                if (localUrl.Contains("?Bridge"))
                {
                    string url = localUrl.Substring(localUrl.IndexOf("?") + 8).Trim('/').Trim();
                    String id = "";

                    // For any route containing "Edit", the last segment becomes the id. The
                    // example above yields id "123" and route "Intervention/Edit", which the
                    // switch then matches.
                    if (url.Contains("Edit"))
                    {
                        var pos = url.LastIndexOf('/');
                        if (pos != -1)
                        {
                            id = url.Substring(pos).Trim('/').Trim();
                            url = url.Substring(0, pos).Trim('/').Trim();
                        }
                    }

                    // Routes are matched exactly after trimming, and any route not listed is
                    // ignored.
                    switch (url)
                    {

                        case "Intervention/Refresh":
                            InterventionUtils.Refresh();
                            break;

                        case "Intervention/Demarrer":
                            InterventionUtils.Demarrer();
                            break;

                        case "Intervention/Edit":
                            InterventionUtils.Edit(id);
                            break;

                        case "DemandeIntervention/Edit":
                            var demande = (DemandeIntervention)DomainObjectFactory.GetObject("DemandeIntervention", id);
                            if (demande != null) Instance.PresentContentPage<FicheDemandeInterventionViewModel>(demande);
                            break;

                        case "Parc/Edit":
                            var parc = ParcFactory.Factory.RechercheParc(id);
                            if (parc != null) Instance.PresentContentPage<FicheParcViewModel>(parc, false);
                            break;

                        case "Synchronisation/SyncParc":
                            AppManagerAccess.Manager.BackgroundWork(() => engine.Sync.Engine.SyncParc(), null);
                            break;

                        case "Home/Login":
                            NavigateToLogin();
                            break;

                        case "Home/DashBoard":
                        case "Home":
                            NavigateToHome();
                            break;

                        default:
                            break;
                    }
                }
            }
            else if (localUrl.Contains("OpenSession"))
            {
                if (localUrl.Contains("?Token"))
                {
                    // Skips seven characters from the first '?': "?Token" and the one character
                    // after it. The remainder is the encoded parameter set.
                    string queryToken = localUrl.Substring(localUrl.IndexOf("?") + 7);
                    if (!string.IsNullOrEmpty(queryToken))
                    {

                        // The token passes through Decode64, then Decode, then DecodeQuery, and
                        // must supply the SchemeUrl, Url, Pwd and User entries read below.
                        var param = EvrenixUtils.DecodeQuery(EvrenixUtils.Decode(EvrenixUtils.Decode64(queryToken)));
                        var schemeUrl = param["SchemeUrl"];
                        var url = !string.IsNullOrEmpty(schemeUrl) ? $"{schemeUrl}://{param["Url"]}" : param["Url"];
                        var pwd = param["Pwd"];
                        var user = param["User"];
                        // A link for the user already logged in changes nothing. Another user
                        // first logs out the current session, then authenticates with the token's
                        // address and credentials.
                        if (user != EvrenixServices.SessionUser?.User)
                        {
                            if (EvrenixServices.SessionUser != null)
                            {
                                AppManagerAccess.Manager.Logout();
                            }
                            engine.Sync.Engine.Authenticate(url, "", "", user, pwd, true);
                        }

                        return true;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Copies each string entry into the NotificationModel property of the same name by
        /// reflection, ignoring keys with no such property. It then either defers processing until
        /// the sync engine stops or handles the notification by Type. The return value only tells
        /// whether a Type was present.
        /// </summary>
        [Obsolete("Utiliser NotificationService.Show() à la place")]
        public bool ProcessNotification(IDictionary<string, string> data)
        {
            NotificationModel notifObj = new NotificationModel();
            Type type = notifObj.GetType();
            foreach (KeyValuePair<string, string> keyValuePair in data)
            {
                PropertyInfo property = type.GetProperty(keyValuePair.Key);
                if (property != null)
                    property.SetValue(notifObj, keyValuePair.Value, null);
            }
            // While synchronisation runs, the notification is processed later on the thread pool
            // and the method returns at once.
            if (engine.Sync.Engine.Running)
            {
                Task.Run(() =>
                {
                    try
                    {
                        // The copy uses the dictionary's runtime type and needs a constructor
                        // taking the dictionary. If there is none, the exception is swallowed
                        // below and the notification is dropped.
                        IDictionary<string, string> dr = (IDictionary<string, string>)Activator.CreateInstance(data.GetType(), new object[] { data });
                        while (engine.Sync.Engine.Running)
                        {
                            // Polls every ten seconds until the engine stops, then re-enters this
                            // method with the copy, which goes through the same checks again.
                            Thread.Sleep(10000);
                        }

                        ProcessNotification(dr);
                    }
                    catch
                    {

                    }
                });
                return !String.IsNullOrEmpty(notifObj.Type);
            }
            else
            {
                // Chat messages: the server-availability message triggers a Ping, messages from
                // other users are displayed, and the user's own messages are ignored.
                if (notifObj.Type == "Message")
                {
                    if (notifObj.Emetteur == "EVRENIXServer" && notifObj.Message == "Serveur EVRENIX disponible")
                    {
                        try
                        {
                            EvrenixServices.Ping();
                        }
                        catch { }
                    }
                    else if (notifObj.Emetteur != EvrenixServices.Utilisateur)
                    {
                        ShowNotification(notifObj.RoomId, $"{Trad.message_de.UpperFirstChar()} {notifObj.Emetteur}", notifObj.Message, notifObj.Type, notifObj.Route);
                    }
                }
                else if (notifObj.Type == "MessageAuto")
                {
                    // The entity id is the default message text. It is replaced below once the
                    // entity is resolved.
                    notifObj.Message = notifObj.Entite;

                    // A deletion removes only the local copy, and no route is set, so nothing is
                    // displayed for it.
                    if (notifObj.Evenement == "Suppression")
                    {
                        DomainObject domainObject = DataManager.Offline.GetObject<DomainObject>(notifObj.ShapeType, notifObj.Entite);

                        if (domainObject != null)
                            DataManager.Offline.Delete(domainObject);
                    }
                    else
                    {
                        // For other events the entity is fetched online and appended to the
                        // offline store before the type-specific handling reads it locally.
                        DomainObject domainObject2 = DataManager.Online.GetObject<DomainObject>(notifObj.ShapeType, notifObj.Entite);

                        if (domainObject2 != null)
                            DataManager.Offline.Append(domainObject2.ShapeType, domainObject2);


                        // Park elements are resynchronised in the background, and the route and
                        // message are built from the local object.
                        if (notifObj.ShapeType == "ElementParc")
                        {
                            var parc = DomainObjectFactory.GetObject<ElementParc>(notifObj.Entite);

                            if (parc != null)
                            {
                                AppManagerAccess.Manager.BackgroundWork(() => engine.Sync.Engine.SyncElementParc(parc), null);
                                notifObj.Route = "ElementParc/" + parc.Id;
                                notifObj.Message = $"{Trad.notification_parc.UpperFirstChar()} {parc.Appellation}";
                            }
                        }
                        else
                        {
                            // Any other type is resynchronised through a filter on its
                            // IdentifiantId, in the background.
                            var filtre = new Filtre(notifObj.ShapeType);
                            filtre.AddFiltreAttribute("IdentifiantId", notifObj.Entite);

                            AppManagerAccess.Manager.BackgroundWork(() => SyncNotifFiltre(filtre), null);



                            // Summary filters of the same type are synced on this thread, and then
                            // the current page is refreshed. The cast requires the page's
                            // BindingContext to be a ViewModelBase.
                            List<Filtre> filtres = DataManager.AppData.GetFiltres()
                                                                   .FindAll(x => (x.Recapitulatif == true && x.ShapeType == notifObj.ShapeType));
                            if (filtres.Count() > 0)
                            {
                                foreach (var filtreR in filtres)
                                {
                                    engine.Sync.Engine.SyncFiltre(filtreR);
                                }
                                ((ViewModelBase)App.CurrentPage.BindingContext).RefreshPageCommand.Execute(null);
                            }




                            // For time entries, route and message are set only when another user
                            // created the entry. The route takes the form
                            // "Intervention/<intervention id>.<entry id>" when the entry is
                            // imputed to an intervention.
                            if (filtre.ShapeType == "LigneDepense")
                            {
                                var pointage = DomainObjectFactory.GetObject<LigneDepense>(notifObj.Entite);
                                if (pointage != null && pointage.UserCreationId != EvrenixServices.Utilisateur)
                                {
                                    pointage = DomainObjectFactory.GetObject<LigneDepense>(pointage.Id);
                                    if (pointage.ImputationIntervention != null)
                                    {
                                        notifObj.Route = "Intervention/" + pointage.ImputationInterventionId + "." + pointage.Id;
                                        notifObj.Message = $"{Trad.notification_planification_activite_itv.UpperFirstChar()} {Trad.num.UpperFirstChar()} {pointage.ImputationIntervention.Id}";
                                    }
                                    else
                                    {
                                        notifObj.Message = $"{Trad.notification_planification_activite.UpperFirstChar()} {pointage.TracePointage}";
                                    }

                                }

                                // Errors while refreshing an open agenda are swallowed so that the
                                // notification is still shown.
                                try
                                {
                                    if (App.CurrentPage is AgendaView)
                                    {
                                        Diagnostic.Log(Diagnostic.ELevelLog.Critical, $"Reception message auto de planif pointage", "Intervention/" + pointage.ImputationInterventionId + "." + pointage.Id, null);

                                        var agendaViewModel = (AgendaViewModel)App.CurrentPage.BindingContext;

                                        if (agendaViewModel != null)
                                            agendaViewModel.LoadPage();
                                    }
                                }
                                catch
                                {
                                }
                            }
                            else if (notifObj.ShapeType == "Intervention")
                            {
                                var itv = DomainObjectFactory.GetObject<Intervention>(notifObj.Entite);

                                if (itv != null)
                                {
                                    notifObj.Route = "Intervention/" + itv.Id;
                                    notifObj.Message = $"{Trad.notification_intervention.UpperFirstChar()} {Trad.num.UpperFirstChar()} {itv.Id}";
                                }
                            }
                            else if (notifObj.ShapeType == "DemandeIntervention")
                            {
                                var itv = DomainObjectFactory.GetObject<DemandeIntervention>(notifObj.Entite);

                                if (itv != null)
                                {
                                    notifObj.Route = "DemandeIntervention/" + itv.Id;
                                    notifObj.Message = $"{Trad.notification_demande_intervention.UpperFirstChar()} {Trad.num.UpperFirstChar()} {itv.Id}";
                                }
                            }
                        }
                    }

                    // Only automatic messages that ended up with a route are displayed. Deletions
                    // and entities that couldn't be resolved stay silent. The title carries Objet
                    // when present.
                    if (!string.IsNullOrEmpty(notifObj.Route))
                    {
                        var title = !string.IsNullOrEmpty(notifObj.Objet) ? $"{"EVRENIX"} -> {notifObj.Objet}" : "EVRENIX";
                        ShowNotification(notifObj.ShapeType, title, notifObj.Message, notifObj.Type, notifObj.Route);
                    }
                }
                else if (notifObj.Type == "Notification")
                {
                    // Plain notifications are always displayed, with an empty room id.
                    ShowNotification(string.Empty, $"{"EVRENIX"} -> Notification", notifObj.Message, notifObj.Type, notifObj.Route);
                }
                else if (notifObj.Type == "InvalidateDelete")
                {
                    // ShapeType carries several type names separated by underscores. For example
                    // "Intervention_LigneDepense" passes two names to the delete-history sync.
                    AppManagerAccess.Manager.BackgroundWork(() => engine.Sync.Engine.SyncDeleteHistoryTrace(true, false, null, notifObj.ShapeType.Split('_')), null);
                }

                // True for any non-empty Type, whether or not it was one of the handled values.
                return !String.IsNullOrEmpty(notifObj.Type);
            }
        }

        /// <summary>
        /// Opens the dialer with the number. It returns false for a null or empty number and for
        /// any error. Only an unsupported dialer also shows an alert.
        /// </summary>
        public bool CallNumber(string number)
        {
            if (!string.IsNullOrEmpty(number))
            {
                try
                {
                    PhoneDialer.Open(number);
                    return true;
                }
                catch (FeatureNotSupportedException)
                {
                    Dialog.ShowAlert(Trad.erreur.UpperFirstChar(), Trad.error_dialer_not_supported.UpperFirstChar(), Trad.ok.UpperFirstChar(), null);
                    return false;
                }
                catch (Exception)
                {
                    return false;
                }
            }
            else return false;
        }

        /// <summary>
        /// Maps the application's accuracy enum to the platform one (Medium for any other value)
        /// and requests a fix with a timeout in seconds. If that gives nothing, it falls back to
        /// the last known location. Callbacks are optional. Being async void, the method returns
        /// before the result is available.
        /// </summary>
        public virtual async void GetPosition(ELocationAccuracy desiredAccuracy, int timeOut, Action<LocalisationPoint> onSuccess, Action<Exception> onError)
        {
            try
            {
                // Medium is the default for any enum value not tested below.
                var accuracy = Xamarin.Essentials.GeolocationAccuracy.Medium;

                if (desiredAccuracy == ELocationAccuracy.Best) accuracy = Xamarin.Essentials.GeolocationAccuracy.Best;
                else if (desiredAccuracy == ELocationAccuracy.Default) accuracy = Xamarin.Essentials.GeolocationAccuracy.Default;
                else if (desiredAccuracy == ELocationAccuracy.High) accuracy = Xamarin.Essentials.GeolocationAccuracy.High;
                else if (desiredAccuracy == ELocationAccuracy.Low) accuracy = Xamarin.Essentials.GeolocationAccuracy.Low;
                else if (desiredAccuracy == ELocationAccuracy.Lowest) accuracy = Xamarin.Essentials.GeolocationAccuracy.Lowest;

                var request = new GeolocationRequest()
                {
                    DesiredAccuracy = accuracy,
                    Timeout = TimeSpan.FromSeconds(timeOut)
                };

                var location = await Xamarin.Essentials.Geolocation.GetLocationAsync(request);

                // When neither the fix nor the last known location exists, onError receives null
                // rather than an exception.
                if (location == null) location = await Geolocation.GetLastKnownLocationAsync();
                if (location != null)
                {
                    onSuccess?.Invoke(positionConverter(location));
                }
                else
                {
                    onError?.Invoke(null);
                }
            }
            catch (Exception ex)
            {
                onError?.Invoke(ex);
            }
        }

        /// <summary>
        /// Copies the location fields and classifies the source from its accuracy and the platform.
        /// </summary>
        private LocalisationPoint positionConverter(Xamarin.Essentials.Location position)
        {
            var point = new LocalisationPoint()
            {
                Accuracy = position.Accuracy,
                Altitude = position.Altitude,
                Latitude = position.Latitude,
                Longitude = position.Longitude,
                Speed = position.Speed,
                Timestamp = position.Timestamp,
            };

            // Accuracy up to 30 counts as satellite positioning. For example 12 gives ObjGPS,
            // while 150 gives ObjLan on UWP and ObjCellID elsewhere. A missing accuracy fails this
            // test and falls through to the platform branches.
            if (position.Accuracy <= 30)
            {
                point.TypePosition = CodeLibelles.TypePosition.ObjGPS;
            }
            else if (DeviceInfo.Platform == DevicePlatform.UWP)
            {
                point.TypePosition = CodeLibelles.TypePosition.ObjLan;
            }
            else
            {
                point.TypePosition = CodeLibelles.TypePosition.ObjCellID;

            }

            return point;
        }

        /// <summary>
        /// Does nothing for a null filter. Otherwise it runs, through EvrenixServices.Execute, the
        /// specialised sync for time entries, interventions and requests, or the generic filter
        /// sync for any other type.
        /// </summary>
        public void SyncNotifFiltre(Filtre filtre, bool avecDonneesAssociees = true)
        {
            if (filtre != null)
            {
                EvrenixServices.Execute(() =>
               {
                   if (filtre.ShapeType == "LigneDepense")
                   {
                       engine.Sync.Engine.SyncPointages(filtre, true, avecDonneesAssociees);
                   }
                   else if (filtre.ShapeType == "Intervention")
                   {
                       engine.Sync.Engine.SyncInterventions(filtre, true, avecDonneesAssociees, true);
                   }
                   else if (filtre.ShapeType == "DemandeIntervention")
                   {
                       engine.Sync.Engine.SyncDemandesInterventions(filtre, true, avecDonneesAssociees);
                   }
                   else
                   {
                       engine.Sync.Engine.SyncFiltre(filtre);
                   }
               }, true, true);
            }
        }

        /// <summary>
        /// Opens the web client in the browser at Adresse/controller/action, with data as query
        /// parameters, then appends an encoded credential token and a fixed Config value. For
        /// example controller "Parc", action "Index" and {Id=5} give
        /// ".../Parc/Index?Id=5&amp;userToken=...&amp;Config=...".
        /// </summary>
        public virtual void IEvrenixNavigateur(string action, string controller, IDictionary<string, string> data)
        {
            var url = EvrenixServices.IEvrenix.Adresse;
            url += "/" + controller;
            url += "/" + action;
            var param = "";
            // Keys and values are concatenated without URL encoding, so they must not contain '&'
            // or '='.
            foreach (var d in data)
            {
                if (param != "")
                {
                    param += "&";
                }
                param += d.Key + "=" + d.Value;
            }
            if (!string.IsNullOrEmpty(param))
            {
                url += "?" + param;
            }

            // With SSO only the operating-system identity is sent. Otherwise the stored user name
            // and password of the current session are sent, and both are null when there is no
            // session.
            var usr = new Dictionary<string, string>();

            if (EvrenixServices.SSO)
            {
                usr["loginos"] = AppManagerAccess.Manager.Identity;
            }
            else
            {
                usr["user"] = EvrenixServices.SessionUser?.User;
                usr["pwd"] = EvrenixServices.SessionUser?.Mdp;

            }

            // The token is URL-encoded because the encoded form may contain characters that are
            // reserved in a query string.
            var token = EvrenixUtils.Encode(EvrenixUtils.EncodeQuery(usr));

            url = string.Format("{0}&userToken={1}&Config={2}", url, HttpUtility.UrlEncode(token), "EVRENIXTouch");
            LauncherAppService.OpenBrowserAsync(url);
        }

        /// <summary>
        /// Outside UWP the navigation runs on a pool thread and is awaited. On UWP it is queued on
        /// the main thread and the returned task completes without waiting for it.
        /// </summary>
        public virtual async Task PresentContentPage<TViewModel>(params object[] parameters) where TViewModel : ViewModelBase
        {
            if (!(Device.RuntimePlatform == "UWP"))
            {
                await Task.Run(() =>
                {
                    NavigationService.Navigate<TViewModel>(parameters, false, false);
                });
            }
            else
            {
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    NavigationService.Navigate<TViewModel>(parameters, false, false);
                });
            }
        }

        /// <summary>
        /// Same as PresentContentPage except that true is passed as the second argument to
        /// Navigate.
        /// </summary>
        public virtual async Task PresentContentPageAndRemoveCurrentPage<TViewModel>(params object[] parameters) where TViewModel : ViewModelBase
        {
            if (!(Device.RuntimePlatform == "UWP"))
            {
                await Task.Run(() =>
                {
                    NavigationService.Navigate<TViewModel>(parameters, true, false);
                });
            }
            else
            {
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    NavigationService.Navigate<TViewModel>(parameters, true, false);
                });
            }
  
        }

        /// <summary>
        /// Pops the top page on the main thread, modal or not according to App.IsModal. Calls made
        /// while a pop is awaited are ignored.
        /// </summary>
        public virtual void Back(bool isAnimated = true)
        {
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                // The flag is cleared only after the pop completes, so two quick taps pop a single
                // page.
                if (!_backPending)
                {
                    _backPending = true;
                    if (App.IsModal)
                    {
                        await Xamarin.Forms.Application.Current.MainPage.Navigation.PopModalAsync(isAnimated);
                    }
                    else
                    {
                        await Xamarin.Forms.Application.Current.MainPage.Navigation.PopAsync(isAnimated);
                    }

                    _backPending = false;
                }
            });
        }

        /// <summary>
        /// Returns to the dashboard that fits the application name. If one is already in the stack,
        /// the pages between it and the current page are removed and Back pops the current page.
        /// Otherwise a new dashboard is pushed.
        /// </summary>
        public virtual void NavigateToHome(bool isAnimated = true)
        {
            MainThread.BeginInvokeOnMainThread(() =>
            {
                // Only the exact application name "EVRENIXTouchDI" selects the DI dashboard, and
                // every other name uses the standard one.
                var dashboardType = AppManagerAccess.Manager.ApplicationName == "EVRENIXTouchDI" ? typeof(DashboardDIView) : typeof(DashboardView);

                var page = App.CurrentPage.Navigation.NavigationStack.FirstOrDefault(x => x.GetType() == dashboardType);

                if (page != null)
                {
                    var prevpage = App.PreviousPage;

                    // The loop removes App.PreviousPage until that page is the dashboard, leaving
                    // only the current page above it for Back to pop.
                    while (prevpage.GetType() != dashboardType)
                    {
                        App.CurrentPage.Navigation.RemovePage(prevpage);
                        prevpage = App.PreviousPage;
                    }

                    Back(true);
                }
                else
                {
                    if (AppManagerAccess.Manager.ApplicationName == "EVRENIXTouchDI")
                    {
                        PresentContentPage<DashboardDIViewModel>();
                    }
                    else
                    {
                        PresentContentPage<DashboardViewModel>();
                    }
                }
            });
        }

        /// <summary>
        /// Looks the session up before popping, pops to the root page, and, when the root page is
        /// bound to a LoginViewModel, opens that session through its command. An empty or unknown
        /// id just returns to the root. It runs on the caller's thread.
        /// </summary>
        public async void NavigateToLogin(string sessionId = "")
        {
            SessionUserState session = null;
            if (!string.IsNullOrEmpty(sessionId))
            {
                session = DataManager.AppData.LoadSessions().FirstOrDefault(x => x.Id == sessionId);
            }

            // The lookup above happens first because it reads stored sessions, while the command
            // below needs the root page to be on top already.
            await App.CurrentPage.Navigation.PopToRootAsync();

            var loginViewModel = Xamarin.Forms.Application.Current.MainPage.Navigation.NavigationStack.FirstOrDefault()?.BindingContext as LoginViewModel;

            if (session != null && loginViewModel != null)
            {
                loginViewModel.SessionOpenCommand.Execute(session);
            }
        }

        /// <summary>
        /// Same pattern as NavigateToHome with the sessions page as target. The login page is
        /// pushed when the sessions page is not in the stack.
        /// </summary>
        public virtual void LoginPage(bool isAnimated = true)
        {
            MainThread.BeginInvokeOnMainThread(() =>
            {
                var page = App.CurrentPage.Navigation.NavigationStack.FirstOrDefault(x => x is SessionsUtilisateursView);

                if (page != null)
                {
                    var prevpage = App.PreviousPage;

                    while (!(prevpage is SessionsUtilisateursView))
                    {
                        App.CurrentPage.Navigation.RemovePage(prevpage);
                        prevpage = App.PreviousPage;
                    }

                    Back(true);
                }
                else
                {
                    PresentContentPage<LoginViewModel>();
                }
            });
        }

        /// <summary>
        /// Returns the per-user key, rebuilding it under lckUserKey when there is none or when the
        /// licence or public key changed.
        /// </summary>
        static byte[] GetUserDesKey()
        {
            lock (lckUserKey)
            {
                // Replacing the whole object instead of updating it keeps the recorded licence,
                // public key and key consistent for readers that already hold the old object.
                if (userDesKey == null || !userDesKey.Valid())
                {
                    userDesKey = new UserDesKey();
                    userDesKey.Compute(tdesKey);
                }

            }

            return userDesKey.DesKey;
        }

        /// <summary>
        /// Input that is not valid base64 is returned unchanged, so plain text passes through.
        /// Otherwise it is decrypted with the fixed key and IV and read as UTF-8. Decode(Encode(s))
        /// returns s.
        /// </summary>
        public string Decode(string query)
        {
            byte[] inputByteArray;

            // Only the base64 conversion is guarded. A wrong key or bad padding still throws from
            // FlushFinalBlock below.
            try
            {
                inputByteArray = Convert.FromBase64String(query);
            }
            catch
            {
                return query;
            }

            // DESCryptoServiceProvider defaults to CBC mode with PKCS7 padding, so ciphertext is
            // always a multiple of eight bytes.
            System.Security.Cryptography.DESCryptoServiceProvider cryptoProvider = new System.Security.Cryptography.DESCryptoServiceProvider();
            using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
            {
                using (System.Security.Cryptography.CryptoStream cs = new System.Security.Cryptography.CryptoStream(ms, cryptoProvider.CreateDecryptor(tdesKey, tdesIV), System.Security.Cryptography.CryptoStreamMode.Write))
                {
                    cs.Write(inputByteArray, 0, inputByteArray.Length);
                    // FlushFinalBlock processes the last padded block. Without it the final bytes
                    // would be missing from the stream.
                    cs.FlushFinalBlock();
                }
                Encoding encoding = System.Text.Encoding.UTF8;
                return encoding.GetString(ms.ToArray());
            }
        }

        /// <summary>
        /// Encrypts the UTF-8 bytes with the fixed key and IV and returns base64. For example a
        /// 5-byte input gives 8 bytes, or 12 base64 characters, and an 8-byte input gives 16 bytes
        /// because a full padding block is added.
        /// </summary>
        public string Encode(string query)
        {
            System.Security.Cryptography.DESCryptoServiceProvider cryptoProvider = new System.Security.Cryptography.DESCryptoServiceProvider();
            byte[] inputByteArray = Encoding.UTF8.GetBytes(query);
            using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
            {
                using (System.Security.Cryptography.CryptoStream cs = new System.Security.Cryptography.CryptoStream(ms, cryptoProvider.CreateEncryptor(tdesKey, tdesIV), System.Security.Cryptography.CryptoStreamMode.Write))
                {
                    cs.Write(inputByteArray, 0, inputByteArray.Length);
                    cs.FlushFinalBlock();
                }
                return System.Convert.ToBase64String(ms.ToArray());
            }
        }

        /// <summary>
        /// Byte-array counterpart of Decode(string) without the base64 step. Input that is not
        /// valid ciphertext throws instead of being returned unchanged.
        /// </summary>
        public byte[] Decode(byte[] inputByteArray)
        {
            System.Security.Cryptography.DESCryptoServiceProvider cryptoProvider = new System.Security.Cryptography.DESCryptoServiceProvider();
            using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
            {
                using (System.Security.Cryptography.CryptoStream cs = new System.Security.Cryptography.CryptoStream(ms, cryptoProvider.CreateDecryptor(tdesKey, tdesIV), System.Security.Cryptography.CryptoStreamMode.Write))
                {
                    cs.Write(inputByteArray, 0, inputByteArray.Length);
                    cs.FlushFinalBlock();
                }
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Byte-array counterpart of Encode(string). The output is raw ciphertext and is not
        /// base64-encoded.
        /// </summary>
        public byte[] Encode(byte[] inputByteArray)
        {
            System.Security.Cryptography.DESCryptoServiceProvider cryptoProvider = new System.Security.Cryptography.DESCryptoServiceProvider();
            using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
            {
                using (System.Security.Cryptography.CryptoStream cs = new System.Security.Cryptography.CryptoStream(ms, cryptoProvider.CreateEncryptor(tdesKey, tdesIV), System.Security.Cryptography.CryptoStreamMode.Write))
                {
                    cs.Write(inputByteArray, 0, inputByteArray.Length);
                    cs.FlushFinalBlock();
                }
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Encrypts with the key derived from the current licence and public key. The data can be
        /// decoded only while the same pair is active.
        /// </summary>
        public byte[] EncodeUserData(byte[] data)
        {
            System.Security.Cryptography.DESCryptoServiceProvider cryptoProvider = new System.Security.Cryptography.DESCryptoServiceProvider();
            using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
            {
                using (System.Security.Cryptography.CryptoStream cs = new System.Security.Cryptography.CryptoStream(ms, cryptoProvider.CreateEncryptor(GetUserDesKey(), tdesIV), System.Security.Cryptography.CryptoStreamMode.Write))
                {
                    cs.Write(data, 0, data.Length);
                    cs.FlushFinalBlock();
                }
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Decrypts with the current per-user key. After the licence or public key changes,
        /// GetUserDesKey derives a different key, and data encoded earlier will not decrypt.
        /// </summary>
        public byte[] DecodeUserData(byte[] data)
        {
            System.Security.Cryptography.DESCryptoServiceProvider cryptoProvider = new System.Security.Cryptography.DESCryptoServiceProvider();
            using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
            {
                using (System.Security.Cryptography.CryptoStream cs = new System.Security.Cryptography.CryptoStream(ms, cryptoProvider.CreateDecryptor(GetUserDesKey(), tdesIV), System.Security.Cryptography.CryptoStreamMode.Write))
                {
                    cs.Write(data, 0, data.Length);
                    cs.FlushFinalBlock();
                }
                return ms.ToArray();
            }
        }
    }
}
