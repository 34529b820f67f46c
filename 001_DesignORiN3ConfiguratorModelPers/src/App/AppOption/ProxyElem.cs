/*
 * Defines the proxy element's members: IsEnabled 0, Address 1 with SizeLimit.ProxySize (1000),
 * IsEnabledBypassOnLocal 2, and Bypass 3. Bypass is an array of BypassElem entries that BypassList
 * also names.
 */
using Galvolix.CommonUtilities.IO.Persistence;
using Design.ORiN3.Configurator.Model.Persistence.V1;

namespace Design.ORiN3.Configurator.Model.Persistence.App.AppOption
{
    public enum ProxyElem
    {
        [DataAttribute.BoolValue]
        IsEnabled,

        [DataAttribute.StringValue(SizeLimit.ProxySize)]
        Address,

        [DataAttribute.BoolValue]
        IsEnabledBypassOnLocal,

        [DataAttribute.ArrayChildren(typeof(BypassElem))]
        Bypass
        // Alias of Bypass.
        , [DataAttribute.ArrayChildren(typeof(BypassElem))] BypassList = Bypass
    }
}
