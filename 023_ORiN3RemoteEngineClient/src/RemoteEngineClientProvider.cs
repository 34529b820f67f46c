/*
 * Turns an address and an optional client certificate into an attached remote engine client. It
 * takes a shared channel from the pool and passes it to RemoteEngineInternal.AttachAsync. The
 * overload without a certificate passes null.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;
using Design.ORiN3.GrpcChannelUtilities;
using Design.ORiN3.RemoteEngine.Client;
using Design.ORiN3.RemoteEngine.Internal.V1;
using Message.Client.ORiN3.RemoteEngine.Internal.V1;

namespace ORiN3.RemoteEngine.Client;

/// <inheritdoc cref="IRemoteEngineClientProvider"/>
internal class RemoteEngineClientProvider : IRemoteEngineClientProvider
{
    /// <summary>
    /// Calls with the same scheme, host, port and certificate get one pooled channel, so clients
    /// from repeated GetAsync calls share it.
    /// </summary>
    private readonly IGrpcChannelPool _grpcChannelPool;

    public RemoteEngineClientProvider(IGrpcChannelPool grpcChannelPool)
    {
        _grpcChannelPool = grpcChannelPool;
    }

    /// <inheritdoc/>
    public Task<IRemoteEngineInternal> GetAsync(Uri address, CancellationToken token)
        => GetAsync(address, certificate: null, token);

    /// <inheritdoc/>
    public async Task<IRemoteEngineInternal> GetAsync(Uri address, X509Certificate2? certificate, CancellationToken token)
        => await RemoteEngineInternal.AttachAsync(_grpcChannelPool.Get(address, certificate), uint.MaxValue, token).ConfigureAwait(false);
}
