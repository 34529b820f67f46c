/*
 * Holds the source conditions on user, group and IP address as three arrays and gives them value
 * equality, element by element and in order, with a hash code built from the same elements. The
 * parameterless constructor gives three empty arrays.
 */
using System;

namespace Galvolix.Auth.Condition
{
    /// <summary>
    /// 送信元（ユーザー、グループ、IPアドレス）の条件を保持するクラス
    /// </summary>
    public class SrcConditions
    {
        /// <summary>
        /// ユーザーの条件
        /// </summary>
        public UserCondition[] UserConditions { get; }

        /// <summary>
        /// グループの条件
        /// </summary>
        public GroupCondition[] GroupConditions { get; }

        /// <summary>
        /// src-IPアドレスの条件
        /// </summary>
        public IPAddressCondition[] SrcIPAddressConditions { get; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SrcConditions() :
            this(Array.Empty<UserCondition>(), Array.Empty<GroupCondition>(), Array.Empty<IPAddressCondition>())
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="userConditions">ユーザーの条件</param>
        /// <param name="groupConditions">グループの条件</param>
        /// <param name="srcIPAddressConditions">src-IPアドレスの条件</param>
        public SrcConditions(UserCondition[] userConditions, GroupCondition[] groupConditions, IPAddressCondition[] srcIPAddressConditions)
        {
            // The arrays are stored as given, not copied, so later changes by the caller show here
            // and change the Equals and GetHashCode results.
            UserConditions = userConditions;
            GroupConditions = groupConditions;
            SrcIPAddressConditions = srcIPAddressConditions;
        }

        public override bool Equals(object? obj)
        {
            // Requires the exact same runtime type, so an instance of a derived type never equals
            // a base one.
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }
            var target = (SrcConditions)obj;
            return SequenceEqual(UserConditions, target.UserConditions)
                && SequenceEqual(GroupConditions, target.GroupConditions)
                && SequenceEqual(SrcIPAddressConditions, target.SrcIPAddressConditions);
        }

        public override int GetHashCode()
        {
            var result = 17;
            // Folds each element's hash in order: with no conditions the result is 17; a single
            // user condition with hash h gives 17*23+h.
            foreach (var condition in UserConditions)
            {
                result = result * 23 + condition.GetHashCode();
            }
            foreach (var condition in GroupConditions)
            {
                result = result * 23 + condition.GetHashCode();
            }
            foreach (var condition in SrcIPAddressConditions)
            {
                result = result * 23 + condition.GetHashCode();
            }
            return result;
        }

        /// <summary>
        /// Order matters: [a, b] and [b, a] are unequal even with equal elements; each pair is
        /// compared by the element's own Equals.
        /// </summary>
        private static bool SequenceEqual<T>(T[] x, T[] y)
        {
            if (x.Length != y.Length)
            {
                return false;
            }

            for (var i = 0; i < x.Length; i++)
            {
                if (!x[i]!.Equals(y[i]))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
