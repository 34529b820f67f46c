/*
 * Parses IP address text into an IPAddress and, for IPv6 results, zeroes the scope ID so a zone
 * suffix in the text does not survive; IPv4 results come back as parsed.
 */
using System.Net;

namespace Galvolix.CommonUtilities.Net {
    public static class IPAddressEx {
        public static IPAddress ParseWithoutScopeId(string ipString) {
            var address = IPAddress.Parse(ipString);
            RemoveScopeId(address);
            return address;
        }

        public static bool TryParseWithoutScopeId(string ipString, out IPAddress ipAddress) {
            if (IPAddress.TryParse(ipString, out ipAddress)) {
                RemoveScopeId(ipAddress);
                return true;
            }
            else {
                ipAddress = default;
                return false;
            }
        }

        private static void RemoveScopeId(IPAddress ipAddress) {
            // Setting ScopeId on an IPv4 address throws, hence the family check.
            if (ipAddress.AddressFamily == System.Net.Sockets.AddressFamily.InterNetworkV6)
                ipAddress.ScopeId = 0;
        }
    }
}
