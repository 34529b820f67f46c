/*
 * Finds ports in the dynamic range 49152 to 65535 that no active socket of the requested address
 * family is using, scanning upward and returning the lowest free ones. For TCP, both listening
 * sockets and the local ends of open connections count as used; for UDP, only listeners do. The
 * result is a snapshot taken at call time, so another process can take a returned port before it
 * is bound.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace Galvolix.CommonUtilities.Net.Sockets {
    public static class PortGetter {
        public static int GetTcpPort() {
            return GetTcpPorts(1)[0];
        }

        public static int[] GetTcpPorts(int count) {
            return GetTcpPorts(count, AddressFamily.InterNetwork);
        }

        public static int GetIpv6TcpPort() {
            return GetIpv6TcpPorts(1)[0];
        }

        public static int[] GetIpv6TcpPorts(int count) {
            return GetTcpPorts(count, AddressFamily.InterNetworkV6);
        }

        private static int[] GetTcpPorts(int count, AddressFamily addressFamily) {
            var result = new List<int>();

            var properties = IPGlobalProperties.GetIPGlobalProperties();
            var listeners = properties.GetActiveTcpListeners();
            var connections = properties.GetActiveTcpConnections().Select(e => e.LocalEndPoint);

            // The system tables are read once above; this lazy query scans those arrays again for
            // each candidate port tested.
            var ports = listeners.Concat(connections).Where(e => e.AddressFamily == addressFamily).Select(e => e.Port);
            for (int port = 49152; port <= 65535; port++) {
                if (!ports.Any(e => e == port)) {
                    result.Add(port);
                    if (result.Count == count) {
                        return result.ToArray();
                    }
                }
            }
            // Reached when the range holds fewer than count free ports, for example when 300 are
            // asked for and only 250 are free.
            throw new Exception();
        }

        public static int GetUdpPort() {
            return GetUdpPorts(1)[0];
        }

        public static int[] GetUdpPorts(int count) {
            return GetUdpPorts(count, AddressFamily.InterNetwork);
        }

        public static int GetIpv6UdpPort() {
            return GetIpv6UdpPorts(1)[0];
        }

        public static int[] GetIpv6UdpPorts(int count) {
            return GetUdpPorts(count, AddressFamily.InterNetworkV6);
        }

        private static int[] GetUdpPorts(int count, AddressFamily addressFamily) {
            var result = new List<int>();

            var properties = IPGlobalProperties.GetIPGlobalProperties();
            // UDP is connectionless, so active listeners are the only occupancy checked.
            var ports = properties.GetActiveUdpListeners().Where(e => e.AddressFamily == addressFamily).Select(e => e.Port);
            for (int port = 49152; port <= 65535; port++) {
                if (!ports.Any(e => e == port)) {
                    result.Add(port);
                    if (result.Count == count) {
                        return result.ToArray();
                    }
                }
            }
            throw new Exception();
        }
    }
}
