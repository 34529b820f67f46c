/*
 * Models an address prefix with a prefix length and tests whether an address falls inside that
 * range. The constructor keeps the address bytes and computes a byte mask of the same length in
 * advance. Contains then compares the masked bytes of both addresses one position at a time.
 */
using System.Collections.Generic;
using System.Net;

namespace Galvolix.Auth.Condition
{
    /// <summary>
    /// IP/マスク の表現
    /// </summary>
    public class IPNetwork
    {
        /// <summary>
        /// ip address
        /// </summary>
        private readonly IPAddress _address;

        /// <summary>
        /// プリフィックスの値
        /// </summary>
        public IReadOnlyList<byte> PrefixBytes { get; }

        /// <summary>
        /// サブネットマスクの値
        /// </summary>
        public int SubnetMask { get; }

        /// <summary>
        /// マスクの値
        /// </summary>
        internal byte[] Mask { get; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="prefix">IPアドレスの10進数表記</param>
        /// <param name="prefixLength">マスクによる該当範囲の指定</param>
        internal IPNetwork(IPAddress prefix, int prefixLength)
        {
            _address = prefix;
            SubnetMask = prefixLength;
            // GetAddressBytes gives 4 bytes for IPv4 and 16 for IPv6, and Mask is sized to match.
            PrefixBytes = _address.GetAddressBytes();
            Mask = CreateMask(PrefixBytes, SubnetMask);
        }

        /// <summary>
        /// IPNetwork がaddressを含んでいるか判定する。
        /// </summary>
        /// <param name="address">判定対象</param>
        /// <returns>含んでいればtrue、含んでいなければfalse</returns>
        public bool Contains(IPAddress address)
        {
            // Checking the family first ensures both byte arrays have the same length for the loop
            // below.
            if (_address.AddressFamily != address.AddressFamily)
            {
                return false;
            }
            var bytes = address.GetAddressBytes();
            for (var i = 0; i < PrefixBytes.Count; i++)
            {
                if ((PrefixBytes[i] & Mask[i]) != (bytes[i] & Mask[i]))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// プリフィックス長からマスク配列を生成し、返す。
        /// </summary>
        /// <param name="prefixBytes">Prefix</param>
        /// <param name="subnetMask">prefix length</param>
        /// <returns>マスク</returns>
        private static byte[] CreateMask(IReadOnlyList<byte> prefixBytes, int subnetMask)
        {
            // Example: /20 on IPv4 fills two bytes with 255 and leaves 4 bits, so the third byte
            // becomes 240, giving 255.255.240.0. /0 gives all zeros, so Contains accepts every
            // address of that family.
            var mask = new byte[prefixBytes.Count];
            var maskLength = subnetMask;
            var byteSizePrefix = 0;
            while (maskLength >= 8)
            {
                mask[byteSizePrefix] = 255;
                byteSizePrefix++;
                maskLength -= 8;
            }

            if (maskLength > 0)
            {
                // Subtraction binds tighter than the shift, so this is 255 << (8 - maskLength).
                // The cast keeps the low eight bits, so 3 remaining bits give 224.
                mask[byteSizePrefix] = (byte)(255 << 8 - maskLength);
            }

            return mask;
        }

        public override string ToString()
        {
            // JsonIPNetworkConverter writes this address/length text and parses it back.
            return $"{_address}/{SubnetMask}";
        }
    }
}
