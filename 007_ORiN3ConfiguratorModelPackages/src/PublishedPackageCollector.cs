/*
 * Gathers the published packages from the currently selected feed into a shared collection in two
 * passes. First, each search query adds package summaries as keys with a null detail list. Then
 * every key is expanded in parallel into its version details, keeping only versions listed for the
 * package and, unless incompatible ones are requested, only those whose target frameworks suit an
 * installed runtime. Keys left with no details are removed. The whole run goes through the
 * invocation helper, and its two error callbacks send a timeout message and a failure message.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Galvolix.CommonUtilities.Packaging;
using CommunityToolkit.Mvvm.Messaging;
using Design.ORiN3.Configurator.Model.Packages;
using Design.ORiN3.Configurator.Model.Packages.Messages;
using NuGet.Protocol.Core.Types;

namespace ORiN3.Configurator.Model.Packages
{
    internal class PublishedPackageCollector : IPublishedPackageCollector
    {
        private IMessenger _messenger;
        private IInvocationHelper _invocationHelper;
        private IPublishedPackageCollection _publishedPackages;
        private IPackageSourceHandler _packageSourceHandler;
        private IPackageFeedAccessorFactory _packageFeedAccessorFactory;
        private IInstalledFrameworkVersionCollection _installedFrameworkVersions;
        private IFrameworkVersionCompatibilityChecker _frameworkVersionCompatibilityChecker;
        private IFrameworkVersionParser _frameworkVersionParser;

        public PublishedPackageCollector(IMessenger messenger, IInvocationHelper invocationHelper, IPublishedPackageCollection publishedPackages, IPackageSourceHandler packageSourceHandler, IPackageFeedAccessorFactory packageFeedAccessorFactory, IInstalledFrameworkVersionCollection installedFrameworkCollection, IFrameworkVersionCompatibilityChecker frameworkVersionCompatibilityChecker, IFrameworkVersionParser frameworkVersionParser)
        {
            _messenger = messenger;
            _invocationHelper = invocationHelper;
            _publishedPackages = publishedPackages;
            _packageSourceHandler = packageSourceHandler;
            _packageFeedAccessorFactory = packageFeedAccessorFactory;
            _installedFrameworkVersions = installedFrameworkCollection;
            _frameworkVersionCompatibilityChecker = frameworkVersionCompatibilityChecker;
            _frameworkVersionParser = frameworkVersionParser;
        }

        private static readonly string _defaultQueryFilter = "tags:\"ORiN3:FD9A4E36-A886-46F1-986C-64EFF92D16E8\"";

        /// <summary>
        /// Needs a selected CurrentSource. Without one, the body throws before any feed access. The
        /// stored access token is decrypted before the accessor is created.
        /// </summary>
        public async Task CollectAsync(bool includePrerelease, bool includeIncompatible, CancellationToken cancellationToken)
        {
            await _invocationHelper.InvokeAsync(async (token) =>
            {
                if (_packageSourceHandler.CurrentSource is null)
                {
                    throw new InvalidDataException("CurrentSource is null.");
                }

                var packageFeedAccessor = _packageFeedAccessorFactory.Create(_packageSourceHandler.CurrentSource.Source, _packageSourceHandler.Decrypt(_packageSourceHandler.CurrentSource.AccessToken));

                // Order matters: the detail pass walks the keys that the summary pass has just
                // added.
                await GetPackagesSummaryAsync(packageFeedAccessor, includePrerelease, token).ConfigureAwait(false);
                await GetPackagesDetailsAsync(packageFeedAccessor, includePrerelease, includeIncompatible, token).ConfigureAwait(false);

            }, null, (ex) =>
            {
                _messenger.Send<PublishedPackageCollectionTimeoutMessage>(new());
            }, (ex) =>
            {
                _messenger.Send<PublishedPackageCollectionFailedMessage>(new(ex));
            }, cancellationToken).ConfigureAwait(false);
        }

        private async Task GetPackagesSummaryAsync(IPackageFeedAccessor packageFeedAccessor, bool includePrerelease, CancellationToken cancellationToken)
        {
            // Falls back to the default tag query when the source has none. The text is split on
            // ';', empty pieces are dropped, and duplicates are removed ignoring case, so "a;A;;b"
            // gives the queries "a" and "b".
            var queries = (string.IsNullOrEmpty(_packageSourceHandler.CurrentSource?.SearchQueries) ? _defaultQueryFilter : _packageSourceHandler.CurrentSource.SearchQueries)
                .Split(';', StringSplitOptions.RemoveEmptyEntries).Distinct(StringComparer.InvariantCultureIgnoreCase);

            // CurrentSource was checked non-null by CollectAsync. An empty filter string gives an
            // empty array.
            var filters = _packageSourceHandler.CurrentSource?.SearchFilters.Split(';', StringSplitOptions.RemoveEmptyEntries) ?? Array.Empty<string>();
            foreach (var query in queries)
            {
                await foreach (var package in packageFeedAccessor.SearchPackageAsync(query, filters, includePrerelease, cancellationToken).ConfigureAwait(false))
                {
                    // A null value marks a summary whose details have not been fetched yet. TryAdd
                    // keeps the first entry when the key is already present.
                    _publishedPackages.TryAdd(package, null);
                }
            }
        }

        /// <summary>
        /// Failures for individual packages are collected instead of stopping the loop. All of them
        /// are rethrown together once every package has been tried.
        /// </summary>
        private async Task GetPackagesDetailsAsync(IPackageFeedAccessor packageFeedAccessor, bool includePrerelease, bool includeIncompatible, CancellationToken cancellationToken)
        {
            var exceptions = new ConcurrentQueue<Exception>();

            await Parallel.ForEachAsync(_publishedPackages.Keys, cancellationToken, async (package, token) =>
            {
                try
                {
                    await GetPackageDetailsAsync(packageFeedAccessor, package, includePrerelease, includeIncompatible, false, token).ConfigureAwait(false);
                }
                catch (Exception ex)
                {
                    exceptions.Enqueue(ex);
                }
            }).ConfigureAwait(false);

            if (!exceptions.IsEmpty)
            {
                throw new AggregateException(exceptions);
            }
        }

        /// <summary>
        /// Called with includeUnlisted false from the parallel pass. It does nothing for a package
        /// whose details are already stored.
        /// </summary>
        private async Task GetPackageDetailsAsync(
            IPackageFeedAccessor packageFeedAccessor, IPackageSearchMetadata package, bool includePreRelease, bool includeIncompatible, bool includeUnlisted, CancellationToken cancellationToken)
        {
            if (_publishedPackages[package] is not null)
            {
                return;
            }

            var versions = (await package.GetVersionsAsync().ConfigureAwait(false)).Select(it => it.Version).ToArray();
            var details = new List<IPackageSearchMetadata>();
            await foreach (var detail in packageFeedAccessor.GetPackageDetailAsync(package.Identity.Id, includePreRelease, includeUnlisted, cancellationToken).ConfigureAwait(false))
            {
                // Drops details whose version is not among the versions that the summary reports.
                if (versions.Contains(detail.Identity.Version))
                {
                    if (includeIncompatible || IsRuntimeCompatible(detail))
                    {
                        details.Add(detail);
                    }
                }
            }

            // A package with no remaining version is dropped from the collection, so only packages
            // with usable details stay.
            if (details.Count > 0)
            {
                _publishedPackages[package] = details;
            }
            else
            {
                _publishedPackages.Remove(package);
            }
        }

        /// <summary>
        /// Target frameworks that do not parse to a .NET version are ignored. If none parse, or
        /// there are no dependency sets, the package counts as compatible. Otherwise the checker
        /// decides against the installed framework versions.
        /// </summary>
        private bool IsRuntimeCompatible(IPackageSearchMetadata packageDetail)
        {
            var versions = packageDetail.DependencySets.Select(static it => it.TargetFramework.ToString()).Select(ConvertToDotNetVersion).OfType<Version>().ToArray();
            return versions.Length == 0 || _frameworkVersionCompatibilityChecker.HasCompatibleVersions(versions, _installedFrameworkVersions);
        }

        private Version? ConvertToDotNetVersion(string targetFramework)
        {
            return _frameworkVersionParser.TryParseDotNetVersion(targetFramework, out var version) ? version : null;
        }
    }
}
