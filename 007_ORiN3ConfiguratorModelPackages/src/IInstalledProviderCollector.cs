/*
 * Gathers installed providers asynchronously; the caller may cancel the work through the token.
 */
namespace ORiN3.Configurator.Model.Packages {
    internal interface IInstalledProviderCollector {
        Task CollectAsync(CancellationToken cancellationToken);
    }
}
