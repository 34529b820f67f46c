/*
 * Rebuilds the proxy settings while a stored file is read. Scalar elements arrive through Set;
 * each bypass entry instead asks GetChildDataSetter for a child setter, which is created, kept in
 * BypassDataElemSetters and returned to be filled. The list therefore holds one setter per entry
 * in the order read.
 */
using Galvolix.CommonUtilities.IO.Persistence;
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Persistence.App.AppOption;
using System.Collections.Generic;

namespace ORiN3.Configurator.Model.Persistence.App.AppOption
{
    internal class ProxyDataElemSetter : ElemSetterBase<ProxyElem>, IProxyDataElemSetter
    {
        public bool IsEnabled { get; private set; }

        public string Address { get; private set; }

        public bool IsEnabledBypassOnLocal { get; private set; }

        public IList<IBypassDataElemSetter> BypassDataElemSetters { get; }

        public ProxyDataElemSetter() : base()
        {
            // Address starts empty and the bypass list starts with no entries, so a file lacking
            // these elements still leaves non-null values.
            Address = string.Empty;
            BypassDataElemSetters = new List<IBypassDataElemSetter>();
        }

        public override IDataSetter<T> GetChildDataSetter<T>(ProxyElem parentEnumElement)
        {
            // Every BypassList request adds a fresh setter, so three bypass entries in the file
            // give three setters. The cast requires the caller to ask for the bypass element type.
            if (parentEnumElement == ProxyElem.BypassList)
            {
                var bypass = new BypassDataElemSetter();
                BypassDataElemSetters.Add(bypass);
                return (IDataSetter<T>)bypass;
            }

            return base.GetChildDataSetter<T>(parentEnumElement);
        }

        public override void Set(ProxyElem dataType, object value)
        {
            switch (dataType)
            {
                case ProxyElem.IsEnabled:
                    IsEnabled = ToBool(value, dataType);
                    break;
                case ProxyElem.Address:
                    Address = ToString(value, dataType);
                    break;
                case ProxyElem.IsEnabledBypassOnLocal:
                    IsEnabledBypassOnLocal = ToBool(value, dataType);
                    break;

                default:
                    base.Set(dataType, value);
                    break;
            }
        }
    }
}
