namespace Galvolix.Auth
{
    /// <summary>
    /// ClientAuthority または ResourceAuthority に共通するプロパティを持つ抽象クラス。
    /// </summary>
    public abstract class AuthorithBase
    {
        /// <summary>
        /// Action を取得します。
        /// </summary>
        public string TargetAction { get; }

        /// <summary>
        /// Comment を取得します。
        /// </summary>
        public string Comment { get; }

        /// <summary>
        /// EffectType を取得します。
        /// </summary>
        public AuthorityEffectType EffectType { get; }

        /// <summary>
        /// AuthorithBase クラスのデフォルトコンストラクタです。
        /// </summary>
        public AuthorithBase()
            : this(string.Empty, AuthorityEffectType.ExplicitDeny, string.Empty)
        {
        }

        /// <summary>
        /// AuthorithBase クラスの新しいインスタンスを生成します。
        /// </summary>
        /// <param name="targetAction">TargetAction を指定します。</param>
        /// <param name="effectType">許可拒否を指定します。</param>
        /// <param name="comment">コメントを指定します。</param>
        public AuthorithBase(string targetAction, AuthorityEffectType effectType, string comment)
        {
            // The stored strings are hashed in GetHashCode, so a null action or comment passed
            // here makes GetHashCode throw.
            TargetAction = targetAction;
            EffectType = effectType;
            Comment = comment;
        }

        /// <summary>
        /// 指定された Object を評価し、現在のインスタンスと比較します。
        /// </summary>
        /// <param name="obj">現在のインスタンスと比較したい Object。</param>
        /// <returns>現在のインスタンスと引数が等しければ true。それ以外の場合は false。</returns>
        public override bool Equals(object obj)
        {
            // Comparing exact runtime types keeps a ClientAuthority from equalling a
            // ResourceAuthority with the same action, effect and comment.
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }

            var other = (AuthorithBase)obj;
            return TargetAction == other.TargetAction
                && EffectType == other.EffectType
                && Comment == other.Comment;
        }

        /// <summary>
        /// このインスタンスのハッシュコードを返します。
        /// </summary>
        /// <returns>このインスタンスのハッシュコード。</returns>
        public override int GetHashCode()
        {
            // Standard 17/23 combine over the same three fields Equals compares, so equal
            // instances hash equal; overflow simply wraps in the default unchecked context.
            var hashCode = 17;
            hashCode = (23 * hashCode) + TargetAction.GetHashCode();
            hashCode = (23 * hashCode) + EffectType.GetHashCode();
            hashCode = (23 * hashCode) + Comment.GetHashCode();
            return hashCode;
        }
    }
}
