/*
 * Defines the package source state: Name, with SizeLimit.PackageSourceNameSize (128) as its
 * argument, and three include flags.
 */
using Galvolix.CommonUtilities.IO.Persistence;
using Design.ORiN3.Configurator.Model.Persistence.V1;

namespace Design.ORiN3.Configurator.Model.Persistence.App.AppState
{
    public enum PackageSourceStateElem
    {
        [DataAttribute.StringValue(SizeLimit.PackageSourceNameSize)]
        Name,
        /// <summary>Alias of <see cref="Name"/>.</summary>
        [DataAttribute.StringValue(SizeLimit.PackageSourceNameSize)]
        PackageFeed = Name,

        /// <summary>
        /// PackageFeed above equals Name (0), so counting resumes here at 1. IncludeIncompatible is
        /// 2 and IncludeUninstalled is 3.
        /// </summary>
        [DataAttribute.BoolValue]
        IncludePrerelease,

        [DataAttribute.BoolValue]
        IncludeIncompatible,

        [DataAttribute.BoolValue]
        IncludeUninstalled,
    }
}
