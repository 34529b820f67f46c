/*
 * Holds a regular expression with an operator that says whether matching or not matching it is the
 * target, plus a flag for "no condition". IsMatch applies them, and Equals and GetHashCode compare
 * the pattern text, operator and flag.
 */
using System.Text.RegularExpressions;

namespace Galvolix.Auth.Condition
{
    /// <summary>
    /// 文字列（正規表現）の条件を保持するクラス
    /// </summary>
    public class StringCondition
    {
        /// <summary>
        /// 文字列の条件
        /// </summary>
        public Regex Condition { get; }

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
        public StringCondition()
            : this(new Regex(string.Empty), ConditionOperator.Affirmation, true)
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="condition">文字列の条件</param>
        /// <param name="conditionOperator">条件の意味</param>
        public StringCondition(Regex condition, ConditionOperator conditionOperator = ConditionOperator.Affirmation)
            : this(condition, conditionOperator, false)
        {
        }

        /// <summary>
        /// The public constructors fix the flag (parameterless: true with an empty pattern; with a
        /// regex: false); only code in this assembly can set it directly.
        /// </summary>
        internal StringCondition(Regex condition, ConditionOperator conditionOperator, bool noCondition)
        {
            Condition = condition;
            ConditionOperator = conditionOperator;
            NoCondition = noCondition;
        }

        /// <summary>
        /// 条件に合致するか確認する
        /// </summary>
        /// <param name="target">比較対象の文字列</param>
        /// <returns>合致の結果</returns>
        public bool IsMatch(string target)
        {
            // An absent condition matches nothing, whatever its operator, so the empty pattern is
            // never applied.
            if (NoCondition)
            {
                return false;
            }

            // Any operator other than Affirmation acts as Negation; with pattern ^adm, "admin"
            // gives true under Affirmation, and under Negation "admin" gives false and "guest"
            // true.
            if (ConditionOperator != ConditionOperator.Affirmation)
            {
                return !Condition.IsMatch(target);
            }
            // The pattern is searched anywhere in the target unless anchored: "adm" also matches
            // "sysadmin".
            return Condition.IsMatch(target);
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
            var target = (StringCondition)obj;
            // Patterns are compared as text through Regex.ToString, so RegexOptions and match
            // timeouts take no part in equality.
            return Condition.ToString() == target.Condition.ToString() &&
                   ConditionOperator == target.ConditionOperator &&
                   NoCondition == target.NoCondition;
        }

        /// <summary>
        /// ハッシュ値を返す
        /// </summary>
        /// <returns>ハッシュ値</returns>
        public override int GetHashCode()
        {
            var result = 17;
            result = result * 23 + Condition.ToString().GetHashCode();
            result = result * 23 + NoCondition.GetHashCode();
            return result * 23 + ConditionOperator.GetHashCode();
        }
    }
}
