// Stand-in for Xamarin.Essentials.MainThread: runs the work on Xamarin.Forms' main-thread path
// (Device.BeginInvokeOnMainThread), which the host's platform services run on its queue.
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Xamarin.Essentials
{
    public static class MainThread
    {
        public static void BeginInvokeOnMainThread(Action action)
        {
            if (!Device.IsInvokeRequired)
                action();
            else
                Device.BeginInvokeOnMainThread(action);
        }

        public static Task InvokeOnMainThreadAsync(Action action)
        {
            if (!Device.IsInvokeRequired)
            {
                action();
                return Task.CompletedTask;
            }
            return Device.InvokeOnMainThreadAsync(action);
        }
    }
}
