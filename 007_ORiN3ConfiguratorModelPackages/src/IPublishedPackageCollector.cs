/*
 * Gathers published packages, optionally including prerelease and incompatible ones, and can be
 * cancelled.
 */
namespace ORiN3.Configurator.Model.Packages {
    internal interface IPublishedPackageCollector {
        Task CollectAsync(bool includePrerelease, bool includeIncompatible, CancellationToken cancellationToken);
    }
}
