// Stand-in for Xamarin.Forms.Platform.Android: Forms.Init (the platform services Xamarin.Forms
// needs on the host's main thread, the registration of [ExportRenderer] and [Dependency]
// attributes), FormsAppCompatActivity, the renderer registry helpers and the colour conversions.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;
using AColor = Android.Graphics.Color;

[assembly: Dependency(typeof(ResourcesProvider))]

namespace Xamarin.Forms
{
    /// <summary>Registers a renderer (second type) for an element type (first type).</summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target)
        {
        }

        public ExportRendererAttribute(Type handler, Type target, Type[] supportedVisuals) : base(handler, target, supportedVisuals)
        {
        }
    }

    public static class Forms
    {
        public static Context Context { get; private set; }

        public static bool IsInitialized { get; private set; }

        public static void Init(Context activity, Bundle bundle)
        {
            Context = activity;
            Device.PlatformServices = new AndroidPlatformServices(activity);
            Device.Info = new AndroidDeviceInfo(activity);
            // The idiom is always Phone here, whereas Xamarin.Forms on Android chooses Tablet when
            // the screen's smallest width is 600 dp or more.
            Device.SetIdiom(TargetIdiom.Phone);
            // The flow direction is fixed here, whereas Xamarin.Forms reads it from the device
            // configuration's layout direction.
            Device.SetFlowDirection(FlowDirection.LeftToRight);
            Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute) });
            IsInitialized = true;
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    /// <summary>Xamarin.Forms' services on this device: the main thread is the host's main looper.</summary>
    internal class AndroidPlatformServices : IPlatformServices
    {
        readonly Context context;
        Assembly[] loaded;

        public AndroidPlatformServices(Context context)
        {
            this.context = context;
        }

        public bool IsInvokeRequired => !Looper.MainLooper.IsCurrentThread;

        public string RuntimePlatform => Device.Android;

        /// <summary>
        /// The theme is always Light here, whereas Xamarin.Forms on Android reads the night mode
        /// from the device configuration.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action)
        {
            new Handler(Looper.MainLooper).Post(action);
        }

        public Ticker CreateTicker()
        {
            return new AndroidTicker();
        }

        /// <summary>The app's assemblies: the activity's and all it references, loaded at first call.</summary>
        public Assembly[] GetAssemblies()
        {
            if (loaded == null)
            {
                var seen = new HashSet<string>();
                var pending = new Stack<Assembly>(new[] { context.GetType().Assembly, typeof(Forms).Assembly });
                while (pending.Count > 0)
                {
                    var assembly = pending.Pop();
                    if (!seen.Add(assembly.GetName().Name))
                        continue;
                    foreach (var reference in assembly.GetReferencedAssemblies())
                    {
                        if (seen.Contains(reference.Name) || reference.Name.StartsWith("System") || reference.Name.StartsWith("Microsoft") || reference.Name == "netstandard" || reference.Name == "mscorlib")
                            continue;
                        try
                        {
                            pending.Push(Assembly.Load(reference));
                        }
                        catch (IOException)
                        {
                        }
                    }
                }
                loaded = AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic).ToArray();
            }
            return loaded;
        }

        public string GetHash(string input)
        {
            return GetMD5Hash(input);
        }

        public string GetMD5Hash(string input)
        {
            using (var md5 = MD5.Create())
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
        }

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro:
                    return 10;
                case NamedSize.Small:
                    return 14;
                case NamedSize.Medium:
                    return 17;
                case NamedSize.Large:
                    return 22;
                case NamedSize.Body:
                    return 16;
                case NamedSize.Caption:
                    return 12;
                case NamedSize.Header:
                    return 96;
                case NamedSize.Title:
                    return 24;
                case NamedSize.Subtitle:
                    return 16;
                default:
                    return 14;
            }
        }

        public Color GetNamedColor(string name)
        {
            // Every name gives Color.Default here, whereas Xamarin.Forms on Android looks the name
            // up among Android's system colors.
            return Color.Default;
        }

        public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            var client = new HttpClient();
            var response = await client.GetAsync(uri, cancellationToken).ConfigureAwait(false);
            response.EnsureSuccessStatusCode();
            return await response.Content.ReadAsStreamAsync().ConfigureAwait(false);
        }

        public IIsolatedStorageFile GetUserStoreForApplication()
        {
            return new FolderStorage(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), context.PackageName));
        }

        public void OpenUriAction(Uri uri)
        {
            context.StartActivity(new Intent(Intent.ActionView, global::Android.Net.Uri.Parse(uri.ToString())));
        }

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            var handler = new Handler(Looper.MainLooper);
            Action tick = null;
            tick = () =>
            {
                if (callback())
                    handler.PostDelayed(tick, (long)interval.TotalMilliseconds);
            };
            handler.PostDelayed(tick, (long)interval.TotalMilliseconds);
        }

        public void QuitApplication()
        {
            (context as global::Android.App.Activity)?.FinishAffinity();
        }

        /// <summary>A size from the text the view shows: 8 dp a character, one 20 dp line.</summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            var text = view.GetType().GetProperty("Text")?.GetValue(view) as string ?? string.Empty;
            var width = Math.Min(widthConstraint, Math.Max(40, text.Length * 8));
            // Xamarin.Forms measures the element's native view instead. In this stub, for the text
            // "Hello" with a width constraint of 100, the width is min(100, max(40, 40)) = 40 and
            // the height is min(heightConstraint, 20 × max(1, ceil(40 / 100))) = 20.
            var height = Math.Min(heightConstraint, 20 * Math.Max(1, Math.Ceiling(text.Length * 8 / Math.Max(1, widthConstraint))));
            return new SizeRequest(new Size(width, height));
        }

        class AndroidTicker : Ticker
        {
            Timer timer;

            protected override void EnableTimer()
            {
                timer = new Timer(_ => Looper.MainLooper.Post(() => SendSignals(-1)), null, 16, 16);
            }

            protected override void DisableTimer()
            {
                timer?.Dispose();
                timer = null;
            }
        }

        class FolderStorage : IIsolatedStorageFile
        {
            readonly string root;

            public FolderStorage(string root)
            {
                this.root = root;
                Directory.CreateDirectory(root);
            }

            string Full(string path) => Path.Combine(root, path);

            public Task CreateDirectoryAsync(string path) { Directory.CreateDirectory(Full(path)); return Task.CompletedTask; }
            public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));
            public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));
            public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTime(Full(path))));
            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => Task.FromResult<Stream>(new FileStream(Full(path), mode, access));
            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) => Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
        }
    }

    internal class AndroidDeviceInfo : DeviceInfo
    {
        readonly Context context;

        public AndroidDeviceInfo(Context context)
        {
            this.context = context;
            // The orientation is set once and never updated here, whereas Xamarin.Forms reads it
            // from the configuration and follows orientation changes.
            CurrentOrientation = DeviceOrientation.Portrait;
        }

        DisplayMetricsLike Metrics => new DisplayMetricsLike(context.Resources.DisplayMetrics);

        public override Size PixelScreenSize => new Size(Metrics.Width, Metrics.Height);

        public override Size ScaledScreenSize => new Size(Metrics.Width / ScalingFactor, Metrics.Height / ScalingFactor);

        public override double ScalingFactor => context.Resources.DisplayMetrics.Density;

        struct DisplayMetricsLike
        {
            public DisplayMetricsLike(global::Android.Content.Res.DisplayMetrics metrics)
            {
                Width = metrics.WidthPixels;
                Height = metrics.HeightPixels;
            }

            public double Width;
            public double Height;
        }
    }

    /// <summary>The system text styles (Device.Styles) with Android's sizes.</summary>
    public class ResourcesProvider : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources()
        {
            var dictionary = new ResourceDictionary();
            // These font sizes are fixed, whereas Xamarin.Forms on Android takes the styles from
            // the theme's text appearances.
            dictionary[Device.Styles.TitleStyleKey] = TextStyle(24);
            dictionary[Device.Styles.SubtitleStyleKey] = TextStyle(16);
            dictionary[Device.Styles.BodyStyleKey] = TextStyle(14);
            dictionary[Device.Styles.CaptionStyleKey] = TextStyle(12);
            dictionary[Device.Styles.ListItemTextStyleKey] = TextStyle(16);
            dictionary[Device.Styles.ListItemDetailTextStyleKey] = TextStyle(14);
            return dictionary;
        }

        static Style TextStyle(double fontSize)
        {
            var style = new Style(typeof(Label));
            style.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = fontSize });
            return style;
        }
    }

    public static class ColorExtensions
    {
        public static AColor ToAndroid(this Color self)
        {
            byte Channel(double value) => (byte)(255 * Math.Max(0, Math.Min(1, value)));
            return new AColor(Channel(self.R), Channel(self.G), Channel(self.B), Channel(self.A));
        }

        public static Color ToColor(this AColor color)
        {
            return Color.FromRgba(color.R, color.G, color.B, color.A);
        }
    }

    public class FormsAppCompatActivity : AndroidX.AppCompat.App.AppCompatActivity
    {
        Application application;
        bool started;
        bool paused;

        protected void LoadApplication(Application application)
        {
            this.application = application ?? throw new ArgumentNullException(nameof(application));
            // Only the application is stored here, whereas Xamarin.Forms also creates the platform
            // and shows the main page's renderer as the activity's content.
            Application.Current = application;
        }

        protected override void OnStart()
        {
            base.OnStart();
            if (!started)
            {
                started = true;
                application?.SendStart();
            }
        }

        protected override void OnResume()
        {
            base.OnResume();
            if (paused)
            {
                paused = false;
                application?.SendResume();
            }
        }

        protected override void OnPause()
        {
            base.OnPause();
            paused = true;
            application?.SendSleep();
        }

        /// <summary>The top modal page, else the main page, handles back first; a modal page not handling it is popped.</summary>
        public override void OnBackPressed()
        {
            var main = application?.MainPage;
            if (main != null)
            {
                var modals = main.Navigation.ModalStack;
                if (modals.Count > 0)
                {
                    if (!modals[modals.Count - 1].SendBackButtonPressed())
                        main.Navigation.PopModalAsync();
                    return;
                }
                if (main.SendBackButtonPressed())
                    return;
            }
            base.OnBackPressed();
        }
    }

    /// <summary>The renderer of each element, kept on it as Android's platform does.</summary>
    public class Platform
    {
        public static readonly BindableProperty RendererProperty = BindableProperty.CreateAttached("Renderer", typeof(IVisualElementRenderer), typeof(Platform), null,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                if (bindable is VisualElement view)
                    view.IsPlatformEnabled = newValue != null;
            });

        public static IVisualElementRenderer GetRenderer(VisualElement element)
        {
            return (IVisualElementRenderer)element.GetValue(RendererProperty);
        }

        public static void SetRenderer(VisualElement element, IVisualElementRenderer renderer)
        {
            element.SetValue(RendererProperty, renderer);
        }

        public static IVisualElementRenderer CreateRendererWithContext(VisualElement element, Context context)
        {
            var renderer = Registrar.Registered.GetHandlerForObject<IVisualElementRenderer>(element, context) ?? new DefaultRenderer(context);
            renderer.SetElement(element);
            return renderer;
        }
    }
}
