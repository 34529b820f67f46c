/*
 * Groups the machine's unicast addresses by network interface, keeping only the address families
 * asked for. The convenience methods all funnel into the array overload, which takes one snapshot
 * of the interfaces and then filters each interface's unicast list by family. An interface with at
 * least one unicast address gets an entry even when none of its addresses match, in which case its
 * list is empty. Interfaces with no unicast addresses are left out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace Galvolix.CommonUtilities.Net {
    public class NetworkInterfaceUtility{
        public static Dictionary<NetworkInterface, List<UnicastIPAddressInformation>> GetUnicastIpv4Informations() {
            return GetUnicastInformations(AddressFamily.InterNetwork);
        }

        public static Dictionary<NetworkInterface, List<UnicastIPAddressInformation>> GetUnicastIpv6Informations() {
            return GetUnicastInformations(AddressFamily.InterNetworkV6);
        }

        public static Dictionary<NetworkInterface, List<UnicastIPAddressInformation>> GetUnicastIpInformations() {
            return GetUnicastInformations(AddressFamily.InterNetwork, AddressFamily.InterNetworkV6);
        }

        public static Dictionary<NetworkInterface, List<UnicastIPAddressInformation>> GetUnicastInformations(AddressFamily target) {
            return GetUnicastInformations(new AddressFamily[] { target });
        }

        /// <summary>
        /// The params form needs at least two families in total; a call with a single family binds
        /// to the single-family overload instead.
        /// </summary>
        public static Dictionary<NetworkInterface, List<UnicastIPAddressInformation>> GetUnicastInformations(AddressFamily first, params AddressFamily[] secondAndMore) {
            if (secondAndMore == null)
                throw new ArgumentNullException("secondAndMore");
            if (secondAndMore.Length == 0)
                throw new ArgumentException("The argument cannot be a empty value.", "secondAndMore");
            return GetUnicastInformations((new AddressFamily[] { first }).Concat(secondAndMore).ToArray());
        }

        public static Dictionary<NetworkInterface, List<UnicastIPAddressInformation>> GetUnicastInformations(AddressFamily[] targets) {
            if (targets == null)
                throw new ArgumentNullException("targets");
            if (targets.Length == 0)
                throw new ArgumentException("The argument cannot be a empty value.", "targets");

            NetworkInterface[] networkInterfaces;

            try {
                networkInterfaces = NetworkInterface.GetAllNetworkInterfaces();
            }
            catch (NetworkInformationException ex) {
                // Failure to enumerate interfaces is rethrown as the library's own exception, with
                // the original as the inner exception.
                throw new OperationFaliedException("Failed to collecting network interface informations.", ex);
            }
            var result = new Dictionary<NetworkInterface, List<UnicastIPAddressInformation>>();
            foreach (NetworkInterface networkInterface in networkInterfaces) {
                var properties = networkInterface.GetIPProperties();
                if (properties.UnicastAddresses.Count >= 1) {
                    var addresses = new List<UnicastIPAddressInformation>();
                    foreach (UnicastIPAddressInformation unicastAddress in properties.UnicastAddresses) {
                        // Contains scans targets linearly and only checks membership, so a family
                        // listed twice in targets changes nothing.
                        if (targets.Contains(unicastAddress.Address.AddressFamily))
                            addresses.Add(unicastAddress);
                    }
                    result.Add(networkInterface, addresses);
                }
            }
            return result;
        }
    }
}
