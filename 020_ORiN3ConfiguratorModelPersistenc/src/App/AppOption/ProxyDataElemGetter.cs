/*
 * Supplies the proxy settings for serialization: the flags and address go out as plain values,
 * while the bypass list becomes an array of child getters, one per entry, so each entry is written
 * as its own nested element. Any other element raises a serialization error.
 */
using Galvolix.CommonUtilities.IO.Persistence;
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Data.App.AppOption;
using Design.ORiN3.Configurator.Model.Persistence.App.AppOption;
using System;
using System.Linq;

namespace ORiN3.Configurator.Model.Persistence.App.AppOption
{
    internal class ProxyDataElemGetter : IDataGetter<ProxyElem>
    {
        private readonly IProxyData _proxyData;

        public ProxyDataElemGetter(IProxyData proxyData)
        {
            _proxyData = proxyData ?? throw new ArgumentNullException(nameof(proxyData));
        }

        public object Get(ProxyElem dataType)
        {
            return dataType switch
            {
                ProxyElem.IsEnabled => _proxyData.IsEnabled,
                ProxyElem.Address => _proxyData.Address,
                ProxyElem.IsEnabledBypassOnLocal => _proxyData.IsEnabledBypassOnLocal,
                ProxyElem.BypassList => _proxyData.BypassList.Select(x => new BypassDataElemGetter(x)).ToArray(),
                _ => throw new DataSerializationException($"{nameof(ProxyDataElemGetter)} does not support {dataType}.")
            };
        }
    }
}
