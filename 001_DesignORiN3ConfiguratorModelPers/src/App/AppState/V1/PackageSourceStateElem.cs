/*
 * Defines the V1 package source state: Name (0), with SizeLimit.PackageSourceNameSize (128), and
 * the IncludePrerelease flag (1).
 */
using Galvolix.CommonUtilities.IO.Persistence;
using Design.ORiN3.Configurator.Model.Persistence.V1;

namespace Design.ORiN3.Configurator.Model.Persistence.App.AppState.V1
{
    public enum PackageSourceStateElem
    {
        [DataAttribute.StringValue(SizeLimit.PackageSourceNameSize)]
        Name,

        [DataAttribute.BoolValue]
        IncludePrerelease,
    }
}
