/*
 * Specializes the string condition for user names with no added state, passing each constructor
 * straight to StringCondition; as its Equals checks the exact type, a user condition never equals
 * a plain one.
 */
using System.Text.RegularExpressions;

namespace Galvolix.Auth.Condition
{
    /// <summary>
    /// ユーザーの条件を保持するクラス
    /// </summary>
    public class UserCondition : StringCondition
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public UserCondition() :
            base()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="condition">ユーザーの条件</param>
        /// <param name="conditionOperator">条件の意味</param>
        public UserCondition(Regex condition, ConditionOperator conditionOperator = ConditionOperator.Affirmation) :
            base(condition, conditionOperator)
        {
        }

        /// <summary>
        /// Mirrors the internal base constructor so this assembly can set the no-condition flag.
        /// </summary>
        internal UserCondition(Regex condition, ConditionOperator conditionOperator, bool noCondition) :
            base(condition, conditionOperator, noCondition)
        {
        }
    }
}
