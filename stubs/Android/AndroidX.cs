// Stand-in for AndroidX (AppCompat, Core, ViewPager), Google Material tabs, Google Play services
// and Firebase, as the Android head calls them. This device has no Google Play services: Firebase
// calls fail as they do on such a device.
using System;
using Android.Content;
using Android.Content.Res;
using Android.Graphics.Drawables;
using Android.Views;

namespace AndroidX.AppCompat.App
{
    public class AppCompatActivity : Android.App.Activity
    {
    }
}

namespace AndroidX.Core.App
{
    public static class NotificationCompat
    {
        public const int VisibilityPublic = 1;
        public const int PriorityHigh = 1;

        public class Builder
        {
            readonly Android.App.Notification notification = new Android.App.Notification();

            public Builder(Context context, string channelId)
            {
                notification.ChannelId = channelId;
            }

            public Builder SetSmallIcon(int icon) { notification.SmallIcon = icon; return this; }
            public Builder SetContentTitle(string title) { notification.Title = title; return this; }
            public Builder SetContentText(string text) { notification.Text = text; return this; }
            public Builder SetContentIntent(Android.App.PendingIntent intent) { notification.ContentIntent = intent; return this; }
            public Builder SetAutoCancel(bool autoCancel) { notification.AutoCancel = autoCancel; return this; }
            public Builder SetOngoing(bool ongoing) { notification.Ongoing = ongoing; return this; }
            /// <summary>
            /// The priority is ignored and never reaches the notification, whereas AndroidX's
            /// builder stores it for devices older than notification channels.
            /// </summary>
            public Builder SetPriority(int priority) { return this; }
            /// <summary>
            /// The visibility is ignored and never reaches the notification, whereas AndroidX's
            /// builder sets it on the notification it builds.
            /// </summary>
            public Builder SetVisibility(int visibility) { return this; }

            public Builder SetProgress(int max, int progress, bool indeterminate)
            {
                notification.ProgressMax = max;
                notification.Progress = progress;
                notification.Indeterminate = indeterminate;
                return this;
            }

            public Android.App.Notification Build()
            {
                return notification.Copy();
            }
        }
    }

    public class NotificationManagerCompat : Java.Lang.Object
    {
        readonly Android.App.NotificationManager manager;

        NotificationManagerCompat(Android.App.NotificationManager manager)
        {
            this.manager = manager;
        }

        public static NotificationManagerCompat From(Context context)
        {
            return new NotificationManagerCompat((Android.App.NotificationManager)context.GetSystemService(Context.NotificationService));
        }

        public void Notify(int id, Android.App.Notification notification) { manager.Notify(id, notification); }
        public void Cancel(int id) { manager.Cancel(id); }
    }
}

namespace AndroidX.Core.Content
{
    public static class ContextCompat
    {
        public static int GetColor(Context context, int id)
        {
            return context.Resources.GetColor(id);
        }
    }

    public class FileProvider : Java.Lang.Object
    {
        public static Android.Net.Uri GetUriForFile(Context context, string authority, Java.IO.File file)
        {
            // The URI uses only the authority and the file name, and this method never throws.
            // AndroidX's FileProvider reads the provider's configured paths, puts the matching
            // path name in the URI and throws when the authority or the file's folder is not
            // configured.
            return Android.Net.Uri.Parse("content://" + authority + "/" + Uri.EscapeDataString(System.IO.Path.GetFileName(file.Path)));
        }
    }
}

namespace AndroidX.Core.Content.Resources
{
    public static class ResourcesCompat
    {
        public static Drawable GetDrawable(Android.Content.Res.Resources res, int id, Android.Content.Res.Resources.Theme theme)
        {
            // The theme is ignored here, whereas ResourcesCompat resolves theme attributes in the
            // drawable with it.
            return res.GetDrawable(id);
        }
    }
}

namespace AndroidX.Core.Graphics.Drawable
{
    public static class DrawableCompat
    {
        public static Android.Graphics.Drawables.Drawable Wrap(Android.Graphics.Drawables.Drawable drawable)
        {
            return drawable;
        }

        public static void SetTintList(Android.Graphics.Drawables.Drawable drawable, ColorStateList tint)
        {
            drawable.TintList = tint;
        }
    }
}

namespace AndroidX.ViewPager.Widget
{
    public class ViewPager : ViewGroup
    {
        public ViewPager(Context context) : base(context)
        {
        }

        public int CurrentItem { get; set; }
    }
}

namespace Google.Android.Material.Tabs
{
    using System.Collections.Generic;

    public class TabLayout : ViewGroup
    {
        readonly List<Tab> tabs = new List<Tab>();

        public TabLayout(Context context) : base(context)
        {
        }

        public int TabCount => tabs.Count;

        public Tab GetTabAt(int index)
        {
            return index >= 0 && index < tabs.Count ? tabs[index] : null;
        }

        public Tab NewTab()
        {
            return new Tab(Context);
        }

        public void AddTab(Tab tab)
        {
            tabs.Add(tab);
        }

        public class Tab : Java.Lang.Object
        {
            readonly Context context;

            internal Tab(Context context)
            {
                this.context = context;
            }

            public string Text { get; set; }
            public Drawable Icon { get; set; }
            public View CustomView { get; private set; }

            public Tab SetText(string text) { Text = text; return this; }
            public Tab SetIcon(Drawable icon) { Icon = icon; return this; }
            public Tab SetCustomView(View view) { CustomView = view; return this; }

            public Tab SetCustomView(int layoutResId)
            {
                CustomView = new LayoutInflater(context).Inflate(layoutResId, null);
                return this;
            }
        }
    }
}

namespace Android.Gms.Common
{
    public static class ConnectionResult
    {
        public const int Success = 0;
        public const int ServiceMissing = 1;
    }

    public class GoogleApiAvailability : Java.Lang.Object
    {
        public static GoogleApiAvailability Instance { get; } = new GoogleApiAvailability();

        /// <summary>Google Play services are not installed on this device.</summary>
        public int IsGooglePlayServicesAvailable(Context context)
        {
            return ConnectionResult.ServiceMissing;
        }
    }
}

namespace Android.Gms.Tasks
{
    public class Task : Java.Lang.Object
    {
        internal Task(System.Threading.Tasks.Task<Java.Lang.Object> task)
        {
            Inner = task;
        }

        internal System.Threading.Tasks.Task<Java.Lang.Object> Inner { get; }
    }
}

namespace Android.Gms.Extensions
{
    public static class TasksExtensions
    {
        public static System.Threading.Tasks.Task<Java.Lang.Object> GetAwaiter(this Android.Gms.Tasks.Task task)
        {
            return task.Inner;
        }
    }
}

namespace Firebase
{
    static class Unavailable
    {
        internal static Android.Gms.Tasks.Task Task()
        {
            return new Android.Gms.Tasks.Task(System.Threading.Tasks.Task.FromException<Java.Lang.Object>(
                new InvalidOperationException("Firebase is not available: this device has no Google Play services.")));
        }
    }
}

namespace Firebase.Installations
{
    public class FirebaseInstallations : Java.Lang.Object
    {
        public static FirebaseInstallations Instance { get; } = new FirebaseInstallations();

        public Android.Gms.Tasks.Task GetId()
        {
            return Firebase.Unavailable.Task();
        }
    }
}

namespace Firebase.Messaging
{
    public class FirebaseMessaging : Java.Lang.Object
    {
        public static FirebaseMessaging Instance { get; } = new FirebaseMessaging();

        public Android.Gms.Tasks.Task GetToken()
        {
            return Firebase.Unavailable.Task();
        }
    }
}
