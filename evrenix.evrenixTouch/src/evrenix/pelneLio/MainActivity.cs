using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using core;
using data;
using evrenix.evrenixTouch;
using evrenix.evrenixTouch.Service;
using evrenix.evrenixTouch.Tools;
using evrenix.mobility.Touch;
using evrenix.mobility.Touch.Services;
using Service;
using SQLite;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: Dependency(typeof(KeyboardService))]
[assembly: Dependency(typeof(LauncherAppService))]
[assembly: Dependency(typeof(MapService))]
[assembly: Dependency(typeof(NotificationService))]
[assembly: Dependency(typeof(UserActivityService))]

namespace evrenix.pelneLio
{
    /// <summary>
    /// The activity Android starts: it sets up Xamarin.Forms and the app's managers, then shows the
    /// shared App. A link it is opened with (at creation, or on a new intent while it runs) goes
    /// to AbstractAppManager.OpenUrl.
    /// </summary>
    [Activity(MainLauncher = true, LaunchMode = LaunchMode.SingleTop)]
    public class MainActivity : FormsAppCompatActivity
    {
        /// <summary>
        /// Told of every touch on the screen (UserActivityService watches for inactivity).
        /// </summary>
        public Action<MotionEvent> UserActivityAction { get; set; }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            Forms.Init(this, bundle);
            FixXamarin.FixDevice();
            Xamarin.Essentials.Platform.Init(this, bundle);
            AppManager.CurrentContext = this;
            ResourceTable.Register();

            // The managers live as long as the process: an activity created again keeps them.
            if (AppManagerAccess.Manager == null)
            {
                // EvrenixServices reads the device id from the manager as soon as it is touched.
                var appManager = new AppManager();
                AppManagerAccess.Manager = appManager;
                appManager.InitPortable();
                ConfigurationManagerAccess.Manager = new ConfigurationManager();
                DataManager.SetOfflineDataManager(new SQLLocalManager());
                DataManager.SetAppDataManager(new CacheAppDataManager(new LocalManager()));
                DataManager.SetOnlineDataManager(new ServiceDataManager());
            }

            LoadApplication(new App());
            DependencyService.Get<IUserActivityService>().Initialize();
            OpenLink(Intent);
        }

        protected override void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);
            OpenLink(intent);
        }

        /// <summary>
        /// The link's data (a session link the journal makes, corimtouch://OpenSession?Token=…, or
        /// a ReturnToTouch bridge) is opened off the main thread, as signing in waits on dialogs.
        /// </summary>
        void OpenLink(Intent intent)
        {
            if (intent?.Data != null)
                Task.Run(() => AbstractAppManager.Instance.OpenUrl(intent.Data.ToString()));
        }

        protected override void OnResume()
        {
            base.OnResume();
            AppManager.InBackground = false;
        }

        protected override void OnPause()
        {
            AppManager.InBackground = true;
            base.OnPause();
        }

        public override bool DispatchTouchEvent(MotionEvent ev)
        {
            UserActivityAction?.Invoke(ev);
            return base.DispatchTouchEvent(ev);
        }

        /// <summary>
        /// A code read by the device's own scanner (MaterialScanner): it goes to the screen waiting
        /// for a scan, as the camera's would, and closes the camera if it is open.
        /// </summary>
        public void OnMaterialScan(string code, string type)
        {
            var manager = AbstractAppManager.Instance;
            if (manager.scanCaptured != null)
            {
                if (manager.scanPage != null && App.CurrentPage == manager.scanPage)
                {
                    manager.StopScann();
                }
                manager.scanCaptured(code, type);
            }
        }
    }
}
