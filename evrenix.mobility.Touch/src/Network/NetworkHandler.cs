using System;
using Xamarin.Essentials;

namespace evrenix.mobility.Touch.Network
{
    /// <summary>
    /// Whether the device reaches the internet.
    /// </summary>
    public enum NetworkStatus
    {
        Unknown,
        Connected,
        Disconnected
    }

    /// <summary>
    /// Gives the current network status to the callback at once, then at each change.
    /// </summary>
    public class NetworkHandler
    {
        private readonly Action<NetworkStatus> _onChanged;

        public NetworkHandler(Action<NetworkStatus> onChanged)
        {
            _onChanged = onChanged;
            _onChanged?.Invoke(ToStatus(Connectivity.NetworkAccess));
            Connectivity.ConnectivityChanged += (sender, e) => _onChanged?.Invoke(ToStatus(e.NetworkAccess));
        }

        private static NetworkStatus ToStatus(NetworkAccess access)
        {
            switch (access)
            {
                case NetworkAccess.Internet:
                    return NetworkStatus.Connected;
                case NetworkAccess.Unknown:
                    return NetworkStatus.Unknown;
                default:
                    return NetworkStatus.Disconnected;
            }
        }
    }
}
