/*
 * A group-name condition that adds nothing to StringCondition. Its constructors only pass on a
 * Regex pattern, an operator that defaults to Affirmation and, in the internal one, the stored
 * no-condition flag.
 */
using System.Text.RegularExpressions;

namespace Galvolix.Auth.Condition
{
    /// <summary>
    /// グループの条件を保持するクラス
    /// </summary>
    public class GroupCondition : StringCondition
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public GroupCondition() :
            base()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="condition">グループの条件</param>
        /// <param name="conditionOperator">条件の意味</param>
        public GroupCondition(Regex condition, ConditionOperator conditionOperator = ConditionOperator.Affirmation) :
            base(condition, conditionOperator)
        {
        }

        /// <summary>
        /// JsonGroupConditionConverter uses this constructor to rebuild an instance with the
        /// noCondition value read from JSON.
        /// </summary>
        internal GroupCondition(Regex condition, ConditionOperator conditionOperator, bool noCondition) :
            base(condition, conditionOperator, noCondition)
        {
        }
    }
}
