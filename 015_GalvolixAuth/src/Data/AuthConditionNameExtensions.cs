/*
 * Reads attributes on AuthConditionName fields through reflection: the permitted condition types
 * from EnableAuthConditionTypesAttribute and the per-culture display names from
 * AuthConditionDisplayNameAttribute. Both look up the field whose name equals the value's ToString
 * result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Galvolix.Auth.Data
{
    /// <summary>
    /// 認可条件名拡張メソッドを持つクラスです。
    /// </summary>
    public static class AuthConditionNameExtensions
    {
        private static readonly Type _type = typeof(AuthConditionName);

        /// <summary>
        /// 指定した認可条件名で利用可能な認可条件型のリストを取得します。
        /// </summary>
        /// <param name="authorityName">認可条件名</param>
        /// <returns>利用可能な認可条件型のリスト</returns>
        public static AuthConditionType[] GetConditionTypes(this AuthConditionName authorityName)
        {
            var enumField = GetEnumField(authorityName);
            if (enumField == null)
            {
                throw new ArgumentNullException(nameof(enumField));
            }

            // A field without EnableAuthConditionTypesAttribute makes GetCustomAttribute return
            // null, and the property access then throws NullReferenceException.
            return enumField.GetCustomAttribute<EnableAuthConditionTypesAttribute>().AuthConditionTypes;
        }

        /// <summary>
        /// 指定した認可条件名でサポートされているカルチャーのリストを取得
        /// </summary>
        /// <param name="authorityName">認可条件名</param>
        /// <returns>カルチャー：表示名の辞書</returns>
        public static Dictionary<string, string> GetDisplayName(this AuthConditionName authorityName)
        {
            var enumField = GetEnumField(authorityName);
            if (enumField == null)
            {
                throw new ArgumentNullException(nameof(enumField));
            }

            // ToDictionary throws ArgumentException if two attributes name the same culture; a
            // field with no display-name attributes gives an empty dictionary.
            return enumField.GetCustomAttributes<AuthConditionDisplayNameAttribute>().ToDictionary(
                x => x.Culture, x => x.Name);
        }

        /// <summary>
        /// 列挙体フィールド情報を取得する
        /// </summary>
        private static FieldInfo? GetEnumField(AuthConditionName authorityName)
        {
            // A value that is not a single named member, such as an undefined number, becomes a
            // string that no field has, so GetField returns null.
            return _type.GetField(authorityName.ToString());
        }
    }
}
