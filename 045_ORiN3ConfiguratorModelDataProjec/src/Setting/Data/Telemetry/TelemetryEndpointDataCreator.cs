/*
 * Builds a telemetry endpoint data object from the given URI, proxy settings, telemetry type flags
 * and protocol, with no DiffKey and no change-notification delegate attached.
 */
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.Telemetry;
using Design.ORiN3.Provider.Core.V1.Telemetry;

namespace ORiN3.Configurator.Model.Data.Project.Setting.Data.Telemetry;

/// <summary>
/// エンドポイントデータ作成 クラス
/// </summary>
internal class TelemetryEndpointDataCreator : ITelemetryEndpointDataCreator
{
    /// <summary>
    /// エンドポイントデータ作成
    /// </summary>
    /// <param name="uri">接続先URI</param>
    /// <param name="proxyAddress">プロキシアドレス</param>
    /// <param name="proxySetting">プロキシ設定</param>
    /// <param name="telemetryTypeFlag">テレメトリータイプフラグ</param>
    /// <param name="protocolType">通信方式</param>
    /// <returns>エンドポイントデータ</returns>
    public ITelemetryEndpointData CreateTelemetryEndpointData(string uri, string proxyAddress, ProxySetting proxySetting, TelemetryTypeFlag telemetryTypeFlag, TelemetryProtocolType protocolType)
    {
        // The parameterless constructor leaves the DiffKey and the send-message delegate null, so
        // the initializer's property setters only store the values and neither update a DiffKey
        // nor send a message.
        return new TelemetryEndpointData()
        {
            Uri = uri,
            ProxyAddress = proxyAddress,
            ProxySetting = proxySetting,
            TelemetryTypeFlag = telemetryTypeFlag,
            ProtocolType = protocolType,
        };
    }
}
