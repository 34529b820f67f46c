using ORiN3.Provider.Config;
using System.Threading;
using System.Threading.Tasks;

namespace Design.ORiN3.Configurator.Model.ORiN3s
{
    /// <summary>
    /// Picks a provider by its unique id and a version or version range ("1.0.0", "[1.0.0, 2.0.0)").
    /// </summary>
    public interface IProviderDataSelector
    {
        Task<ORiN3ProviderConfig?> SingleOrDefaultAsync(string specifiedProviderUniqueId, string specifiedProviderVersionString, CancellationToken cancellationToken);

        bool IsMatch(ORiN3ProviderConfig providerConfig, string specifiedProviderUniqueId, string specifiedProviderVersionString);
    }
}
