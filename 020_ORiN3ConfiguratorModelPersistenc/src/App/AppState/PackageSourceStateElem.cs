/*
 * Persists the package source filter. PackageSourceStateElemGetter reads the feed name and three
 * flags from an IPackageSourceState, and PackageSourceStateElemSetter holds the values read back.
 * SetDefault gives each element its fallback value.
 */
using Galvolix.CommonUtilities.IO.Persistence;
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Data.App.AppState;
using Design.ORiN3.Configurator.Model.Persistence.App.AppState;

namespace ORiN3.Configurator.Model.Persistence.App.AppState;

public class PackageSourceStateElemGetter : IDataGetter<PackageSourceStateElem>
{
    private readonly IPackageSourceState _packageSourceState;

    public PackageSourceStateElemGetter(IPackageSourceState packageSourceState)
    {
        _packageSourceState = packageSourceState;
    }

    public object Get(PackageSourceStateElem dataType) =>
        dataType switch
        {
            PackageSourceStateElem.PackageFeed => _packageSourceState.Name,
            PackageSourceStateElem.IncludePrerelease => _packageSourceState.IncludePrerelease,
            PackageSourceStateElem.IncludeIncompatible => _packageSourceState.IncludeIncompatible,
            PackageSourceStateElem.IncludeUninstalled => !_packageSourceState.ShowInstalledOnly,
            _ => throw new DataSerializationException($"{nameof(TreeItemStateElemGetter)} does not support {dataType}.")
        };
}

public class PackageSourceStateElemSetter : ElemSetterBase<PackageSourceStateElem>, IPackageSourceStateElemSetter
{
    /// <summary>
    /// Starts empty and is filled from the PackageFeed element, matching the getter, which writes
    /// Name under that same key.
    /// </summary>
    public string Name { get; private set; } = string.Empty;

    public bool IncludePrerelease { get; private set; }

    public bool IncludeIncompatible { get; private set; }

    public bool IncludeUninstalled { get; private set; }

    public override void Set(PackageSourceStateElem dataType, object value)
    {
        switch (dataType)
        {
            case PackageSourceStateElem.PackageFeed: Name = ToString(value, dataType); break;
            case PackageSourceStateElem.IncludePrerelease: IncludePrerelease = ToBool(value, dataType); break;
            case PackageSourceStateElem.IncludeIncompatible: IncludeIncompatible = ToBool(value, dataType); break;
            case PackageSourceStateElem.IncludeUninstalled: IncludeUninstalled = ToBool(value, dataType); break;
            default: base.Set(dataType, value); break;
        }
    }

    public override void SetDefault(PackageSourceStateElem dataType)
    {
        switch (dataType)
        {
            case PackageSourceStateElem.PackageFeed: Name = string.Empty; break;
            case PackageSourceStateElem.IncludePrerelease: IncludePrerelease = false; break;
            case PackageSourceStateElem.IncludeIncompatible: IncludeIncompatible = false; break;
            // Unlike the other flags this defaults to true, because it stands for
            // ShowInstalledOnly being false. A defaulted value therefore matches a state with
            // ShowInstalledOnly false.
            case PackageSourceStateElem.IncludeUninstalled: IncludeUninstalled = true; break;
            default: base.SetDefault(dataType); break;
        }
    }
}
