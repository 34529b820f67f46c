/*
 * Starts or connects to an ORiN3 provider and holds its root object. CreateCoreAsync checks the
 * settings and asks a remote engine to wake the provider. It then reads back the real port from
 * the endpoints the engine returns and attaches to it. Every attach path ends in the private
 * AttachCoreAsync(Uri). That method takes a pooled gRPC channel, records the URI and keeps the
 * object only if the provider config it reports matches the configured provider id and version.
 * Value registration, deletion and child refresh are passed on to Object.
 */
using System.Security.Cryptography.X509Certificates;
using Galvolix.CommonUtilities.Net;
using Design.ORiN3.Common;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;
using Design.ORiN3.Configurator.Model.ORiN3s;
using Design.ORiN3.Configurator.Model.ORiN3s.Containers;
using Design.ORiN3.GrpcChannelUtilities;
using Design.ORiN3.Provider.V1;
using Design.ORiN3.Provider.V1.Base;
using Design.ORiN3.RemoteEngine.Internal.V1;
using Design.ORiN3.RemoteEngine.V1;
using Message.Client.ORiN3.Provider.V1;
using ORiN3.Provider.Config;
using ORiN3.Configurator.Model.ORiN3s.Properties;

namespace ORiN3.Configurator.Model.ORiN3s.Containers;

internal class ORiN3RootObjectContainer : ORiN3Container<IORiN3RootObjectData, IRootObject>, IORiN3RootObjectContainer
{
    /// <summary>
    /// RemoteEngineを取得するクラス
    /// </summary>
    private readonly IRemoteEngineGetter _remoteEngineGetter;
    /// <summary>
    /// gRPCのチャネルを保持するプール
    /// </summary>
    private readonly IGrpcChannelPool _channelPool;
    /// <summary>
    /// Checks the config read from an attached provider against _data.ProviderId and _data.Version;
    /// used only at the end of each attach.
    /// </summary>
    private readonly IProviderDataSelector _providerDataSelector;
    /// <summary>
    /// Channel taken from the pool on the latest attach; each attach replaces it.
    /// </summary>
    private Grpc.Core.ChannelBase? _channel = null;

    /// <summary>
    /// Backing field of LastAttachedUri. It is set as soon as ORiN3RootObject.AttachAsync returns,
    /// before the provider check, so it keeps the URI even when that check then throws.
    /// </summary>
    public System.Uri? _lastAttachedUri = null;

    public ORiN3RootObjectContainer(
        CommunityToolkit.Mvvm.Messaging.IMessenger messenger,
        IORiN3Containers orin3Containers,
        IRemoteEngineGetter remoteEngineGetter,
        IORiN3RootObjectData data,
        IGrpcChannelPool channelPool,
        Design.ORiN3.Configurator.Model.ORiN3s.ValueSerialization.IObjectValueSerializer objectValueSerializer,
        Design.ORiN3.Configurator.Model.ORiN3s.ValueSerialization.IObjectValueDeserializer objectValueDeserializer,
        IProviderDataSelector providerDataSelector)
        : base(messenger, orin3Containers, data.Id, data, objectValueSerializer, objectValueDeserializer)
    {
        _remoteEngineGetter = remoteEngineGetter;
        _channelPool = channelPool;
        _providerDataSelector = providerDataSelector;
    }

    /// <summary>
    /// アタッチされていない時に作成可能である
    /// </summary>
    public override bool CanCreate => !Attached;

    /// <inheritdoc />
    IRootObject IORiN3Container<IRootObject>.Object => Object;

    /// <inheritdoc />
    public Uri? LastAttachedUri
    {
        get => _lastAttachedUri;
        set => _lastAttachedUri = value;
    }

    /// <inheritdoc />
    public async Task<object?[]> GetValuesAsync(int registrationId, CancellationToken token)
    {
        // The registration id comes from RegisterVariablesAsync.
        return await Object.GetValuesAsync(registrationId, token).ConfigureAwait(false);
    }

    /// <inheritdoc />
    public async Task<int> RegisterVariablesAsync(Guid[] variableIds, CancellationToken token)
    {
        // The returned id is the key later passed to GetValuesAsync and UnregisterVariablesAsync.
        return await Object.RegisterValuesAsync(variableIds, token).ConfigureAwait(false);
    }

    /// <inheritdoc />
    public async Task UnregisterVariablesAsync(int registrationId, CancellationToken token)
    {
        await Object.UnregisterValuesAsync(registrationId, token).ConfigureAwait(false);
    }

    /// <inheritdoc />
    protected override async Task<IRootObject> CreateCoreAsync(CancellationToken token)
    {
        Uri uri;
        try
        {
            #region 入力値の検査

            // Compares distinct keys with the total count; for keys a, b, a that is 2 < 3, so it
            // throws. This runs before the dictionary below is filled, where a duplicate key would
            // make Add throw instead.
            if (_data.Extension.Select(x => x.Key).Distinct().Count() < _data.Extension.Count())
                throw new System.Exception(Resources.Message_ExtensionsAreDuplicated);

            if (IPAddressEx.TryParseWithoutScopeId(_data.Host, out var hostIPAddress))
            {
                if (hostIPAddress.Equals(System.Net.IPAddress.Any) ||
                    hostIPAddress.Equals(System.Net.IPAddress.IPv6Any))
                {
                    throw new System.Exception(Resources.Message_CannotUseAnyIPAddress);
                }
            }
            #endregion 入力値の検査

            // When auto-allocation is on, port 0 goes to the engine and the real port is read back
            // from the returned endpoints.
            var uriBuilder = new UriBuilder
            {
                Scheme = _data.Protocol == ProtocolType.Http
                    ? Uri.UriSchemeHttp
                    : Uri.UriSchemeHttps,
                Host = _data.Host,
                Port = _data.PortAutoAllocationEnabled ? 0 : _data.Port,
            };
            var extensionData = new Dictionary<string, string>();
            foreach (var extension in _data.Extension)
            {
                extensionData.Add(extension.Key, extension.Value);
            }

            #region RemoteEngine呼び出し

            {
                // The engine is disposed in the finally block whether the wakeup succeeds or
                // throws.
                IRemoteEngineInternal? remoteEngine = null;
                try
                {
                    remoteEngine = await _remoteEngineGetter.GetAsync(token).ConfigureAwait(false);
                    // Protocol is sent as 1 for https and 0 otherwise. Enum.Parse throws for an
                    // unknown log level name, and the outer catch wraps that. Telemetry endpoints
                    // are sent empty when the engine's own telemetry setting is used.
                    var result = await remoteEngine.WakeupProviderAsync(
                        _data.ProviderId,
                        _data.Version,
                        _data.IsThreadSafeMode,
                        new IProviderEndpoint[]
                        {
                            new ProviderEndpoint(
                                uriBuilder.Scheme == Uri.UriSchemeHttps ? 1 : 0,
                                uriBuilder.Host,
                                uriBuilder.Port,
                                Array.Empty<byte>())
                        },
                        Enum.Parse<Design.ORiN3.Provider.Core.V1.Telemetry.ORiN3LogLevel>(_data.LogLevel),
                        new TelemetryOption(
                            _data.UseRemoteEngineTelemetrySetting,
                            _data.UseRemoteEngineTelemetrySetting
                                ? Array.Empty<TelemetryEndpoint>()
                                : _data.TelemetryEndpoints
                                    .Select(it => new TelemetryEndpoint(it.Uri, it.TelemetryTypeFlag, it.ProxySetting, it.ProxyAddress, it.ProtocolType, Array.Empty<byte>()))
                                    .ToArray(),
                            new Dictionary<string, string>()),
                        extensionData,
                        token).ConfigureAwait(false);
                    var endpoints = new List<System.Uri>();
                    // Endpoint strings that do not parse as absolute URIs are skipped.
                    foreach (var endpoint in result.ProviderInformation.EndPoints)
                    {
                        if (Uri.TryCreate(endpoint.Uri, UriKind.Absolute, out var endpointUri))
                        {
                            endpoints.Add(endpointUri);
                        }
                    }

                    // If the host is a name rather than an IP literal, endpoints are matched by
                    // host name instead of by IP address.
                    // Only an endpoint whose host equals the configured host is taken. If
                    // none matches, _data.Port keeps its old value, which is still 0 when
                    // auto-allocation is on.
                    var matched = IPAddressEx.TryParseWithoutScopeId(_data.Host, out var settingHostIPAddress)
                        ? endpoints.FirstOrDefault(it => IPAddressEx.TryParseWithoutScopeId(it.Host, out var endpointIPAddress)
                            && endpointIPAddress.Equals(settingHostIPAddress))
                        : endpoints.FirstOrDefault(it => string.Equals(it.Host, _data.Host, StringComparison.OrdinalIgnoreCase));
                    if (matched is not null)
                    {
                        _data.Port = matched.Port;
                    }

                    uriBuilder.Port = _data.Port;
                    uri = uriBuilder.Uri;
                }
                finally
                {
                    remoteEngine?.Dispose();
                }
            }

            #endregion RemoteEngine呼び出し
        }
        catch (System.Exception ex)
        {
            // Any failure up to this point is wrapped with the create message, including the
            // checks above. Attach failures get their own message below.
            throw new System.InvalidOperationException(Resources.Message_CannotCreateRootObject, ex);
        }

        try
        {
            // The caller's token is not passed on, so cancelling does not stop the attach once the
            // provider has been woken.
            return await AttachCoreAsync(uri, CancellationToken.None).ConfigureAwait(false);
        }
        catch (System.Exception ex)
        {
            throw new System.InvalidOperationException(Resources.Message_CannotAttachToRootObject, ex);
        }
    }
    /// <inheritdoc />
    protected override async Task DeleteCoreAsync(CancellationToken token)
    {
        // Deletion shuts the provider down through its root object rather than detaching.
        await Object.ShutdownAsync(token).ConfigureAwait(false);
    }
    /// <inheritdoc />
    protected override string GetTagData() => string.Empty;

    /// <inheritdoc />
    protected override async Task<IRootObject> AttachCoreAsync(CancellationToken token)
    {
        if (_data.PortAutoAllocationEnabled)
        {
            // 動的割り当てが有効な場合はAttachできない
            throw new InvalidOperationException("Can't attach.");
        }

        // Builds the same URI as creation but with the stored port, so this path works only once a
        // fixed port is known.
        var uriBuilder = new UriBuilder
        {
            Scheme = _data.Protocol == ProtocolType.Http
                ? Uri.UriSchemeHttp
                : Uri.UriSchemeHttps,
            Host = _data.Host,
            Port = _data.Port,
        };

        return await AttachCoreAsync(uriBuilder.Uri, token).ConfigureAwait(false);
    }

    /// <inheritdoc />
    public async Task<IRootObject> AttachCoreAsync(string endpoint, CancellationToken token)
    {
        // The string goes through UriBuilder, which throws UriFormatException if it cannot parse
        // it.
        return await AttachCoreAsync(new UriBuilder(endpoint).Uri, token).ConfigureAwait(false);
    }

    private async Task<IRootObject> AttachCoreAsync(Uri uri, CancellationToken token)
    {
        // The certificate in the settings is used only when SpecifyCertificate is set; otherwise
        // the remote engine's certificate is used.
        var certificate = _data.SpecifyCertificate
            ? _data.Certificate
            : _remoteEngineGetter.Certificate;
        // The pool is keyed by URI and certificate, so repeated attaches to the same endpoint can
        // reuse a channel.
        _channel = _channelPool.Get(uri, certificate);
        var obj = await ORiN3RootObject.AttachAsync(_channel, uint.MaxValue, token).ConfigureAwait(false);
        LastAttachedUri = uri;

        // PIDが一致しているかを確認する
        var information = await obj.GetInformationAsync(token).ConfigureAwait(false);
        var config = await ORiN3ProviderConfigReader.ReadAsync(information.ORiN3ProviderConfig, token).ConfigureAwait(false);
        // On a mismatch the object is disposed before throwing, so the caller never receives it.
        // _channel and LastAttachedUri still hold this attempt.
        if (_providerDataSelector.IsMatch(config, _data.ProviderId, _data.Version))
        {
            return obj;
        }
        else
        {
            obj.Dispose();
            throw new InvalidOperationException("Not found.");
        }
    }

    /// <inheritdoc />
    protected override Task DetachCoreAsync(CancellationToken c) => Task.CompletedTask;

    /// <inheritdoc />
    public override async Task RefreshCacheAsync(CancellationToken token)
    {
        // Child ids are fetched first, then all children are requested at once. WhenAll keeps the
        // order of ids. If any request fails, WhenAll throws and ChildrenCache keeps its old
        // value.
        var ids = await Object.GetChildIdsAsync(token).ConfigureAwait(false);
        var children = await Task.WhenAll(ids.Select(it => Object.GetChildAsync(it, token))).ConfigureAwait(false);
        ChildrenCache = children;
    }

    /// <summary>
    /// Small records that implement the interfaces WakeupProviderAsync expects. Each Reserved field
    /// is given an empty array.
    /// </summary>
    private record ProviderEndpoint(int ProtocolType, string Host, int Port, byte[] Reserved) 
        : IProviderEndpoint;
    private record TelemetryOption(
        bool UseRemoteEngineTelemetrySetting,
        Design.ORiN3.Provider.Core.V1.Telemetry.ITelemetryEndpoint[] Endpoints,
        IDictionary<string, string> Attributes
    ) : ITelemetryOption;
    private record TelemetryEndpoint(
        string Uri,
        Design.ORiN3.Provider.Core.V1.Telemetry.TelemetryTypeFlag TelemetryTypeFlag,
        Design.ORiN3.Provider.Core.V1.Telemetry.ProxySetting ProxySetting,
        string ProxyUri,
        Design.ORiN3.Provider.Core.V1.Telemetry.TelemetryProtocolType ProtocolType,
        byte[] Reserved
    ) : Design.ORiN3.Provider.Core.V1.Telemetry.ITelemetryEndpoint;
}
