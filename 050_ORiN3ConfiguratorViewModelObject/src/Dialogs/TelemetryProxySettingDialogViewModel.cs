/*
 * Backs the telemetry setting dialog shown through Prism's dialog service, holding the endpoint
 * URI, proxy mode, proxy address and send protocol as observable properties for the view to bind.
 * OnDialogOpened loads these from a TelemetryProxyDialogParameter. The Confirm command packs the
 * current values into a TelemetryProxyResult and returns it with an OK result. Whenever the proxy
 * mode changes, a generated change hook recomputes the flag that governs the proxy address field.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Design.ORiN3.Configurator;
using Design.ORiN3.Provider.Core.V1.Telemetry;
using ORiN3.Configurator.ViewModel.ObjectEditor.Properties;
using Prism.Services.Dialogs;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ORiN3.Configurator.ViewModel.ObjectEditor.Dialogs
{
    internal partial class TelemetryProxySettingDialogViewModel : ObservableObject, IDialogAware
    {
        /// <summary>
        /// Set from UpdateProxyAddressSettingReadOnlyFlag, so it is true only while
        /// UseSpecifiedProxy is selected.
        /// </summary>
        [ObservableProperty] private bool _isProxySettingEnabled;

        /// <summary>
        /// Starts on UseSystemProxy until OnDialogOpened replaces it with the caller's setting.
        /// </summary>
        [ObservableProperty] private KeyValuePair<ProxySetting, string> _proxySelectSetting =
            new(ProxySetting.UseSystemProxy, ProxySettingLocalizationHelper.GetLocalizedDescription(ProxySetting.UseSpecifiedProxy));

        /// <summary>
        /// テレトリーの送信プロトコルパネルデータソース
        /// </summary>
        public KeyValuePair<TelemetryProtocolType, string>[] TelemetryProtocolTypes { get; } =
            new KeyValuePair<TelemetryProtocolType, string>[]
            {
                new(TelemetryProtocolType.Grpc, Resources.DisplayName_Grpc),
                new(TelemetryProtocolType.HttpProtobuf, Resources.DisplayName_HttpProtobuf)
            };

        /// <summary>
        /// The constructor selects the first entry, gRPC, and OnDialogOpened replaces it with the
        /// entry matching the caller's protocol.
        /// </summary>
        [ObservableProperty]
        private KeyValuePair<TelemetryProtocolType, string>? _selectedProtocolType;

        [ObservableProperty] private string _uriSetting = string.Empty;
        [ObservableProperty] private string _proxyAddress = string.Empty;

        /// <summary>
        /// プロキシー装情報リスト
        /// </summary>
        public IList<KeyValuePair<ProxySetting, string>> ProxySettings { get; set; }

        /// <summary>
        /// Constructor.
        /// </summary>
        public TelemetryProxySettingDialogViewModel()
        {
            // The dictionary is copied into a list of key-description pairs for the view's option
            // list.
            this.ProxySettings = new List<KeyValuePair<ProxySetting, string>>(ProxySettingLocalizationHelper.GetEnumValueDescriptionMap<ProxySetting>());
            // Called explicitly because the field initializer sets the field directly and so does
            // not run OnProxySelectSettingChanged.
            this.IsProxySettingEnabled = UpdateProxyAddressSettingReadOnlyFlag(this.ProxySelectSetting.Key);
            this.SelectedProtocolType = TelemetryProtocolTypes[0];
        }

        [RelayCommand]
        private void Confirm()
        {
            // The whole selected pair is passed along with the protocol key; the null-forgiving
            // operator relies on a protocol having been selected.
            var parameter = new TelemetryProxyResult(UriSetting, ProxySelectSetting, ProxyAddress, SelectedProtocolType!.Value.Key);

            var parameters = new DialogParameters
            {
                { "TelemetryProxyResult", parameter }
            };

            // Listeners first receive the OK result carrying the parameters, then a second,
            // default result.
            RequestClose?.Invoke(new DialogResult(ButtonResult.OK, parameters));
            RequestClose?.Invoke(new DialogResult());
        }

        /// <inheritdoc/>
        public event Action<IDialogResult>? RequestClose;

        /// <inheritdoc/>
        public string Title => Resources.DialogTitle_TelemetrySetting;

        /// <inheritdoc/>
        public void OnDialogOpened(IDialogParameters parameters)
        {
            // Expects the opener to pass a TelemetryProxyDialogParameter under this exact key.
            var parameter = parameters.GetValue<TelemetryProxyDialogParameter>("TelemetryProxyDialogParameter");

            // The description is rebuilt from the key, and assigning through the property runs
            // OnProxySelectSettingChanged, which updates IsProxySettingEnabled.
            this.ProxySelectSetting = new KeyValuePair<ProxySetting, string>(parameter.proxySetting, ProxySettingLocalizationHelper.GetLocalizedDescription(parameter.proxySetting));

            this.UriSetting = parameter.uriSetting;

            this.ProxyAddress = parameter.proxyAddress;

            // Matches the caller's protocol by key against the two offered entries.
            this.SelectedProtocolType = this.TelemetryProtocolTypes.SingleOrDefault(protocol => protocol.Key == parameter.ProtocolType);
        }

        /// <inheritdoc/>
        public void OnDialogClosed()
        {
        }

        /// <inheritdoc/>
        public bool CanCloseDialog()
        {
            return true;
        }

        /// <summary>
        /// プロキシアドレス設定項目の編集可能・不可設定
        /// </summary>
        /// <param name="proxySetting"></param>
        /// <returns>false 編集可能 / true 編集不可</returns>
        /// <exception cref="NotImplementedException"></exception>
        private static bool UpdateProxyAddressSettingReadOnlyFlag(ProxySetting proxySetting)
        {
            return proxySetting switch
            {
                ProxySetting.UseSystemProxy => false,
                ProxySetting.UseSpecifiedProxy => true,
                ProxySetting.UseNoProxy => false,
                _ => throw new NotImplementedException(),
            };
        }

        /// <summary>
        /// Generated from the ObservableProperty attribute and called after each change of
        /// ProxySelectSetting; for example, picking UseSpecifiedProxy sets the flag to true.
        /// </summary>
        partial void OnProxySelectSettingChanged(KeyValuePair<ProxySetting, string> oldValue, KeyValuePair<ProxySetting, string> newValue)
        {
            IsProxySettingEnabled = UpdateProxyAddressSettingReadOnlyFlag(newValue.Key);
        }
    }
}
