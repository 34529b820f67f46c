/*
 * Evaluates parts of an authorization entry from the Data model: whether its expiration has
 * passed, whether its targets overlap the requested ones, and whether all its conditions hold for
 * values looked up through an IResourceGetter. Condition checks branch on the condition type to an
 * exact or CIDR address comparison, ordinal string equality or a regular expression. Instances
 * keep no state; the shared static comparer is stateless too.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using Galvolix.Auth.Data;
using Galvolix.CommonUtilities.Net;

namespace Galvolix.Auth.Condition
{
    /// <summary>
    /// 条件に合致するかチェックするクラスです。
    /// </summary>
    public class ConditionChecker
    {
        /// <summary>
        /// Used by Intersect in AreAnyTargetsMatch to compare targets by Name and Type instead of
        /// by reference.
        /// </summary>
        private static readonly AuthTargetComparer _authTargetComparer = new AuthTargetComparer();

        /// <summary>
        /// 認可がまだ有効か判定します
        /// </summary>
        /// <param name="expirationDatetime">失効日時</param>
        /// <param name="createdDatetime">作成日時</param>
        /// <returns>まだ有効の場合は true、それ以外は false</returns>
        public bool IsNotExpired(ExpirationDatetime expirationDatetime, DateTimeOffset createdDatetime)
        {
            // Uses the local current time; the overload below takes the time as an argument so it
            // can be fixed.
            return IsNotExpired(expirationDatetime, createdDatetime, DateTimeOffset.Now);
        }

        /// <summary>
        /// カレント時刻の検証のためにテスト中数的に差し替え可能です。
        /// </summary>
        /// <param name="expirationDatetime">失効日時</param>
        /// <param name="createdDatetime">作成日時</param>
        /// <param name="now">現在時刻</param>
        /// <returns>まだ有効の場合は true、それ以外は false</returns>
        internal bool IsNotExpired(ExpirationDatetime expirationDatetime, DateTimeOffset createdDatetime, DateTimeOffset now)
        {
            // ConditionUtil turns the stored expiration into an absolute time relative to the
            // creation time, together with a flag for no expiry.
            var (expirationDateTime, isInfiniteTime) = ConditionUtil.GetAbsoluteExpirationDateTime(expirationDatetime, createdDatetime);
            // The boundary is inclusive: when now equals the expiration time the entry still
            // counts as valid.
            return isInfiniteTime || now <= expirationDateTime;
        }

        /// <summary>
        /// 指定した認可のターゲットと、クライアントが欲しい認可の全てのターゲットのうち一つでも一致する条件かどうかを返します。
        /// </summary>
        /// <param name="targets1">ターゲットの配列</param>
        /// <param name="targets2">ターゲットの配列</param>
        /// <returns>ターゲットが一致する条件の場合は true。それ以外は false</returns>
        public bool AreAnyTargetsMatch(AuthTarget[] targets1, AuthTarget[] targets2)
        {
            // A target of type All on either side matches everything, even when the other array is
            // empty.
            if (targets1.Any(x => x.Type == AuthTargetType.All) || targets2.Any(x => x.Type == AuthTargetType.All))
            {
                return true; // 全ターゲットならば true
            }

            // Example: { Name "x", Type A } and { Name "x", Type B } do not match. Two arrays
            // without All, where either one is empty, give false.
            return targets1.Intersect(targets2, _authTargetComparer).Any();
        }

        /// <summary>
        /// 指定した認可の条件と、クライアントが欲しい認可の全ての条件のうち一つでも一致する条件かどうかを返します。
        /// </summary>
        /// <param name="conditions">条件の配列</param>
        /// <param name="resourceGetter">APメモリを検索する為のクラス（IResourceGetter を継承）</param>
        /// <returns>条件が一致する場合は true。それ以外は false</returns>
        public bool AreAnyConditionsMatch(AuthCondition[] conditions, IResourceGetter resourceGetter)
        {
            // An empty condition array counts as a match.
            if (conditions.Length != 0)
            {
                var isMatch = false;

                foreach (var condition in conditions)
                {
                    switch (condition.Type)
                    {
                        case AuthConditionType.IPAddress:
                            // If the getter has no value for this name, the condition is skipped
                            // and decides nothing. When every condition is skipped the method
                            // returns true.
                            var ipAddress = resourceGetter.GetIPAddress(condition.Name);
                            if (ipAddress == null)
                            {
                                continue; // プロパティと一致するかチェックしないで次の条件にすすむ
                            }

                            isMatch = IsMatch(condition.Value, ipAddress);
                            break;
                        case AuthConditionType.String:
                            var str = resourceGetter.GetString(condition.Name);
                            if (str == null)
                            {
                                continue; // プロパティと一致するかチェックしないで次の条件にすすむ
                            }

                            isMatch = IsMatch(condition.Value, str);
                            break;
                        case AuthConditionType.Regex:
                            var regexStr = resourceGetter.GetString(condition.Name);
                            if (regexStr == null)
                            {
                                continue; // プロパティと一致するかチェックしないで次の条件にすすむ
                            }

                            // The pattern is built into a new Regex on every call. Regex.IsMatch
                            // finds a match anywhere unless the pattern is anchored, so "adm"
                            // matches "sysadmin".
                            isMatch = IsMatch(new Regex(condition.Value), regexStr);
                            break;
                        // An unrecognised type leaves isMatch as the previous condition set it, so
                        // it passes only when an earlier condition matched.
                        default:
                            break;
                    }
                    // Conditions are combined with AND, so the first failure ends the loop.
                    if (isMatch == false)
                    {
                        return false; // AND演算子であるため一つでも false になった時点で処理を中断して false を返す
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// 指定した IP アドレスに一致するかどうか返します。
        /// </summary>
        /// <param name="pattern">パターン</param>
        /// <param name="ipAddress">IP アドレス</param>
        /// <returns>一致する場合は true。それ以外は false</returns>
        private static bool IsMatch(string pattern, IPAddress ipAddress)
        {
            // clone するとスコープIDが消えてしまうので、
            // Clone操作は行わず、新しくオブジェクトを生成して、スコープIDを除去する
            var copiedIpAddress = new IPAddress(ipAddress.GetAddressBytes());

            // A pattern without a slash is one address compared exactly, after the scope ID has
            // been removed from both sides.
            var slashIndex = pattern.IndexOf('/');
            if (slashIndex < 0)
            {
                return IPAddressEx.TryParseWithoutScopeId(pattern, out var pattenIpAddress) && pattenIpAddress.Equals(copiedIpAddress);
            }
            else if (IPAddress.TryParse(pattern.Substring(0, slashIndex), out var networkIpAddress))
            {
                // int.Parse throws FormatException if the text after the slash is not a number.
                var cider = int.Parse(pattern.Substring(slashIndex + 1, pattern.Length - slashIndex - 1)); // スラッシュ以降を切り出して整数に変換する
                // IPv6 prefixes are compared bit by bit because 128 bits do not fit in the ulong
                // used for IPv4.
                if (networkIpAddress.AddressFamily == AddressFamily.InterNetworkV6)
                {
                    return IsPrefixMatch(networkIpAddress.GetAddressBytes(), copiedIpAddress.GetAddressBytes(), cider);
                }
                var mask = GetSubnetMask(networkIpAddress, cider);
                var network = GetIpLongValue(networkIpAddress) & mask;
                return (GetIpLongValue(copiedIpAddress) & mask) == network;
            }

            return false;
        }

        /// <summary>
        /// 先頭 cider ビットが一致するかどうかを返します。
        /// </summary>
        private static bool IsPrefixMatch(byte[] network, byte[] address, int cider)
        {
            // An IPv4 address never matches an IPv6 network, because their byte arrays differ in
            // length.
            if (network.Length != address.Length)
            {
                return false;
            }

            // Bits are taken most significant first. With cider 10 all 8 bits of byte 0 are
            // compared, then bits 0x80 and 0x40 of byte 1. A cider above the address width is
            // capped by the first loop bound.
            for (var i = 0; i < network.Length * 8 && i < cider; i++)
            {
                var bit = 0x80 >> (i % 8);
                if ((network[i / 8] & bit) != (address[i / 8] & bit))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// サブネットマスクを取得します。
        /// </summary>
        /// <param name="ipAddress">IP アドレス</param>
        /// <param name="cider">サイダー</param>
        /// <returns>サブネットマスク</returns>
        private static ulong GetSubnetMask(IPAddress ipAddress, int cider)
        {
            // Example for IPv4 with cider 24: the loop runs 32 times, ORing in a 1 during the
            // first 24 and shifting left each time after the first, which leaves 0xFFFFFF00. A
            // cider of 0 gives 0, which matches every address; a cider of 32 or more gives all
            // ones.
            ulong mask = 0;

            for (int i = 0; i < ipAddress.GetAddressBytes().Length * 8; i++)
            {
                if (i != 0)
                {
                    mask <<= 1;
                }
                if (i < cider)
                {
                    mask |= 0x0000000000000001;
                }
            }
            return mask;
        }

        /// <summary>
        /// IP アドレスの long 値を取得します。
        /// </summary>
        /// <param name="ipAddress">IP アドレス</param>
        /// <returns>IP アドレスの long 値</returns>
        private static ulong GetIpLongValue(IPAddress ipAddress)
        {
            var bytes = ipAddress.GetAddressBytes();
            ulong value = 0;

            for (var i = 0; i < bytes.Length; i++)
            {
                if (i != 0)
                {
                    value <<= 8;
                }

                value |= bytes[i];
            }

            return value;
        }

        /// <summary>
        /// 引数の文字列が一致するかどうかを返されます。
        /// </summary>
        /// <param name="expected">文字列１</param>
        /// <param name="actual">文字列２</param>
        /// <returns>文字列が一致する場合は true。それ以外の場合は false</returns>
        private static bool IsMatch(string expected, string actual)
        {
            // string.Equals is ordinal and case-sensitive.
            return expected.Equals(actual);
        }

        /// <summary>
        /// 引数の文字列が一致するかどうかを返されます。
        /// </summary>
        /// <param name="regex">文字列１</param>
        /// <param name="value">文字列２</param>
        /// <returns>文字列が一致する場合は true。それ以外の場合は false</returns>
        private static bool IsMatch(Regex regex, string value)
        {
            return regex.IsMatch(value);
        }

        /// <summary>
        /// targetsの中身を比較する
        /// </summary>
        private class AuthTargetComparer : IEqualityComparer<AuthTarget>
        {
            public bool Equals(AuthTarget x, AuthTarget y)
            {
                // Covers the same instance and the case where both are null.
                if (x == y)
                {
                    return true;
                }

                if (x == null || y == null)
                {
                    return false;
                }

                return x.Name == y.Name && x.Type == y.Type;
            }

            public int GetHashCode(AuthTarget obj)
            {
                // Built from the same two fields that Equals compares, so targets that are equal
                // always share a hash code, as Intersect requires.
                return obj.Name.GetHashCode() ^ obj.Type.GetHashCode();
            }
        }
    }
}
