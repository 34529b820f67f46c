using System;
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.Telemetry;
using Design.ORiN3.Provider.Core.V1.Telemetry;


namespace ORiN3.Configurator.Model.Data.Project.Setting.Data.Telemetry;

/// <summary>
/// エンドポイントデータ クラス
/// </summary>
internal class TelemetryEndpointData : ITelemetryEndpointData
{
    /// <summary>
    /// DiffKeyデータ 変数
    /// </summary>
    private readonly IDiffKeyDataUpdatable? _diffKey;

    /// <summary>
    /// メッセージ送信通知デリゲート 変数
    /// </summary>
    private readonly Action? _sendMessage;

    /// <summary>
    /// 接続先URI 変数
    /// </summary>
    private string _uri = string.Empty;

    /// <summary>
    /// プロキシアドレス 変数
    /// </summary>
    private string _proxyAddress = string.Empty;

    /// <summary>
    /// プロキシ設定 変数
    /// </summary>
    private ProxySetting _proxySetting;

    /// <summary>
    /// テレメトリータイプフラグ 変数
    /// </summary>
    private TelemetryTypeFlag _telemetryTypeFlag;

    /// <summary>
    /// 通信方式 変数
    /// </summary>
    private TelemetryProtocolType _protocolType;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public TelemetryEndpointData()
    {
    }

    /// <summary>
    /// コンストラクタ
    /// </summary>
    internal TelemetryEndpointData(string uri, string proxyAddress, ProxySetting proxySetting, TelemetryTypeFlag telemetryTypeFlag, TelemetryProtocolType protocolType) : this()
    {
        // Fields are written directly, not through the properties, so construction neither updates
        // DiffKey nor sends a message.
        _uri = uri;
        _proxyAddress = proxyAddress;
        _proxySetting = proxySetting;
        _telemetryTypeFlag = telemetryTypeFlag;
        _protocolType = protocolType;
    }

    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="diffKey">DiffKeyデータ</param>
    /// <param name="uri">接続先URI</param>
    /// <param name="proxyAddress">プロキシアドレス</param>
    /// <param name="proxySetting">プロキシ設定</param>
    /// <param name="telemetryTypeFlag">テレメトリータイプフラグ</param>
    /// <param name="protocolType">プロトコル種別</param>
    /// <param name="sendMessage">メッセージ送信通知デリゲート</param>
    public TelemetryEndpointData(IDiffKeyDataUpdatable? diffKey, string uri, string proxyAddress, ProxySetting proxySetting, TelemetryTypeFlag telemetryTypeFlag, TelemetryProtocolType protocolType, Action? sendMessage) : this(uri, proxyAddress, proxySetting, telemetryTypeFlag, protocolType)
    {
        // Both may be null. A null DiffKey or delegate means later changes are stored without
        // change tracking or notification.
        _diffKey = diffKey;
        _sendMessage = sendMessage;
    }

    /// <summary>
    /// 接続先URI 取得設定
    /// </summary>
    public string Uri
    {
        get { return _uri; }
        // Every setter goes through ChangeProperty, so every real change updates DiffKey and
        // notifies through the delegate.
        set { ChangeProperty(ref _uri, value); }
    }

    /// <summary>
    /// プロキシアドレス 取得設定
    /// </summary>
    public string ProxyAddress
    {
        get { return _proxyAddress; }
        set { ChangeProperty(ref _proxyAddress, value); }
    }

    /// <summary>
    /// プロキシ設定 取得設定
    /// </summary>
    public ProxySetting ProxySetting
    {
        get { return _proxySetting; }
        set { ChangeProperty(ref _proxySetting, value); }
    }

    /// <summary>
    /// テレメトリータイプフラグ 取得設定
    /// </summary>
    public TelemetryTypeFlag TelemetryTypeFlag
    {
        get { return _telemetryTypeFlag; }
        set { ChangeProperty(ref _telemetryTypeFlag, value); }
    }

    /// <summary>
    /// 通信方式 取得設定
    /// </summary>
    public TelemetryProtocolType ProtocolType
    {
        get { return _protocolType; }
        set { ChangeProperty(ref _protocolType, value); }
    }

    /// <summary>
    /// プロパティ値変更
    /// </summary>
    /// <typeparam name="T">プロパティ値型</typeparam>
    /// <param name="currentValue">変更前の値</param>
    /// <param name="newValue">変更後の値</param>
    private void ChangeProperty<T>(ref T currentValue, T newValue)
    {
        // Writing an equal value returns early, so DiffKey is not marked as changed and no message
        // is sent.
        if (currentValue.Equals(newValue))
        {
            // 値が同じ場合、変更なし
            return;
        }
        else
        {
            // The value is stored before DiffKey is updated and the message is sent, so listeners
            // already see the new value.
            currentValue = newValue;
        }

        // DiffKeyを更新
        _diffKey?.Update();

        // メッセージ送信
        _sendMessage?.Invoke();
    }
}
