using System;
using System.Threading;
using System.Threading.Tasks;
using Android.OS;

namespace evrenix.Tests.Ui
{
    /// <summary>
    /// The device's main thread in this process, as the host starts it: a main looper, then
    /// Forms.Init (Xamarin.Forms' platform services) and the app on it. Set up once per process.
    /// </summary>
    public static class MainThread
    {
        static readonly Lazy<bool> started = new Lazy<bool>(Start);

        static bool Start()
        {
            var ready = new ManualResetEventSlim();
            new Thread(() =>
            {
                Looper.PrepareMainLooper();
                ready.Set();
                Looper.Loop();
            }) { Name = "main", IsBackground = true }.Start();
            ready.Wait();
            Run(() =>
            {
                Android.App.Application.Context = new Android.App.Application();
                Xamarin.Forms.Forms.Init(Android.App.Application.Context, null);
                new evrenix.mobility.Touch.App();
            });
            return true;
        }

        /// <summary>Runs the action on the main thread and waits for it.</summary>
        public static void Run(Action action)
        {
            var done = new TaskCompletionSource<bool>();
            new Handler(Looper.MainLooper).Post(() =>
            {
                try { action(); done.SetResult(true); }
                catch (Exception e) { done.SetException(e); }
            });
            done.Task.GetAwaiter().GetResult();
        }

        public static void EnsureStarted()
        {
            _ = started.Value;
        }
    }
}
