/*
 * Holds the list of IP address conditions for the destination side and gives it value equality.
 * Two instances are equal when their arrays hold equal conditions in the same order, and the hash
 * code is built from the same elements in the same order.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace Galvolix.Auth.Condition
{
    /// <summary>
    /// 内部ネットワーク情報の条件を保持するクラス
    /// </summary>
    public class DstConditions
    {
        /// <summary>
        /// Dstの条件
        /// </summary>
        public IPAddressCondition[] DstIPAddressConditions { get; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public DstConditions() :
            this(Array.Empty<IPAddressCondition>())
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="srcIPAddressConditions">src-IPアドレスの条件</param>
        public DstConditions(IPAddressCondition[] srcIPAddressConditions)
        {
            // The array is stored as given, so later changes to the caller's array show through
            // this object.
            DstIPAddressConditions = srcIPAddressConditions;
        }

        public override bool Equals(object? obj)
        {
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }
            var target = (DstConditions)obj;

            // Comparing lengths first keeps the index loop below inside the target's bounds.
            if (DstIPAddressConditions.Length != target.DstIPAddressConditions.Length)
            {
                return false;
            }

            for (var i = 0; i < DstIPAddressConditions.Length; i++)
            {
                if (!DstIPAddressConditions[i].Equals(target.DstIPAddressConditions[i]))
                {
                    return false;
                }
            }
            return true;
        }

        [SuppressMessage("Microsoft.Usage", "CA2301:EmbeddableTypesInContainersRule", MessageId = "System.Type", Justification = "型による比較を行っていないので問題なし")]
        public override int GetHashCode()
        {
            // Each element hash is folded in order as result * 23 + hash, so equal arrays hash
            // alike; the empty default array hashes to 17.
            var result = 17;
            for (var i = 0; i < DstIPAddressConditions.Length; i++)
            {
                result = result * 23  + DstIPAddressConditions[i].GetHashCode();
            }

            return result;
        }
    }
}
