/*
 * Gives the serializer the address of one proxy bypass entry. Address is the only element
 * supported; any other element raises DataSerializationException.
 */
using Galvolix.CommonUtilities.IO.Persistence;
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Data.App.AppOption;
using Design.ORiN3.Configurator.Model.Persistence.App.AppOption;

namespace ORiN3.Configurator.Model.Persistence.App.AppOption;

internal class BypassDataElemGetter : IDataGetter<BypassElem>
{
    private readonly IBypassData _bypassData;

    public BypassDataElemGetter(IBypassData bypassData)
    {
        _bypassData = bypassData;
    }

    public object Get(BypassElem dataType) => dataType switch
    {
        BypassElem.Address => _bypassData.Address,
        _ => throw new DataSerializationException($"{nameof(BypassDataElemGetter)} does not support {dataType}."),
    };
}
