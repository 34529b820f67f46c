using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using NuGet.Common;
using NuGet.Configuration;
using NuGet.Protocol;
using NuGet.Protocol.Core.Types;
using NuGet.Versioning;
#nullable enable
namespace ORiN3.Configurator.Model.Packages;

#if !ANKLET
internal
#else
public
#endif
class NuGetFeedAccessor : IPackageFeedAccessor
{
    private readonly ILogger _logger = NullLogger.Instance;
    private readonly SourceCacheContext _cacheContext = new();
    private readonly SourceRepository _sourceRepository;

    public NuGetFeedAccessor(string source, string? accessToken = null)
    {
        var pkgsrc = new NuGet.Configuration.PackageSource(source);
        if (string.IsNullOrEmpty(accessToken) == false)
        {
            pkgsrc.Credentials = new PackageSourceCredential(string.Empty, "userName", accessToken, true, null);
        }
        _sourceRepository = Repository.Factory.GetCoreV3(pkgsrc);
    }

    public async IAsyncEnumerable<IPackageSearchMetadata> SearchPackageAsync(
        string query,
        string[] targetTags,
        bool includePrerelease,
        [EnumeratorCancellation] CancellationToken cancellationToken)
    {
        var searchResource = await _sourceRepository.GetResourceAsync<PackageSearchResource>(cancellationToken).ConfigureAwait(false);
        var searchFilter = new SearchFilter(includePrerelease);
        const int c_packagesByQuery = 20;
        for (var skip = 0; ; skip += c_packagesByQuery)
        {
            var searchResult = await searchResource.SearchAsync(
                query,
                searchFilter,
                skip,
                c_packagesByQuery,
                _logger,
                cancellationToken).ConfigureAwait(false);
            if (searchResult.Any() == false)
            {
                yield break;
            }
            foreach (var package in searchResult)
            {
                var tags = (package.Tags ?? string.Empty).Split(',', StringSplitOptions.TrimEntries);
                if (targetTags.Length != 0 && tags.Intersect(targetTags).Any() == false)
                {
                    continue;
                }
                yield return package;
            }
        }
    }

    public async IAsyncEnumerable<IPackageSearchMetadata> GetPackageDetailAsync(
        string id,
        bool includePreRelease,
        bool includeUnlisted,
        [EnumeratorCancellation] CancellationToken cancellationToken)
    {
        var metadataResource = await _sourceRepository.GetResourceAsync<PackageMetadataResource>(cancellationToken).ConfigureAwait(false);
        var metadataResult = await metadataResource.GetMetadataAsync(id, includePreRelease, includeUnlisted, _cacheContext, _logger, cancellationToken).ConfigureAwait(false);
        foreach (var package in metadataResult)
        {
            yield return package;
        }
    }

    public async Task DownloadPackageAsync(string id, string version, Stream destination, CancellationToken cancellationToken)
    {
        var findPackageResource = await _sourceRepository.GetResourceAsync<FindPackageByIdResource>(cancellationToken).ConfigureAwait(false);
        await findPackageResource.CopyNupkgToStreamAsync(id, new NuGetVersion(version), destination, _cacheContext, _logger, cancellationToken).ConfigureAwait(false);
    }
}
