/*
 * Exposes the AppDateTimeKind read for the DateTimeKindElem element, whichever of its alias names
 * was used.
 */
using Galvolix.CommonUtilities.IO.Persistence;
using Design.ORiN3.Configurator.Model.Data.App.AppOption;

namespace Design.ORiN3.Configurator.Model.Persistence.App.AppOption
{
    public interface IDateTimeKindElemSetter : IDataSetter<DateTimeKindElem>
    {
        AppDateTimeKind DateTimeKind { get; }
    }
}
