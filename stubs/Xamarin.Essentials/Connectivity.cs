// Stand-in for Xamarin.Essentials.Connectivity, NetworkAccess and ConnectivityChangedEventArgs:
// the device is the host, which reaches the back-end (the replacement server answers on this
// machine), so the access is Internet and it never changes while the app runs.
using System;

namespace Xamarin.Essentials
{
    public static class Connectivity
    {
        public static NetworkAccess NetworkAccess => NetworkAccess.Internet;

        public static event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged
        {
            add { }
            remove { }
        }
    }

    public enum NetworkAccess
    {
        Unknown,
        Internet
    }

    public class ConnectivityChangedEventArgs : EventArgs
    {
        public NetworkAccess NetworkAccess { get; }
    }
}
