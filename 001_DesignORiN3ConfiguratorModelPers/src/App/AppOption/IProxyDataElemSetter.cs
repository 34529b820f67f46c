/*
 * Exposes the proxy settings as read, with one nested setter per bypass entry in
 * BypassDataElemSetters, matching ProxyElem's Bypass array.
 */
using System.Collections.Generic;
using Galvolix.CommonUtilities.IO.Persistence;

namespace Design.ORiN3.Configurator.Model.Persistence.App.AppOption
{
    public interface IProxyDataElemSetter : IDataSetter<ProxyElem>
    {
        bool IsEnabled { get; }
        string Address { get; }
        bool IsEnabledBypassOnLocal { get; }
        IList<IBypassDataElemSetter> BypassDataElemSetters { get; }
    }
}
