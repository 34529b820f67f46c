/*
 * Describes one resource-side rule that AuthorityEvaluator holds and evaluates. Besides the shared
 * action, effect and comment, it carries source conditions on user, group and address, and a time
 * condition whose Expired flag makes the evaluator skip it. Equality and hashing cover all of
 * these fields, so two rules built from equal parts compare equal.
 */
using Galvolix.Auth.Condition;

namespace Galvolix.Auth
{
    /// <summary>
    /// リソース提供側の許可拒否を表現するクラスです。
    /// </summary>
    public class ResourceAuthority : AuthorithBase
    {
        /// <summary>
        /// SrcConditions を取得します。
        /// </summary>
        public SrcConditions SrcConditions { get; }

        /// <summary>
        /// DateTimeCondition を取得します。
        /// </summary>
        public DateTimeCondition DateTimeCondition { get; }

        /// <summary>
        /// ResourceAuthority クラスのデフォルトコンストラクタです。
        /// </summary>
        public ResourceAuthority()
            : base(string.Empty, AuthorityEffectType.ExplicitDeny, string.Empty)
        {
            // The parameterless form is an ExplicitDeny rule with an empty action and fresh, empty
            // condition objects, so neither property is null.
            SrcConditions = new SrcConditions();
            DateTimeCondition = new DateTimeCondition();
        }

        /// <summary>
        /// ResourceAuthority クラスの新しいインスタンスを生成します。
        /// </summary>
        /// <param name="conditions">認可の条件のリストを指定します。</param>
        /// <param name="dateTimeCondition">期限切れの条件付きインスタンスを指定します。</param>
        /// <param name="targetAction">アクション名を指定します。</param>
        /// <param name="effectType">許可拒否を指定します。</param>
        /// <param name="comment">コメントを指定します。</param>
        public ResourceAuthority(SrcConditions conditions, DateTimeCondition dateTimeCondition, string targetAction, AuthorityEffectType effectType, string comment)
            : base(targetAction, effectType, comment)
        {
            SrcConditions = conditions;
            DateTimeCondition = dateTimeCondition;
        }

        /// <summary>
        /// 指定された Object を評価し、現在のインスタンスと比較します。
        /// </summary>
        /// <param name="obj">現在のインスタンスと比較したい Object。</param>
        /// <returns>現在のインスタンスと引数が等しければ true。それ以外の場合は false。</returns>
        public override bool Equals(object obj)
        {
            // The exact-type check means an instance of a derived class never equals a plain
            // ResourceAuthority, even with equal fields.
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }

            var other = (ResourceAuthority)obj;
            // The base class comparison of action, effect and comment runs last, after both
            // condition objects have compared equal.
            return SrcConditions.Equals(other.SrcConditions)
                && DateTimeCondition.Equals(other.DateTimeCondition)
                && base.Equals(other);
        }

        /// <summary>
        /// このインスタンスのハッシュコードを返します。
        /// </summary>
        /// <returns>このインスタンスのハッシュコード。</returns>
        public override int GetHashCode()
        {
            // Combines the base hash and the two condition hashes with the same multiply-by-23
            // pattern as the base class, so equal rules hash equally as long as the condition
            // types do the same.
            var hashCode = 17;
            hashCode = (23 * hashCode) + base.GetHashCode();
            hashCode = (23 * hashCode) + SrcConditions.GetHashCode();
            hashCode = (23 * hashCode) + DateTimeCondition.GetHashCode();
            return hashCode;
        }
    }
}
