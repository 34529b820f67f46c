/*
 * Collects the package source name and include-prerelease flag during deserialization. Conversion
 * is done by the ElemSetterBase helpers, and unknown elements go to the base.
 */
using Galvolix.CommonUtilities.IO.Persistence;
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Persistence.App.AppState.V1;

namespace ORiN3.Configurator.Model.Persistence.App.AppState.V1;

public class PackageSourceStateElemSetter : ElemSetterBase<PackageSourceStateElem>, IPackageSourceStateElemSetter
{
    /// <summary>
    /// Empty until set, so a missing name loads as an empty string rather than null.
    /// </summary>
    public string Name { get; private set; } = string.Empty;

    public bool IncludePrerelease { get; private set; }

    public override void Set(PackageSourceStateElem dataType, object value)
    {
        switch (dataType)
        {
            case PackageSourceStateElem.Name:
                {
                    Name = ToString(value, dataType);
                    break;
                }
            case PackageSourceStateElem.IncludePrerelease:
                {
                    IncludePrerelease = ToBool(value, dataType);
                    break;
                }
            default:
                {
                    base.Set(dataType, value);
                    break;
                }
        }
    }

    /// <summary>
    /// Resets to the same values the setter starts with, empty name and false, so an element that
    /// is defaulted looks the same as one that was never set.
    /// </summary>
    public override void SetDefault(PackageSourceStateElem dataType)
    {
        switch (dataType)
        {
            case PackageSourceStateElem.Name:
                {
                    Name = string.Empty;
                    break;
                }
            case PackageSourceStateElem.IncludePrerelease:
                {
                    IncludePrerelease = false;
                    break;
                }
            default:
                {
                    base.SetDefault(dataType);
                    break;
                }
        }
    }
}
