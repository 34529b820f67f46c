/*
 * Talks to one NuGet v3 feed through the NuGet client libraries. Init builds the repository from a
 * source and an optional token. Every other method uses that repository, so Init must run first.
 * Search, metadata lookup and download then share one logger and one cache context.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Galvolix.CommonUtilities.Packaging;
using NuGet.Common;
using NuGet.Configuration;
using NuGet.Protocol;
using NuGet.Protocol.Core.Types;

namespace ORiN3.Configurator.Model.Packages
{
    internal class PackageSourceConnector
    {
        [DisallowNull]
        private SourceRepository? _sourceRepository;

        private readonly ILogger _logger = NullLogger.Instance;

        private readonly SourceCacheContext _cacheContext = new SourceCacheContext();

        public PackageSourceConnector()
        {
        }

        /// <summary>
        /// A null or empty token leaves the source without credentials. Any other token is attached
        /// as a password-style credential.
        /// </summary>
        public void Init(string source, string? accessToken = default)
        {
            NuGet.Configuration.PackageSource packageSource = new(source);
            if (!string.IsNullOrEmpty(accessToken))
            {
                var credential = new PackageSourceCredential(string.Empty, "userName", accessToken, true, default);
                packageSource.Credentials = credential;
            }

            _sourceRepository = Repository.Factory.GetCoreV3(packageSource);
        }

        /// <summary>
        /// Pages through the search results 20 at a time until the feed returns an empty page,
        /// yielding lazily as the caller enumerates.
        /// </summary>
        public async IAsyncEnumerable<IPackageSearchMetadata> SearchPackageAsync(string query, string[] tags, bool includePrerelease, [EnumeratorCancellation] CancellationToken cancellationToken)
        {
            var searchResource = _sourceRepository!.GetResource<PackageSearchResource>();
            var filter = new SearchFilter(includePrerelease);

            int skip = 0;
            int take = 20;
            while (true)
            {
                var metadataList = await searchResource.SearchAsync(query, filter, skip, take, _logger, cancellationToken).ConfigureAwait(false);
                if (!metadataList.Any())
                {
                    yield break;
                }

                foreach (var metadata in metadataList)
                {
                    // Keeps a result only if its Tags string contains any given tag as a
                    // substring. For example, tag "abc" matches Tags "x abc y". An empty tags
                    // array yields nothing.
                    if (metadata.Tags != null && tags.Any(metadata.Tags.Contains))
                    {
                        yield return metadata;
                    }
                }

                // Advances the page window: skip runs 0, 20, 40 and so on.
                skip += take;
            }
        }

        public async Task<IPackageSearchMetadata?> GetPackageDetailAsync(NuGet.Packaging.Core.PackageIdentity identity, CancellationToken cancellationToken)
        {
            return await _sourceRepository!.GetResource<PackageMetadataResource>().GetMetadataAsync(identity, _cacheContext, _logger, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Only identity.Id is used; the version to copy comes from the separate version argument.
        /// </summary>
        public async Task DownloadPackage(NuGet.Packaging.Core.PackageIdentity identity, NuGet.Versioning.NuGetVersion version, Stream destination, CancellationToken cancellationToken)
        {
            await _sourceRepository!.GetResource<FindPackageByIdResource>().CopyNupkgToStreamAsync(identity.Id, version, destination, _cacheContext, _logger, cancellationToken).ConfigureAwait(false);
        }
    }
}
