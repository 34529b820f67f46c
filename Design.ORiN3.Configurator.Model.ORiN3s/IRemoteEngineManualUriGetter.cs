using System.Threading;
using System.Threading.Tasks;

namespace Design.ORiN3.Configurator.Model.ORiN3s
{
    /// <summary>
    /// Finds the addresses of the manual and licence pages that the remote engine serves. Each returns an
    /// empty string when no manual server answers.
    /// </summary>
    public interface IRemoteEngineManualUriGetter
    {
        Task<string> GetManualUriAsync(CancellationToken cancellationToken);

        Task<string> GetRemoteEngineManualUriAsync(CancellationToken cancellationToken);

        Task<string> GetProviderManualIndexUriAsync(CancellationToken cancellationToken);

        Task<string> GetProviderManualUriAsync(string providerId, string version, CancellationToken cancellationToken);

        Task<string> GetProviderLicenseUriAsync(string providerId, string version, CancellationToken cancellationToken);
    }
}
