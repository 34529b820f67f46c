/*
 * Defines the single string element of a proxy bypass entry, with SizeLimit.NoProxySize (2064) as
 * its attribute argument.
 */
using Galvolix.CommonUtilities.IO.Persistence;
using Design.ORiN3.Configurator.Model.Persistence.V1;

namespace Design.ORiN3.Configurator.Model.Persistence.App.AppOption
{
    public enum BypassElem
    {
        [DataAttribute.StringValue(SizeLimit.NoProxySize)]
        Address
    }
}
