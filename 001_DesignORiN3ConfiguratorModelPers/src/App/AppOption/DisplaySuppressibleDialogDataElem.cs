/*
 * Defines one entry of the suppressible dialog list: a DisplaySuppressibleDialogType value (0) and
 * a boolean DoNotShow flag (1).
 */
using Design.ORiN3.Configurator.Model.Data.App.AppOption;
using Galvolix.CommonUtilities.IO.Persistence;

namespace Design.ORiN3.Configurator.Model.Persistence.App.AppOption
{
    public enum DisplaySuppressibleDialogDataElem
    {
        [DataAttribute.EnumValue(typeof(DisplaySuppressibleDialogType))]
        DialogType,

        [DataAttribute.BoolValue]
        DoNotShow
    }
}
