/*
 * Collects the date-time kind option during deserialization. The value starts as Local and goes
 * back to Local through SetDefault, so a missing entry loads as Local.
 */
using Galvolix.CommonUtilities.IO.Persistence;
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Data.App.AppOption;
using Design.ORiN3.Configurator.Model.Persistence.App.AppOption;

namespace ORiN3.Configurator.Model.Persistence.App.AppOption;

internal class DateTimeKindDataElemSetter : ElemSetterBase<DateTimeKindElem>, IDateTimeKindElemSetter
{
    public AppDateTimeKind DateTimeKind { get; private set; }

    public DateTimeKindDataElemSetter()
    {
        DateTimeKind = AppDateTimeKind.Local;
    }

    public override IDataSetter<T> GetChildDataSetter<T>(DateTimeKindElem parentEnumElement)
    {
        if (parentEnumElement == DateTimeKindElem.DateTimeKind)
        {
            // For the DateTimeKind element this setter returns itself, so nested values come back
            // into its own Set. If T does not match, the cast throws InvalidCastException.
            return (IDataSetter<T>)this;
        }
        return base.GetChildDataSetter<T>(parentEnumElement);
    }

    public override void Set(DateTimeKindElem dataType, object value)
    {
        if (dataType == DateTimeKindElem.DateTimeKind)
        {
            // A null value throws here before parsing.
            var str = value.ToString()!;
            // The name is parsed case-insensitively, so "local" gives AppDateTimeKind.Local; an
            // unknown name throws ArgumentException.
            DateTimeKind = Enum.Parse<AppDateTimeKind>(str, true);
            return;
        }

        base.Set(dataType, value);
    }

    public override void SetDefault(DateTimeKindElem dataType)
    {
        if (dataType == DateTimeKindElem.DateTimeKind)
        {
            DateTimeKind = AppDateTimeKind.Local;
            return;
        }

        base.SetDefault(dataType);
    }
}
