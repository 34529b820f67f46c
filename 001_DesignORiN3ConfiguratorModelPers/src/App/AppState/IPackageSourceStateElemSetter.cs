/*
 * Exposes the package source name and its three include flags, one per PackageSourceStateElem
 * member apart from the PackageFeed alias.
 */
using Galvolix.CommonUtilities.IO.Persistence;

namespace Design.ORiN3.Configurator.Model.Persistence.App.AppState
{
    public interface IPackageSourceStateElemSetter : IDataSetter<PackageSourceStateElem>
    {
        string Name { get; }
        bool IncludePrerelease { get; }
        bool IncludeIncompatible { get; }
        bool IncludeUninstalled { get; }
    }
}
