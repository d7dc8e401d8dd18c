/*
 * Checks candidate ports against the local ends of currently active TCP connections, as seen at
 * the moment of the call.
 */
using System.Linq;
using System.Net.NetworkInformation;

namespace SOLROTIX.Client.Core
{
    public class TcpHelper
    {
        /// <summary>
        /// Returns the first listed port that no active connection uses. For example, (9600, 9601)
        /// with 9600 busy gives 9601. Returns 0 when all ports are busy or none are given.
        /// </summary>
        public static int FindFreePort(params int[] ports)
        {
            var connections = IPGlobalProperties.GetIPGlobalProperties().GetActiveTcpConnections();

            foreach (var port in ports)
            {
                if (!connections.Any(x => x.LocalEndPoint.Port == port))
                    return port;
            }

            return 0;
        }

        public static bool IsPortAvailable(int port)
        {
            var connections = IPGlobalProperties.GetIPGlobalProperties().GetActiveTcpConnections();

            foreach (var connection in connections)
            {
                if (connection.LocalEndPoint.Port == port)
                    return false;
            }

            return true;
        }
    }
}
