/*
 * Declares the telemetry proxy choices, a dialog service that returns its outcome through an out
 * parameter, and a result holding the URI, proxy selection, address and protocol.
 */
#nullable enable

using Design.ORiN3.Provider.Core.V1.Telemetry;
using Prism.Services.Dialogs;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Design.ORiN3.Configurator;

public enum TelemetryProxySettings
{
    NoProxy,
    UseProxy,
    UserSetting,
}

public interface ITelemetryProxySettingDialogService
{
    void Show(IDialogParameters parameters, out ITelemetryProxySettingResult resultData);

}


public interface ITelemetryProxySettingResult
{
    string Uri { get; }
    KeyValuePair<ProxySetting, string> ProxySetting { get; }
    /// <summary>
    /// This is the only nullable member, so the address may be absent.
    /// </summary>
    string? ProxyAddress { get; }
    TelemetryProtocolType ProtocolType { get; }
}
