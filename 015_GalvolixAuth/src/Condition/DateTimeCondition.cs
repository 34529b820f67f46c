using System;

namespace Galvolix.Auth.Condition
{
    /// <summary>
    /// 日時の条件を保持するクラス
    /// </summary>
    public class DateTimeCondition
    {
        /// <summary>
        /// 条件に合うか判定する。
        /// </summary>
        public bool Expired => Condition < _evaluationTime;

        /// <summary>
        /// 日時の条件
        /// </summary>
        public DateTime Condition { get; } = DateTime.MinValue;

        /// <summary>
        /// datetimecondition evaluation time
        /// </summary>
        private readonly DateTime _evaluationTime = DateTime.UtcNow;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public DateTimeCondition()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="condition">日時の条件</param>
        public DateTimeCondition(DateTime condition)
        {
            // Condition is stored in UTC so that it compares correctly against the UTC evaluation
            // time.
            Condition = condition.ToUniversalTime();
        }

        internal DateTimeCondition(DateTime condition, DateTime evaluationTime) :
            this(condition)
        {
            // This overrides the evaluation time, which otherwise defaults to the UTC time at
            // construction, so expiry can be checked against a fixed instant.
            _evaluationTime = evaluationTime;
        }

        /// <summary>
        /// どうじならばtrue,
        /// 値が一致しなければfalse
        /// </summary>
        /// <param name="obj">比較対象</param>
        /// <returns>比較結果</returns>
        public override bool Equals(object? obj)
        {
            // Equality looks only at Condition and ignores the evaluation time, so two instances
            // built at different moments are still equal.
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }
            var target = (DateTimeCondition)obj;
            return Condition == target.Condition;
        }

        /// <summary>
        /// ハッシュ値を返す
        /// </summary>
        /// <returns>ハッシュ値</returns>
        public override int GetHashCode()
        {
            // The hash uses the string form of Condition, so instances that are equal under Equals
            // get the same hash.
            return unchecked(17 * 23) + Condition.ToString().GetHashCode();
        }
    }
}
