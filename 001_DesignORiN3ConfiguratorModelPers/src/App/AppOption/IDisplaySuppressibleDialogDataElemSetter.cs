/*
 * Exposes one suppressible dialog entry as read: the dialog type it names and whether its
 * DoNotShow flag is set.
 */
using Design.ORiN3.Configurator.Model.Data.App.AppOption;
using Galvolix.CommonUtilities.IO.Persistence;

namespace Design.ORiN3.Configurator.Model.Persistence.App.AppOption
{
    public interface IDisplaySuppressibleDialogDataElemSetter : IDataSetter<DisplaySuppressibleDialogDataElem>
    {
        DisplaySuppressibleDialogType DialogType { get; }
        bool DoNotShow { get; }
    }
}
