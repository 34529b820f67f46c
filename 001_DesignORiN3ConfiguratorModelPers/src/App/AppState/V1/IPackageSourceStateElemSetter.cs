/*
 * Exposes the two V1 package source values, Name and IncludePrerelease, over the V1
 * PackageSourceStateElem.
 */
using Galvolix.CommonUtilities.IO.Persistence;

namespace Design.ORiN3.Configurator.Model.Persistence.App.AppState.V1
{
    public interface IPackageSourceStateElemSetter : IDataSetter<PackageSourceStateElem>
    {
        string Name { get; }
        bool IncludePrerelease { get; }
    }
}
