/*
 * Wraps the connectivity plugin's state in three static checks: any connection, a Wi-Fi connection
 * and a cellular connection. Each one reads CrossConnectivity.Current when it is called, so
 * nothing is cached between calls.
 */
using System;
using System.Linq;
using Plugin.Connectivity.Abstractions;
using Plugin.Connectivity;

namespace SolmeMex.Droid.Helpers
{
    public class NetworkCheck
    {
        public static bool isConnected()
        {
            bool result = false;

            if (CrossConnectivity.Current.IsConnected)
            {
                result = true;
            }

            return result;
        }

        public static bool isWiFi()
        {
            bool result = false;

            if (CrossConnectivity.Current.ConnectionTypes.Contains(ConnectionType.WiFi))
            {
                result = true;
            }

            return result;
        }

        public static bool isLTE()
        {
            bool result = false;

            // True for any cellular connection type reported by the plugin.
            if(CrossConnectivity.Current.ConnectionTypes.Contains(ConnectionType.Cellular))
            {
                result = true;
            }

            return result;
        }
    }
}
