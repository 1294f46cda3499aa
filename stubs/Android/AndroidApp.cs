// Stand-in for Mono.Android's application model (Android.App, Android.Content, Android.OS,
// Android.Runtime, Android.Util, Android.Net, Android.Media): contexts, activities, services,
// intents, notifications, dialogs and the main looper, as plain objects run by the AndroidHost.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Views;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public bool MainLauncher { get; set; }
        public string Label { get; set; }
        public string Icon { get; set; }
        public string RoundIcon { get; set; }
        public string Theme { get; set; }
        public string Name { get; set; }
        public bool Exported { get; set; }
        public LaunchMode LaunchMode { get; set; }
        public Android.Content.PM.ConfigChanges ConfigurationChanges { get; set; }
        public Android.Content.PM.ScreenOrientation ScreenOrientation { get; set; }
    }

    public enum LaunchMode
    {
        Multiple = 0,
        SingleTop = 1,
        SingleTask = 2,
        SingleInstance = 3
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute
    {
        public string Name { get; set; }
        public bool Exported { get; set; }
    }

    public class Application : ContextWrapper
    {
        /// <summary>The application's context, set by the host before the activity starts.</summary>
        public static Context Context { get; set; }

        /// <summary>The main thread's context, as Xamarin.Android offers it.</summary>
        public static SynchronizationContext SynchronizationContext => Looper.MainLooper?.SynchronizationContext;
    }

    public class Activity : ContextThemeWrapper
    {
        /// <summary>Raised when the activity finishes (Finish, FinishAffinity); the host stops then.</summary>
        public static event EventHandler Finished;

        public bool IsFinishing { get; private set; }

        public virtual Intent Intent { get; set; }

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnStart()
        {
        }

        protected virtual void OnResume()
        {
        }

        protected virtual void OnPause()
        {
        }

        protected virtual void OnStop()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        /// <summary>A singleTop activity already on top is handed the intent that would have started it again.</summary>
        protected virtual void OnNewIntent(Intent intent)
        {
        }

        public virtual void OnBackPressed()
        {
            Finish();
        }

        public virtual bool DispatchTouchEvent(MotionEvent ev)
        {
            return false;
        }

        public void RunOnUiThread(Action action)
        {
            if (Looper.MainLooper.IsCurrentThread)
                action();
            else
                Looper.MainLooper.Post(action);
        }

        public virtual void Finish()
        {
            if (IsFinishing)
                return;
            IsFinishing = true;
            Finished?.Invoke(this, EventArgs.Empty);
        }

        public void FinishAffinity()
        {
            Finish();
        }

        // The lifecycle as the system drives it: the host calls these in Android's order.
        public void PerformCreate(Bundle bundle) { OnCreate(bundle); }
        public void PerformStart() { OnStart(); }
        public void PerformResume() { OnResume(); }
        public void PerformPause() { OnPause(); }
        public void PerformStop() { OnStop(); }
        public void PerformDestroy() { OnDestroy(); }
        public void PerformNewIntent(Intent intent) { OnNewIntent(intent); }
    }

    public abstract class Service : ContextWrapper
    {
        public virtual void OnCreate()
        {
        }

        public virtual StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            return StartCommandResult.Sticky;
        }

        public abstract IBinder OnBind(Intent intent);

        public virtual void OnDestroy()
        {
        }

        /// <summary>
        /// StopSelf does nothing in this stub, unlike Android, where it stops the service and calls
        /// OnDestroy.
        /// </summary>
        public void StopSelf()
        {
        }
    }

    /// <summary>Handles each start request on one worker thread, one after the other, then stops.</summary>
    public abstract class IntentService : Service
    {
        readonly object gate = new object();

        /// <summary>
        /// Each request gets its own new thread in this stub, and the lock only keeps two handlers
        /// from running at once, so requests may run out of order. Android's IntentService uses one
        /// worker thread that takes intents in arrival order and stops the service once the queue
        /// is empty; this stub never stops it.
        /// </summary>
        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            new Thread(() =>
            {
                lock (gate)
                {
                    OnHandleIntent(intent);
                }
            }) { IsBackground = true, Name = "IntentService" }.Start();
            return StartCommandResult.NotSticky;
        }

        public override IBinder OnBind(Intent intent)
        {
            return null;
        }

        protected abstract void OnHandleIntent(Intent intent);
    }

    public enum StartCommandResult
    {
        StickyCompatibility = 0,
        Sticky = 1,
        NotSticky = 2,
        RedeliverIntent = 3
    }

    [Flags]
    public enum StartCommandFlags
    {
        Redelivery = 1,
        Retry = 2
    }

    public enum NotificationImportance
    {
        Unspecified = -1000,
        None = 0,
        Min = 1,
        Low = 2,
        Default = 3,
        High = 4,
        Max = 5
    }

    public enum NotificationVisibility
    {
        Secret = -1,
        Private = 0,
        Public = 1
    }

    [Flags]
    public enum PendingIntentFlags
    {
        UpdateCurrent = 134217728,
        Immutable = 67108864
    }

    public class PendingIntent : Java.Lang.Object
    {
        public Intent Intent { get; private set; }

        /// <summary>
        /// The context, request code and flags are ignored in this stub: each call returns a new
        /// PendingIntent. On Android, UpdateCurrent with a matching request code reuses the
        /// existing one.
        /// </summary>
        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags)
        {
            return new PendingIntent { Intent = intent };
        }
    }

    /// <summary>A notification: what its builder set on it.</summary>
    public class Notification : Java.Lang.Object
    {
        public string ChannelId;
        public int SmallIcon;
        public string Title;
        public string Text;
        public bool Ongoing;
        public bool AutoCancel;
        public int Progress;
        public int ProgressMax;
        public bool Indeterminate;
        public PendingIntent ContentIntent;

        internal Notification Copy()
        {
            return (Notification)MemberwiseClone();
        }

        public class Builder
        {
            readonly Notification notification = new Notification();

            /// <summary>
            /// The context is ignored, and no channel is set on the notification.
            /// </summary>
            public Builder(Context context)
            {
            }

            public Builder(Context context, string channelId)
            {
                notification.ChannelId = channelId;
            }

            public Builder SetSmallIcon(int icon) { notification.SmallIcon = icon; return this; }
            public Builder SetContentTitle(string title) { notification.Title = title; return this; }
            public Builder SetContentText(string text) { notification.Text = text; return this; }
            /// <summary>
            /// The sound is dropped in this stub, unlike Android, which stores it on the
            /// notification.
            /// </summary>
            public Builder SetSound(Android.Net.Uri sound, Android.Media.Stream stream) { return this; }
            public Builder SetOngoing(bool ongoing) { notification.Ongoing = ongoing; return this; }
            public Builder SetProgress(int max, int progress, bool indeterminate)
            {
                notification.ProgressMax = max;
                notification.Progress = progress;
                notification.Indeterminate = indeterminate;
                return this;
            }
            /// <summary>
            /// The visibility is dropped in this stub, unlike Android, which stores it on the
            /// notification.
            /// </summary>
            public Builder SetVisibility(NotificationVisibility visibility) { return this; }
            public Notification Build() { return notification.Copy(); }
        }
    }

    public class NotificationChannel : Java.Lang.Object
    {
        public NotificationChannel(string id, string name, NotificationImportance importance)
        {
            Id = id;
            Name = name;
            Importance = importance;
        }

        public string Id { get; }
        public string Name { get; set; }
        public string Description { get; set; }
        public NotificationImportance Importance { get; set; }
        public NotificationVisibility LockscreenVisibility { get; set; }
        public Android.Net.Uri Sound { get; private set; }

        public void SetSound(Android.Net.Uri sound, Android.Media.AudioAttributes audioAttributes)
        {
            Sound = sound;
        }
    }

    /// <summary>The device's notification shade: channels and the notifications posted, by id.</summary>
    public class NotificationManager : Java.Lang.Object
    {
        internal static readonly NotificationManager Instance = new NotificationManager();

        readonly ConcurrentDictionary<string, NotificationChannel> channels = new ConcurrentDictionary<string, NotificationChannel>();

        public ConcurrentDictionary<int, Notification> Active { get; } = new ConcurrentDictionary<int, Notification>();

        public void CreateNotificationChannel(NotificationChannel channel)
        {
            // A second channel with an id already present is ignored in this stub. Android updates
            // the existing channel's name and description instead.
            channels.TryAdd(channel.Id, channel);
        }

        public NotificationChannel GetNotificationChannel(string channelId)
        {
            return channels.TryGetValue(channelId, out var channel) ? channel : null;
        }

        public void DeleteNotificationChannel(string channelId)
        {
            channels.TryRemove(channelId, out _);
        }

        public void Notify(int id, Notification notification)
        {
            // The notification is stored even when its channel was never created. On Android 8 and
            // later, such a notification is not posted.
            Active[id] = notification;
        }

        public void Cancel(int id)
        {
            Active.TryRemove(id, out _);
        }
    }

    /// <summary>A dialog window; the host shows the one on top and presses its buttons.</summary>
    public class Dialog : Java.Lang.Object
    {
        static readonly List<Dialog> showing = new List<Dialog>();

        /// <summary>Raised when a dialog is shown or dismissed.</summary>
        public static event EventHandler Changed;

        public Dialog(Context context)
        {
            Context = context;
        }

        public Context Context { get; }
        public string Title { get; set; }
        public string Message { get; set; }
        public View View { get; set; }
        public bool IsShowing { get; private set; }

        /// <summary>The buttons by their Android index (-1 positive, -2 negative, -3 neutral, 0.. items).</summary>
        public SortedDictionary<int, (string Text, EventHandler<DialogClickEventArgs> Handler)> Buttons { get; } = new SortedDictionary<int, (string, EventHandler<DialogClickEventArgs>)>();

        public event EventHandler CancelEvent;

        public static Dialog[] Showing
        {
            get { lock (showing) return showing.ToArray(); }
        }

        public void SetTitle(string title) { Title = title; }

        public virtual void Show()
        {
            lock (showing)
            {
                showing.Remove(this);
                showing.Add(this);
            }
            IsShowing = true;
            Changed?.Invoke(this, EventArgs.Empty);
        }

        public void Dismiss()
        {
            lock (showing) showing.Remove(this);
            IsShowing = false;
            Changed?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Hide dismisses the dialog in this stub. Android only hides the window, so the same
        /// dialog can be shown again.
        /// </summary>
        public void Hide()
        {
            Dismiss();
        }

        public void Cancel()
        {
            Dismiss();
            CancelEvent?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Presses the button shown with this text, as a touch on it does.</summary>
        public bool Press(string text)
        {
            foreach (var button in Buttons)
            {
                if (string.Equals(button.Value.Text, text, StringComparison.OrdinalIgnoreCase))
                {
                    Dismiss();
                    if (button.Value.Handler != null)
                        button.Value.Handler(this, new DialogClickEventArgs(button.Key));
                    else if (button.Key == -2)
                        CancelEvent?.Invoke(this, EventArgs.Empty);
                    return true;
                }
            }
            return false;
        }
    }

    public class AlertDialog : Dialog
    {
        public AlertDialog(Context context) : base(context)
        {
        }

        public void SetButton(string text, EventHandler<DialogClickEventArgs> handler) { Buttons[-1] = (text, handler); }
        public void SetButton2(string text, EventHandler<DialogClickEventArgs> handler) { Buttons[-2] = (text, handler); }
        public void SetButton3(string text, EventHandler<DialogClickEventArgs> handler) { Buttons[-3] = (text, handler); }

        public class Builder
        {
            readonly AlertDialog dialog;

            public Builder(Context context)
            {
                dialog = new AlertDialog(context);
            }

            public Builder SetView(View view) { dialog.View = view; return this; }
            public Builder SetTitle(string title) { dialog.Title = title; return this; }
            public Builder SetMessage(string message) { dialog.Message = message; return this; }
            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) { dialog.SetButton(text, handler); return this; }
            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) { dialog.SetButton2(text, handler); return this; }

            public Builder SetItems(string[] items, EventHandler<DialogClickEventArgs> handler)
            {
                for (int i = 0; i < items.Length; i++)
                    dialog.Buttons[i] = (items[i], handler);
                return this;
            }

            /// <summary>
            /// Each call returns the same dialog instance, unlike Android, which builds a new
            /// AlertDialog on each Create.
            /// </summary>
            public AlertDialog Create() { return dialog; }
            public AlertDialog Show() { dialog.Show(); return dialog; }
        }
    }

    public class DatePickerDialog : AlertDialog
    {
        public DatePickerDialog(Context context, EventHandler<DateSetEventArgs> callBack, int year, int monthOfYear, int dayOfMonth) : base(context)
        {
            DatePicker = new Android.Widget.DatePicker(context);
            DatePicker.UpdateDate(year, monthOfYear, dayOfMonth);
            SetButton("OK", (s, e) => callBack?.Invoke(this, new DateSetEventArgs(DatePicker.DateTime)));
            SetButton2("Cancel", null);
        }

        public Android.Widget.DatePicker DatePicker { get; }

        public class DateSetEventArgs : EventArgs
        {
            public DateSetEventArgs(DateTime date)
            {
                Date = date;
            }

            public DateTime Date { get; }
        }
    }

    public class TimePickerDialog : AlertDialog
    {
        public TimePickerDialog(Context context, EventHandler<TimeSetEventArgs> callBack, int hourOfDay, int minute, bool is24HourView) : base(context)
        {
            Hour = hourOfDay;
            Minute = minute;
            SetButton("OK", (s, e) => callBack?.Invoke(this, new TimeSetEventArgs(Hour, Minute)));
            SetButton2("Cancel", null);
        }

        public int Hour { get; set; }
        public int Minute { get; set; }

        public class TimeSetEventArgs : EventArgs
        {
            public TimeSetEventArgs(int hourOfDay, int minute)
            {
                HourOfDay = hourOfDay;
                Minute = minute;
            }

            public int HourOfDay { get; }
            public int Minute { get; }
        }
    }
}

namespace Android.Content
{
    public class Context : Java.Lang.Object
    {
        public const string NotificationService = "notification";
        public const string LayoutInflaterService = "layout_inflater";

        /// <summary>The package name, set by the host from the app assembly.</summary>
        public static string Package { get; set; } = "app";

        public virtual string PackageName => Package;
        public virtual Context ApplicationContext => Android.App.Application.Context;
        public virtual Resources Resources => Resources.System;
        public virtual AssetManager Assets => AssetManager.Instance;
        public virtual PackageManager PackageManager => PackageManager.Instance;

        public virtual Java.Lang.Object GetSystemService(string name)
        {
            switch (name)
            {
                case NotificationService:
                    return Android.App.NotificationManager.Instance;
                case LayoutInflaterService:
                    return new LayoutInflater(this);
                default:
                    return null;
            }
        }

        /// <summary>
        /// A file to view (ACTION_VIEW on a content uri) goes to the device's file viewer, which
        /// prints the intent; a file uri leaving the app is refused as on Android 7 and later
        /// (FileUriExposedException); no other application is installed, so nothing handles any
        /// other intent.
        /// </summary>
        public virtual void StartActivity(Intent intent)
        {
            // Explicit intents (Component set) get no special handling here, so starting one of
            // the app's own activities throws ActivityNotFoundException. Android would start it.
            // Flags such as NewTask are not checked either.
            var data = intent.Data?.ToString() ?? string.Empty;
            if (data.StartsWith("file:"))
                throw new Android.OS.FileUriExposedException(data + " exposed beyond app through Intent.getData()");
            if (intent.Action == Intent.ActionView && data.StartsWith("content:"))
            {
                System.Console.WriteLine("[Activity] " + intent);
                return;
            }
            throw new ActivityNotFoundException("No Activity found to handle " + intent);
        }
    }

    public class ContextWrapper : Context
    {
    }

    public class ContextThemeWrapper : ContextWrapper
    {
    }

    public class ActivityNotFoundException : Exception
    {
        public ActivityNotFoundException(string message) : base(message)
        {
        }
    }

    [Flags]
    public enum ActivityFlags
    {
        SingleTop = 536870912,
        NewTask = 268435456,
        ClearTop = 67108864,
        ClearWhenTaskReset = 524288,
        GrantReadUriPermission = 1
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionView = "android.intent.action.VIEW";

        readonly Dictionary<string, string> extras = new Dictionary<string, string>();

        public Intent()
        {
        }

        public Intent(string action)
        {
            Action = action;
        }

        public Intent(string action, Android.Net.Uri uri)
        {
            Action = action;
            Data = uri;
        }

        public Intent(Context packageContext, Type type)
        {
            Component = type;
        }

        public string Action { get; set; }
        public Android.Net.Uri Data { get; private set; }
        public string Type { get; private set; }
        public Type Component { get; }
        public ActivityFlags Flags { get; private set; }

        public Intent SetData(Android.Net.Uri data) { Data = data; return this; }
        public Intent SetDataAndType(Android.Net.Uri data, string type) { Data = data; Type = type; return this; }
        public Intent SetFlags(ActivityFlags flags) { Flags = flags; return this; }
        public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }
        public Intent PutExtra(string name, string value) { extras[name] = value; return this; }
        public string GetStringExtra(string name) { return extras.TryGetValue(name, out var value) ? value : null; }

        public override string ToString()
        {
            return "Intent { act=" + Action + (Data != null ? " dat=" + Data : "") + (Type != null ? " typ=" + Type : "") + (Component != null ? " cmp=" + Component.FullName : "") + " }";
        }
    }

    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        public abstract void OnReceive(Context context, Intent intent);
    }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which)
        {
            Which = which;
        }

        public int Which { get; }
    }
}

namespace Android.Content.Res
{
    public class ColorStateList : Java.Lang.Object
    {
        public ColorStateList(int[][] states, int[] colors)
        {
            States = states;
            Colors = colors;
        }

        public int[][] States { get; }
        public int[] Colors { get; }
    }

    /// <summary>
    /// The app's compiled resources: colors and drawables by id, filled by the app's resource
    /// table; names looked up by GetIdentifier get an id of their own.
    /// </summary>
    public class Resources : Java.Lang.Object
    {
        public static readonly Resources System = new Resources();

        public static readonly ConcurrentDictionary<int, int> Colors = new ConcurrentDictionary<int, int>();
        public static readonly ConcurrentDictionary<int, Func<Android.Graphics.Drawables.Drawable>> Drawables = new ConcurrentDictionary<int, Func<Android.Graphics.Drawables.Drawable>>();
        static readonly ConcurrentDictionary<string, int> identifiers = new ConcurrentDictionary<string, int>();

        public DisplayMetrics DisplayMetrics { get; } = new DisplayMetrics();

        public int GetIdentifier(string name, string defType, string defPackage)
        {
            // Every name gets an id on first lookup, and defType and defPackage are ignored. On
            // Android, an unknown name gives 0.
            return identifiers.GetOrAdd(name, n => 0x01020000 + identifiers.Count + 1);
        }

        public int GetColor(int id)
        {
            if (Colors.TryGetValue(id, out var color))
                return color;
            throw new NotFoundException("Resource ID #0x" + id.ToString("x"));
        }

        public Android.Graphics.Drawables.Drawable GetDrawable(int id)
        {
            if (Drawables.TryGetValue(id, out var drawable))
                return drawable();
            throw new NotFoundException("Resource ID #0x" + id.ToString("x"));
        }

        public class Theme : Java.Lang.Object
        {
        }

        public class NotFoundException : Exception
        {
            public NotFoundException(string message) : base(message)
            {
            }
        }
    }

    public class DisplayMetrics : Java.Lang.Object
    {
        public float Density { get; set; } = 2f;
        public float ScaledDensity { get; set; } = 2f;
        public int WidthPixels { get; set; } = 720;
        public int HeightPixels { get; set; } = 1280;
    }

    /// <summary>The app's assets; this device has none packaged.</summary>
    public class AssetManager : Java.Lang.Object
    {
        internal static readonly AssetManager Instance = new AssetManager();

        public System.IO.Stream Open(string fileName)
        {
            // Every name throws in this stub, unlike Android, which opens the asset packaged under
            // that name.
            throw new System.IO.FileNotFoundException(fileName);
        }
    }
}

namespace Android.Content.PM
{
    [Flags]
    public enum ConfigChanges
    {
        Orientation = 128,
        ScreenSize = 1024,
        UiMode = 512,
        ScreenLayout = 256,
        SmallestScreenSize = 2048
    }

    public enum ScreenOrientation
    {
        Unspecified = -1,
        Landscape = 0,
        Portrait = 1
    }

    /// <summary>No other package is installed here.</summary>
    public class PackageManager : Java.Lang.Object
    {
        internal static readonly PackageManager Instance = new PackageManager();

        public Intent GetLaunchIntentForPackage(string packageName)
        {
            // The answer is null even for the app's own package. Android returns that package's
            // launcher intent.
            return null;
        }
    }
}

namespace Android.OS
{
    public class Bundle : Java.Lang.Object
    {
    }

    /// <summary>Thrown when an intent carries a file:// uri out of the app.</summary>
    public class FileUriExposedException : Exception
    {
        public FileUriExposedException(string message) : base(message)
        {
        }
    }

    public interface IBinder
    {
    }

    public enum BuildVersionCodes
    {
        Kitkat = 19,
        Lollipop = 21,
        O = 26,
        P = 28,
        Q = 29,
        R = 30,
        S = 31,
        Tiramisu = 33
    }

    public static class Build
    {
        public static class VERSION
        {
            /// <summary>The device's API level: Android 13.</summary>
            public static BuildVersionCodes SdkInt => BuildVersionCodes.Tiramisu;
        }
    }

    /// <summary>A thread's message queue: the main thread's runs every posted action in order.</summary>
    public class Looper : Java.Lang.Object
    {
        [ThreadStatic]
        static Looper current;

        readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        long processed;
        int running;

        Looper()
        {
            Thread = Thread.CurrentThread;
            SynchronizationContext = new LooperSynchronizationContext(this);
        }

        public static Looper MainLooper { get; private set; }

        /// <summary>Raised on the looper's thread when an action throws; unset, the exception ends the process as on Android.</summary>
        public static event Action<Exception> UnhandledException;

        public Thread Thread { get; }
        public SynchronizationContext SynchronizationContext { get; }
        public bool IsCurrentThread => Thread == Thread.CurrentThread;

        /// <summary>True while nothing is queued nor running.</summary>
        public bool IsIdle => queue.Count == 0 && Volatile.Read(ref running) == 0;
        public long Processed => Interlocked.Read(ref processed);

        public static void Prepare()
        {
            // A second Prepare on the same thread replaces its looper here. Android throws, since
            // only one Looper may be created per thread. PrepareMainLooper likewise does not
            // refuse a second main looper.
            current = new Looper();
        }

        public static void PrepareMainLooper()
        {
            Prepare();
            MainLooper = current;
        }

        public static Looper MyLooper()
        {
            return current;
        }

        public static void Loop()
        {
            // With no Prepare on this thread, current is null and the next line throws
            // NullReferenceException. Android throws a RuntimeException naming the missing Looper.
            var looper = current;
            SynchronizationContext.SetSynchronizationContext(looper.SynchronizationContext);
            foreach (var action in looper.queue.GetConsumingEnumerable())
            {
                Volatile.Write(ref looper.running, 1);
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    if (UnhandledException == null)
                        throw;
                    UnhandledException(e);
                }
                finally
                {
                    Volatile.Write(ref looper.running, 0);
                    Interlocked.Increment(ref looper.processed);
                }
            }
        }

        public void Post(Action action)
        {
            // After Quit, posted actions are silently dropped.
            if (!queue.IsAddingCompleted)
                queue.Add(action);
        }

        public void Quit()
        {
            queue.CompleteAdding();
        }

        class LooperSynchronizationContext : SynchronizationContext
        {
            readonly Looper looper;

            public LooperSynchronizationContext(Looper looper)
            {
                this.looper = looper;
            }

            public override void Post(SendOrPostCallback d, object state)
            {
                looper.Post(() => d(state));
            }

            public override void Send(SendOrPostCallback d, object state)
            {
                if (looper.IsCurrentThread)
                {
                    d(state);
                    return;
                }
                using (var done = new ManualResetEventSlim())
                {
                    Exception error = null;
                    looper.Post(() =>
                    {
                        try { d(state); }
                        catch (Exception e) { error = e; }
                        finally { done.Set(); }
                    });
                    done.Wait();
                    if (error != null)
                        throw error;
                }
            }

            public override SynchronizationContext CreateCopy()
            {
                return this;
            }
        }
    }

    public class Handler : Java.Lang.Object
    {
        readonly Looper looper;

        public Handler(Looper looper)
        {
            this.looper = looper;
        }

        public bool Post(Action action)
        {
            // This always reports true, even after the looper has quit. Android's Handler.Post
            // returns false when the message cannot be queued.
            looper.Post(action);
            return true;
        }

        public bool PostDelayed(Action action, long delayMillis)
        {
            Timer timer = null;
            timer = new Timer(_ =>
            {
                timer.Dispose();
                looper.Post(action);
            });
            timer.Change(delayMillis, Timeout.Infinite);
            return true;
        }
    }
}

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.ReturnValue | AttributeTargets.Parameter)]
    public sealed class GeneratedEnumAttribute : Attribute
    {
    }

    public static class ResourceIdManager
    {
        public static void UpdateIdValues()
        {
        }
    }
}

namespace Android.Util
{
    /// <summary>The device log (logcat): lines go to the host's standard error.</summary>
    public static class Log
    {
        static int Write(string level, string tag, string msg)
        {
            Console.Error.WriteLine(level + "/" + tag + ": " + msg);
            // The stub returns 0, unlike Android, which returns the number of bytes written.
            return 0;
        }

        public static int Error(string tag, string msg) { return Write("E", tag, msg); }
        public static int Warn(string tag, string msg) { return Write("W", tag, msg); }
        public static int Info(string tag, string msg) { return Write("I", tag, msg); }
        public static int Debug(string tag, string msg) { return Write("D", tag, msg); }
        public static int Verbose(string tag, string msg) { return Write("V", tag, msg); }
    }

    public enum ComplexUnitType
    {
        Px = 0,
        Dip = 1,
        Sp = 2,
        Pt = 3
    }

    public static class TypedValue
    {
        public static float ApplyDimension(ComplexUnitType unit, float value, Android.Content.Res.DisplayMetrics metrics)
        {
            switch (unit)
            {
                case ComplexUnitType.Dip:
                    return value * metrics.Density;
                case ComplexUnitType.Sp:
                    return value * metrics.ScaledDensity;
                case ComplexUnitType.Pt:
                    // Android computes points from the screen's horizontal dpi (value × xdpi /
                    // 72). This stub uses 160 × Density in its place, so with Density 2, 9pt gives
                    // 40, whatever the real dpi is. Inch and millimetre units are not handled.
                    return value * 160f * metrics.Density / 72f;
                default:
                    return value;
            }
        }
    }
}

namespace Android.Net
{
    public class Uri : Java.Lang.Object
    {
        readonly string value;

        Uri(string value)
        {
            this.value = value;
        }

        public static Uri Parse(string uriString)
        {
            return new Uri(uriString);
        }

        public static Uri FromFile(Java.IO.File file)
        {
            return new Uri("file://" + file.AbsolutePath);
        }

        public static string Encode(string s)
        {
            // A null string gives "" in this stub, where Android's Uri.encode gives null.
            return System.Uri.EscapeDataString(s ?? string.Empty);
        }

        public override string ToString()
        {
            return value;
        }
    }
}

namespace Android.Media
{
    public enum Stream
    {
        VoiceCall = 0,
        System = 1,
        Ring = 2,
        Music = 3,
        Alarm = 4,
        Notification = 5
    }

    public class AudioAttributes : Java.Lang.Object
    {
    }
}
