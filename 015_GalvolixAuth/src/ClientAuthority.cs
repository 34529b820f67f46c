using Galvolix.Auth.Condition;

namespace Galvolix.Auth
{
    /// <summary>
    /// クライアントの許可拒否を表現するクラスです。
    /// </summary>
    public class ClientAuthority : AuthorithBase
    {
        /// <summary>
        /// DstConditions を取得します。
        /// </summary>
        public DstConditions DstConditions { get; }

        /// <summary>
        /// ClientAuthority クラスのデフォルトコンストラクタです。
        /// </summary>
        public ClientAuthority()
            : this(new DstConditions(), string.Empty, AuthorityEffectType.ExplicitDeny, string.Empty)
        {
        }

        /// <summary>
        /// ClientAuthority クラスの新しいインスタンスを生成します。
        /// </summary>
        /// <param name="conditions">認可の条件のリストを指定します。</param>
        /// <param name="targetAction">アクション名を指定します。</param>
        /// <param name="effectType">許可拒否を指定します。</param>
        /// <param name="comment">コメントを指定します。</param>
        public ClientAuthority(DstConditions conditions, string targetAction, AuthorityEffectType effectType, string comment)
            : base(targetAction, effectType, comment)
        {
            // The conditions are stored without a null check; a null here makes Equals,
            // GetHashCode and Evaluate throw.
            DstConditions = conditions;
        }

        /// <summary>
        /// 指定された Object を評価し、現在のインスタンスと比較します。
        /// </summary>
        /// <param name="obj">現在のインスタンスと比較したい Object。</param>
        /// <returns>現在のインスタンスと引数が等しければ true。それ以外の場合は false。</returns>
        public override bool Equals(object obj)
        {
            // Exact type check keeps the comparison symmetric with the base class Equals.
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }

            var other = (ClientAuthority)obj;
            // Destination conditions are compared by their own Equals, so equality depends on how
            // DstConditions defines it.
            return DstConditions.Equals(other.DstConditions)
                && base.Equals(other);
        }

        /// <summary>
        /// このインスタンスのハッシュコードを返します。
        /// </summary>
        /// <returns>このインスタンスのハッシュコード。</returns>
        public override int GetHashCode()
        {
            var hashCode = 17;
            hashCode = (23 * hashCode) + base.GetHashCode();
            hashCode = (23 * hashCode) + DstConditions.GetHashCode();
            return hashCode;
        }
    }
}
