/*
 * Collects one proxy bypass address during deserialization. Address starts empty, so an entry
 * without an address yields an empty string. Any element other than Address, and every child
 * setter request, goes to ElemSetterBase.
 */
using Galvolix.CommonUtilities.IO.Persistence;
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Persistence.App.AppOption;

namespace ORiN3.Configurator.Model.Persistence.App.AppOption;

internal class BypassDataElemSetter : ElemSetterBase<BypassElem>, IBypassDataElemSetter
{
    public string Address { get; private set; }

    public BypassDataElemSetter()
    {
        Address = string.Empty;
    }

    public override IDataSetter<T> GetChildDataSetter<T>(BypassElem parentEnumElement) => base.GetChildDataSetter<T>(parentEnumElement);

    public override void Set(BypassElem dataType, object value)
    {
        if (dataType == BypassElem.Address)
        {
            Address = ToString(value, dataType);
            return;
        }

        base.Set(dataType, value);
    }
}
