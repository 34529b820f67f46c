/*
 * Reads the package source name and the include-prerelease flag from an IPackageSourceState for
 * serialization. These are the only two elements handled; any other throws
 * DataSerializationException.
 */
using Galvolix.CommonUtilities.IO.Persistence;
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Data.App.AppState;
using Design.ORiN3.Configurator.Model.Persistence.App.AppState.V1;

namespace ORiN3.Configurator.Model.Persistence.App.AppState.V1;

public class PackageSourceStateElemGetter : IDataGetter<PackageSourceStateElem>
{
    private readonly IPackageSourceState _packageSourceState;

    public PackageSourceStateElemGetter(IPackageSourceState packageSourceState)
    {
        _packageSourceState = packageSourceState;
    }

    public object Get(PackageSourceStateElem dataType) => dataType switch
    {
        PackageSourceStateElem.Name => _packageSourceState.Name,
        PackageSourceStateElem.IncludePrerelease => _packageSourceState.IncludePrerelease,
        _ => throw new DataSerializationException($"{nameof(PackageSourceStateElemGetter)} does not support {dataType}."),
    };
}
