using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using evrenix.mobility.Touch;
using service;

namespace core
{
    /// <summary>
    /// The platform services of the Android device (IApp): its folders, identity and state, on top
    /// of what the shared AbstractAppManager does.
    /// </summary>
    public class AppManager : AbstractAppManager, IApp
    {
        /// <summary>
        /// The activity the app runs in, set by MainActivity when it is created.
        /// </summary>
        public static Context CurrentContext { get; set; }

        /// <summary>
        /// True while the activity is not in the foreground (between its OnPause and OnResume).
        /// </summary>
        public static bool InBackground { get; set; }

        static readonly object deviceIdLock = new object();

        /// <summary>
        /// The app's private files: LocalApplicationData/evrenix on the device.
        /// </summary>
        public string BaseDirectory => Folder(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "evrenix");

        public string UpdateBaseDirectory => BaseDirectory;

        public string OldSynchroDirectory => Folder(BaseDirectory, "synchro");

        public string DownloadDirectory => Folder(BaseDirectory, "download");

        public string DocumentsDirectory => Folder(BaseDirectory, "documents");

        public string Identity => Environment.UserName;

        public bool AndroidNeedLocation => true;

        /// <summary>
        /// Free space left where the app keeps its files, in MB.
        /// </summary>
        public int FreeStorageRemaining => (int)(new DriveInfo(BaseDirectory).AvailableFreeSpace / (1024 * 1024));

        /// <summary>
        /// Memory the app may still use, in MB.
        /// </summary>
        public string AvailableRamMemory => ((GC.GetGCMemoryInfo().TotalAvailableMemoryBytes - GC.GetTotalMemory(false)) / (1024 * 1024)).ToString();

        /// <summary>
        /// The hardware id the server validates: this installation's id.
        /// </summary>
        public string PlatformId => DeviceId;

        /// <summary>
        /// A random id made at the first start and kept in the app's files.
        /// </summary>
        public string DeviceId
        {
            get
            {
                lock (deviceIdLock)
                {
                    var file = Path.Combine(BaseDirectory, "deviceid");
                    if (!File.Exists(file))
                    {
                        File.WriteAllText(file, Guid.NewGuid().ToString("N"));
                    }
                    return File.ReadAllText(file).Trim();
                }
            }
        }

        /// <summary>
        /// Push notifications on Android go through Firebase Cloud Messaging.
        /// </summary>
        public string NotificationClientType => "fcm";

        public string Name => ApplicationName;

        public string Version => typeof(AppManager).Assembly.GetName().Version.ToString(3);

        public void NativeBackgroundWork(Action work, Action onCompleted, bool lockSynchro = true)
        {
            BackgroundWork(work, onCompleted, lockSynchro);
        }

        Task IApp.BackgroundWorkAsync(Action work, Action onCompleted)
        {
            return BackgroundWorkAsync(work, onCompleted);
        }

        /// <summary>
        /// The device shares this machine's network, on which the server is reached.
        /// </summary>
        public ESignalStrength SignalStrenght()
        {
            return ESignalStrength.Excellent;
        }

        public void Stop()
        {
            (CurrentContext as Activity)?.Finish();
        }

        public bool IsBackgroundMode()
        {
            return InBackground;
        }

        public void IEvrenix(string action, string controller, IDictionary<string, string> data)
        {
            IEvrenixNavigateur(action, controller, data);
        }

        public void InstallLocalApplication(string pathToApp)
        {
            var intent = new Intent(Intent.ActionView);
            intent.SetDataAndType(AndroidX.Core.Content.FileProvider.GetUriForFile(CurrentContext, CurrentContext.PackageName + ".fileprovider", new Java.IO.File(pathToApp)), "application/vnd.android.package-archive");
            intent.SetFlags(ActivityFlags.GrantReadUriPermission | ActivityFlags.NewTask);
            CurrentContext.StartActivity(intent);
        }

        public byte[] SerializeObject(object o)
        {
            using (var stream = new MemoryStream())
            {
                new BinaryFormatter().Serialize(stream, o);
                return stream.ToArray();
            }
        }

        public object DeserializeObject(byte[] stream)
        {
            using (var memoryStream = new MemoryStream(stream))
            {
                return new BinaryFormatter().Deserialize(memoryStream);
            }
        }

        protected override void ShowNotification(string roomId, string title, string desc, string type, string route)
        {
            NotificationService.Show(roomId, title, desc);
        }

        static string Folder(string parent, string name)
        {
            var path = Path.Combine(parent, name);
            Directory.CreateDirectory(path);
            return path;
        }
    }
}
