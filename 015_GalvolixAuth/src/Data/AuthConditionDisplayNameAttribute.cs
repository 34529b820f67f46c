/*
 * Marks an enum field with a culture and a display name, and may appear several times on one
 * field. GetDisplayName collects the attributes into a culture-to-name dictionary, so each culture
 * should appear at most once per field.
 */
using System;

namespace Galvolix.Auth.Data
{
    /// <summary>
    /// 認可条件の表示名を表す属性
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    internal class AuthConditionDisplayNameAttribute : Attribute
    {
        /// <summary>カルチャー</summary>
        public string Culture { get; }

        /// <summary>表示名</summary>
        public string Name { get; }

        /// <summary>
        /// AuthConditionDisplayName クラスの新しいインスタンスを生成します。
        /// </summary>
        /// <param name="culture">カルチャー</param>
        /// <param name="name">名前</param>
        public AuthConditionDisplayNameAttribute(string culture, string name)
        {
            Culture = culture;
            Name = name;
        }
    }
}
