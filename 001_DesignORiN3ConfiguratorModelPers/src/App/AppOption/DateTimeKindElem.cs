/*
 * Defines the element that stores an AppDateTimeKind value. DateTimeKindType, DateTimeKind and
 * LocalTime are three names for the same value 0, so any of them maps to one element.
 */
using Design.ORiN3.Configurator.Model.Data.App.AppOption;
using Galvolix.CommonUtilities.IO.Persistence;

namespace Design.ORiN3.Configurator.Model.Persistence.App.AppOption
{
    public enum DateTimeKindElem
    {
        [DataAttribute.EnumValue(typeof(AppDateTimeKind))]
        DateTimeKindType
        // Alias of DateTimeKindType.
        , [DataAttribute.EnumValue(typeof(AppDateTimeKind))] DateTimeKind = DateTimeKindType
        // Alias of DateTimeKindType.
        , [DataAttribute.EnumValue(typeof(AppDateTimeKind))] LocalTime = DateTimeKindType
    }
}
