/*
 * Maps each ProxySetting value to a localized display string from the resources, and builds an
 * enum-value-to-description dictionary used to fill selection lists.
 */
using Design.ORiN3.Provider.Core.V1.Telemetry;
using ORiN3.Configurator.ViewModel.ObjectEditor.Properties;
using System;
using System.Collections.Generic;

namespace ORiN3.Configurator.ViewModel.ObjectEditor.Dialogs
{
    /// <summary>
    /// プロキシ取得方式オプションの選択してる値のヘルパークラス
    /// </summary>
    public static class ProxySettingLocalizationHelper
    {
        /// <summary>
        /// プロキシ取得方式オプションの選択してる値を地域化されて説明を提供する
        /// </summary>
        /// <param name="proxySetting">プロキシ取得方式オプションの選択してる値</param>
        public static string GetLocalizedDescription(ProxySetting proxySetting)
        {
            // Only the three known settings have text; any other value, such as an undefined
            // integer cast to ProxySetting, throws NotImplementedException.
            return proxySetting switch
            {
                ProxySetting.UseSystemProxy => Resources.DisplayName_UseSystemProxy,
                ProxySetting.UseSpecifiedProxy => Resources.DisplayName_UseSpecifiedProxy,
                ProxySetting.UseNoProxy => Resources.DisplayName_UseNoProxy,
                _ => throw new NotImplementedException(),
            };
        }

        /// <summary>
        /// 列挙型オプションと説明文マップ生成する
        /// </summary>
        public static IDictionary<T, string> GetEnumValueDescriptionMap<T>()
        {
            var enumType = typeof(T);
            // Non-enum type arguments are rejected here, before Enum.GetValues is reached.
            if (!enumType.IsEnum)
            {
                throw new InvalidOperationException();
            }

            var itemSources = new Dictionary<T, string>();
            foreach (var value in Enum.GetValues(enumType))
            {
                var proxySetting = (T)value;
                // The text always comes from the ProxySetting switch, whatever T is.
                var description = GetLocalizedDescription((ProxySetting)value);
                // Assigning through the indexer rather than Add means enum members that share a
                // value overwrite each other instead of throwing.
                itemSources[proxySetting] = description;
            }

            return itemSources;
        }
    }
}
