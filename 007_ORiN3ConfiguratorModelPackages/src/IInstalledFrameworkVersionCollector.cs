/*
 * Gathers installed framework versions asynchronously and can be cancelled through the token.
 */
namespace ORiN3.Configurator.Model.Packages {
    internal interface IInstalledFrameworkVersionCollector {
        Task CollectAsync(CancellationToken cancellationToken);
    }
}
