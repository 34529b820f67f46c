/*
 * Represents one IP range rule: an IPNetwork, an operator that keeps or inverts the match, and a
 * flag for an empty rule. The public constructor checks the address family and prefix length
 * before it builds the network. The internal constructor takes a network that the JSON converter
 * has already built. IsMatch evaluates the rule and passes the range test to IPNetwork.Contains.
 * Equals and GetHashCode compare by prefix bytes, prefix length, operator and flag rather than by
 * reference.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Net;
using System.Net.Sockets;

namespace Galvolix.Auth.Condition
{
    /// <summary>
    /// IPアドレスの条件を保持するクラス
    /// </summary>
    public class IPAddressCondition
    {
        /// <summary>
        /// IPアドレスの条件
        /// </summary>
        public IPNetwork Condition { get; }

        /// <summary>
        /// 条件の意味
        /// </summary>
        public ConditionOperator ConditionOperator { get; }

        /// <summary>
        /// 条件がないときTrue，あるときFalse
        /// </summary>
        public bool NoCondition { get; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public IPAddressCondition()
        {
            // With NoCondition set, IsMatch returns false before it looks at the network, so this
            // any-address /24 network never decides a result.
            NoCondition = true;
            Condition = new IPNetwork(IPAddress.Any, 24);
            ConditionOperator = ConditionOperator.Affirmation;
        }

        internal IPAddressCondition(IPNetwork condition, ConditionOperator conditionOperator, bool noCondition)
        {
            Condition = condition;
            ConditionOperator = conditionOperator;
            NoCondition = noCondition;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="prefix">IPアドレスの10進数表記</param>
        /// <param name="prefixLength">マスクによる該当範囲の指定</param>
        /// <param name="conditionOperator">条件の意味</param>
        /// <exception cref="System.ArgumentException" />
        public IPAddressCondition(IPAddress prefix, int prefixLength, ConditionOperator conditionOperator = ConditionOperator.Affirmation)
        {
            // Only IPv4 and IPv6 are accepted. For example, prefixLength 33 with an IPv4 address,
            // or 129 with IPv6, throws ArgumentException.
            if (prefix.AddressFamily == AddressFamily.InterNetwork)
            {
                if (32 < prefixLength)
                {
                    throw new ArgumentException($"The subnet mask for an IPv4 address must be 32 or less.[prefixLength={prefixLength}]");
                }
            }
            else if (prefix.AddressFamily == AddressFamily.InterNetworkV6)
            {
                if (128 < prefixLength)
                {
                    throw new ArgumentException($"The subnet mask for an IPv6 address must be 128 or less.[prefixLength={prefixLength}]");
                }
            }
            else
            {
                throw new ArgumentException($"Only supported IPv4 and IPv6 addresses.[address family={prefix.AddressFamily}]");
            }

            NoCondition = false;
            Condition = new IPNetwork(prefix, prefixLength);
            ConditionOperator = conditionOperator;
        }

        /// <summary>
        /// 条件に合致するか確認する
        /// </summary>
        /// <param name="target">比較対象のIPアドレス</param>
        /// <returns>合致の結果</returns>
        public bool IsMatch(IPAddress target)
        {
            // An empty condition reports no match even under Negation, so it can never select an
            // address.
            if (NoCondition)
            {
                return false;
            }

            if (ConditionOperator != ConditionOperator.Affirmation)
            {
                return !Condition.Contains(target);
            }
            return Condition.Contains(target);
        }

        /// <summary>
        /// どうじならばtrue,
        /// 値が一致しなければfalse
        /// </summary>
        /// <param name="obj">比較対象</param>
        /// <returns>比較結果</returns>
        public override bool Equals(object? obj)
        {
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }
            var target = (IPAddressCondition)obj;
            // SequenceEqual compares PrefixBytes by content, so two conditions built separately
            // from the same address and length are equal.
            return Condition.PrefixBytes.SequenceEqual(target.Condition.PrefixBytes) &&
                   Condition.SubnetMask == target.Condition.SubnetMask &&
                   ConditionOperator == target.ConditionOperator &&
                   NoCondition == target.NoCondition;
        }

        /// <summary>
        /// ハッシュ値を返す
        /// </summary>
        /// <returns>ハッシュ値</returns>
        [SuppressMessage("Microsoft.Usage", "CA2301:EmbeddableTypesInContainersRule", MessageId = "System.Type", Justification = "型による比較を行っていないので問題なし")]
        public override int GetHashCode()
        {
            // The hash mixes the same four values that Equals compares, so equal conditions give
            // equal hashes.
            var result = 17;
            foreach (byte val in Condition.PrefixBytes)
            {
                result = result * 23 + val.GetHashCode();
            }

            result = result * 23 + Condition.SubnetMask.GetHashCode();
            result = result * 23 + NoCondition.GetHashCode();
            return result * 23 + ConditionOperator.GetHashCode();
        }
    }
}
