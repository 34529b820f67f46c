/*
 * Reads from a NuGet package feed. It downloads one package version into a stream the caller
 * supplies, and lists metadata for one package id with prerelease and unlisted filters. It also
 * searches by query text restricted to target tags.
 */
using NuGet.Protocol.Core.Types;

namespace ORiN3.Configurator.Model.Packages {
    internal interface IPackageFeedAccessor {
        Task DownloadPackageAsync(
            string id,
            string version,
            Stream destination,
            CancellationToken cancellationToken);

        IAsyncEnumerable<IPackageSearchMetadata> GetPackageDetailAsync(
            string id,
            bool includePreRelease,
            bool includeUnlisted,
            CancellationToken cancellationToken);

        IAsyncEnumerable<IPackageSearchMetadata> SearchPackageAsync(
            string query,
            string[] targetTags,
            bool includePrerelease,
            CancellationToken cancellationToken);
    }
}
