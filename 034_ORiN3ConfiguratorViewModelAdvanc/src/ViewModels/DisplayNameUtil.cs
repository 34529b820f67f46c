/*
 * Picks a localized name from a dictionary keyed by culture name, trying the current UI culture
 * and then each parent culture until the invariant culture, then falling back to the "default"
 * entry or an empty string.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;

namespace ORiN3.Configurator.ViewModel.AdvancedSetting.ViewModels
{
    /// <summary>
    /// 表示名切り替えユーティリティ
    /// </summary>
    internal static class DisplayNameUtil
    {
        /// <summary>
        /// 表示名を取得します。
        /// </summary>
        /// <param name="displayNameDict">表示名辞書</param>
        /// <returns>表示名</returns>
        public static string GetDisplayName(Dictionary<string, string> displayNameDict)
        {
            var culture = Thread.CurrentThread.CurrentUICulture;
            string result;
            while (true)
            {
                // For "ja-JP" the lookup order is "ja-JP", then "ja", then the invariant culture.
                if (displayNameDict.TryGetValue(culture.Name, out var name))
                {
                    result = name;
                    break;
                }

                // The invariant culture is its own parent, so this check ends the loop.
                if (culture.Equals(CultureInfo.InvariantCulture))
                {
                    result = displayNameDict.TryGetValue("default", out var defaultName) ? defaultName : string.Empty;
                    break;
                }

                culture = culture.Parent;
            }

            return result;
        }
    }
}
