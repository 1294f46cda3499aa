using Android.Content;

namespace evrenix.evrenixTouch.service
{
    /// <summary>
    /// The makers' own auto-start switch (Xiaomi, Oppo, Vivo, Huawei…), which must be on for the
    /// app's services to start by themselves. A phone without such a manager starts them anyway.
    /// </summary>
    public class AutoStartService
    {
        /// <summary>
        /// Packages of the makers' auto-start managers.
        /// </summary>
        static readonly string[] Managers = { "com.miui.securitycenter", "com.coloros.safecenter", "com.vivo.permissionmanager", "com.huawei.systemmanager", "com.letv.android.letvsafe", "com.asus.mobilemanager" };

        static AutoStartService instance;

        public static AutoStartService Instance()
        {
            if (instance == null)
            {
                instance = new AutoStartService();
            }
            return instance;
        }

        /// <summary>
        /// True when the phone has no auto-start manager; with one, the switch can't be read, so
        /// the user is asked.
        /// </summary>
        public bool IsAutoStartEnable()
        {
            return ManagerIntent(Android.App.Application.Context) == null;
        }

        /// <summary>
        /// Opens the maker's auto-start manager.
        /// </summary>
        public void GetAutoStartPermission(Context context)
        {
            var intent = ManagerIntent(context);
            if (intent != null)
            {
                intent.AddFlags(ActivityFlags.NewTask);
                context.StartActivity(intent);
            }
        }

        static Intent ManagerIntent(Context context)
        {
            foreach (var manager in Managers)
            {
                var intent = context.PackageManager.GetLaunchIntentForPackage(manager);
                if (intent != null)
                    return intent;
            }
            return null;
        }
    }
}
