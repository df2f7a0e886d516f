// Stand-in for Plugin.Connectivity (Xam.Plugin.Connectivity): answers from this machine's network interfaces.
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;

namespace Plugin.Connectivity.Abstractions
{
    /// <summary>
    /// Unlike the plugin's, IConnectivity here has no ConnectivityChanged event and no reachability
    /// checks, and its state is read again from the interfaces on every access.
    /// </summary>
    public enum ConnectionType { Cellular, WiFi, Desktop, Other }

    public interface IConnectivity
    {
        bool IsConnected { get; }
        IEnumerable<ConnectionType> ConnectionTypes { get; }
    }
}

namespace Plugin.Connectivity
{
    using Plugin.Connectivity.Abstractions;

    public static class CrossConnectivity
    {
        public static IConnectivity Current { get; } = new ConnectivityImplementation();
    }

    // Connected when any interface is up, loopback included (the API stand-in may be on 127.0.0.1).
    public class ConnectivityImplementation : IConnectivity
    {
        static IEnumerable<NetworkInterface> Up() =>
            NetworkInterface.GetAllNetworkInterfaces().Where(n => n.OperationalStatus == OperationalStatus.Up);

        public bool IsConnected => Up().Any();

        public IEnumerable<ConnectionType> ConnectionTypes => Up().Select(n => Kind(n.NetworkInterfaceType)).Distinct().ToList();

        static ConnectionType Kind(NetworkInterfaceType type)
        {
            switch (type)
            {
                case NetworkInterfaceType.Wireless80211: return ConnectionType.WiFi;
                case NetworkInterfaceType.Ppp:
                case NetworkInterfaceType.Wwanpp:
                case NetworkInterfaceType.Wwanpp2: return ConnectionType.Cellular;
                case NetworkInterfaceType.Ethernet:
                case NetworkInterfaceType.Ethernet3Megabit:
                case NetworkInterfaceType.FastEthernetT:
                case NetworkInterfaceType.FastEthernetFx:
                case NetworkInterfaceType.GigabitEthernet: return ConnectionType.Desktop;
                default: return ConnectionType.Other;
            }
        }
    }
}
