/*
 * Keeps four process-wide pools of candidate ports, filled once by the static constructor: 300
 * IPv4 TCP ports and 100 each of IPv4 UDP, IPv6 TCP and IPv6 UDP. Each getter removes one port
 * from its pool and never puts it back, so the pool shrinks with every call and throws once it is
 * empty. ConcurrentBag lets several threads take ports without handing out the same value twice
 * from one pool.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;
using System.Net.Sockets;

namespace Galvolix.CommonUtilities.Net.Sockets {
    public static class PortManager {
        public static ConcurrentBag<int> TcpPorts { get; }
        public static ConcurrentBag<int> UdpPorts { get; }
        public static ConcurrentBag<int> Ipv6TcpPorts { get; }
        public static ConcurrentBag<int> Ipv6UdpPorts { get; }

        static PortManager() {
            TcpPorts = new ConcurrentBag<int>();
            UdpPorts = new ConcurrentBag<int>();
            Ipv6TcpPorts = new ConcurrentBag<int>();
            Ipv6UdpPorts = new ConcurrentBag<int>();
            // The pools are filled independently, so the same number can sit in both the TCP and
            // UDP pools. If PortGetter cannot find enough ports, its exception surfaces as a
            // TypeInitializationException the first time the class is used.
            foreach (int port in PortGetter.GetTcpPorts(300)) {
                TcpPorts.Add(port);
            }

            foreach (int port in PortGetter.GetUdpPorts(100)) {
                UdpPorts.Add(port);
            }

            foreach (int port in PortGetter.GetIpv6TcpPorts(100)) {
                Ipv6TcpPorts.Add(port);
            }

            foreach (int port in PortGetter.GetIpv6UdpPorts(100)) {
                Ipv6UdpPorts.Add(port);
            }
        }

        [Obsolete("Use GetAvailableTcpPort instead.")]
        public static int GetAvailablePort() {
            return GetAvailableTcpPort();
        }

        public static int GetAvailableTcpPort() {
            if (!TcpPorts.TryTake(out int result))
                throw new OperationFaliedException("Failed to obtain a valid free port.");
            return result;
        }

        public static int GetAvailableUdpPort() {
            if (!UdpPorts.TryTake(out int result))
                throw new OperationFaliedException("Failed to obtain a valid free port.");
            return result;
        }

        public static int GetAvailableIpv6TcpPort() {
            if (!Ipv6TcpPorts.TryTake(out int result))
                throw new OperationFaliedException("Failed to obtain a valid free port.");
            return result;
        }

        public static int GetAvailableIpv6UdpPort() {
            if (!Ipv6UdpPorts.TryTake(out int result))
                throw new OperationFaliedException("Failed to obtain a valid free port.");
            return result;
        }
    }
}
