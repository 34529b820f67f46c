using NuGet.Protocol.Core.Types;

namespace ORiN3.Configurator.Model.Packages {
    /// <summary>
    /// The packages found on the feed, each with its compatible versions; null until the versions are fetched.
    /// </summary>
    internal interface IPublishedPackageCollection : IDictionary<IPackageSearchMetadata, List<IPackageSearchMetadata>> {
    }
}
