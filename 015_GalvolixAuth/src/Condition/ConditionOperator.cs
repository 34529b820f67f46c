namespace Galvolix.Auth.Condition
{
    /// <summary>
    /// 条件の意味を表します。
    /// </summary>
    public enum ConditionOperator
    {
        /// <summary>
        /// 条件に合致するものが対象です。
        /// </summary>
        Affirmation,

        /// <summary>
        /// 条件に合致しないものが対象です。
        /// </summary>
        Negation,
    }
}
