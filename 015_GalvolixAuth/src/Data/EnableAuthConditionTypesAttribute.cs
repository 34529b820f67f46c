/*
 * Marks an AuthConditionName field with the condition types allowed for it. GetConditionTypes
 * returns this stored array itself, so every caller gets the same instance.
 */
using System;

namespace Galvolix.Auth.Data
{
    /// <summary>
    /// 使用可能な条件演算子を表す属性
    /// </summary>
    public class EnableAuthConditionTypesAttribute : Attribute
    {
        /// <summary>使用可能な条件演算子タイプ</summary>
        public AuthConditionType[] AuthConditionTypes { get; }

        /// <summary>
        /// EnableAuthConditionTypesAttribute クラスの新しいインスタンスを生成します。
        /// </summary>
        /// <param name="authConditionTypes">使用可能な条件演算子タイプ</param>
        public EnableAuthConditionTypesAttribute(AuthConditionType[] authConditionTypes)
        {
            AuthConditionTypes = authConditionTypes;
        }
    }
}
