/*
 * A thread-safe map from each found package summary to its list of per-version details, filled
 * concurrently by the collector.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using NuGet.Protocol.Core.Types;

namespace ORiN3.Configurator.Model.Packages
{
    internal class PublishedPackageCollection : ConcurrentDictionary<IPackageSearchMetadata, List<IPackageSearchMetadata>>, IPublishedPackageCollection
    {
        public PublishedPackageCollection() : base()
        {
        }
    }
}
