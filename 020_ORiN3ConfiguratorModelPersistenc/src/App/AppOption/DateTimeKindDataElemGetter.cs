/*
 * Gives the serializer the stored date-time kind setting, returned unconverted. DateTimeKind is
 * the only element handled, so any other element throws DataSerializationException.
 */
using Galvolix.CommonUtilities.IO.Persistence;
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Data.App.AppOption;
using Design.ORiN3.Configurator.Model.Persistence.App.AppOption;

namespace ORiN3.Configurator.Model.Persistence.App.AppOption;

internal class DateTimeKindDataElemGetter : IDataGetter<DateTimeKindElem>
{
    private readonly IDateTimeKindData _dateTimeKindData;

    public DateTimeKindDataElemGetter(IDateTimeKindData dateTimeKindData)
    {
        _dateTimeKindData = dateTimeKindData;
    }

    public object Get(DateTimeKindElem dataType) => dataType switch
    {
        DateTimeKindElem.DateTimeKind => _dateTimeKindData.DateTimeKind,
        _ => throw new DataSerializationException($"{nameof(DateTimeKindDataElemGetter)} does not support {dataType}."),
    };
}
