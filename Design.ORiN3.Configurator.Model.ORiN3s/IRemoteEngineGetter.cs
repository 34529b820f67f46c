using Design.ORiN3.RemoteEngine.Internal.V1;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;

namespace Design.ORiN3.Configurator.Model.ORiN3s
{
    /// <summary>
    /// Connects to the remote engine that the open project names. The caller disposes the client it gets.
    /// </summary>
    public interface IRemoteEngineGetter
    {
        string Host { get; }

        int Port { get; }

        X509Certificate2? Certificate { get; }

        Task<IRemoteEngineInternal> GetAsync(CancellationToken cancellationToken = default);
    }
}
