using System.Threading;
using System.Threading.Tasks;

namespace Design.ORiN3.Configurator.Model.ORiN3s
{
    /// <summary>
    /// Keeps the list of providers the remote engine offers.
    /// </summary>
    public interface IAvailableProvidersStore
    {
        /// <summary>
        /// Reloads the list from the engine and returns it.
        /// </summary>
        Task<IAvailableProviderData[]> GetAsync(CancellationToken cancellationToken);

        /// <summary>
        /// Returns the kept list, reloading it only when it is stale.
        /// </summary>
        Task<IAvailableProviderData[]> GetCacheAsync(CancellationToken cancellationToken);
    }
}
