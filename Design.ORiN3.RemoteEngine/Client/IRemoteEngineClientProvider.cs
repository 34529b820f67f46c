using Design.ORiN3.RemoteEngine.Internal.V1;
using System;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;

namespace Design.ORiN3.RemoteEngine.Client
{
    /// <summary>
    /// Connects to the remote engine at an address. The caller disposes the client it gets.
    /// </summary>
    public interface IRemoteEngineClientProvider
    {
        Task<IRemoteEngineInternal> GetAsync(Uri address, CancellationToken token);

        /// <summary>
        /// The certificate, when given, is sent as the client certificate.
        /// </summary>
        Task<IRemoteEngineInternal> GetAsync(Uri address, X509Certificate2? certificate, CancellationToken token);
    }
}
