/*
 * Reads one suppressible-dialog entry out for serialization: the element asked for picks a
 * property of the wrapped dialog data, which is returned as a plain value. The dialog type goes
 * out as its enum name text, which the matching setter parses back ignoring case.
 */
using Galvolix.CommonUtilities.IO.Persistence;
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Data.App.AppOption;
using Design.ORiN3.Configurator.Model.Persistence.App.AppOption;
namespace ORiN3.Configurator.Model.Persistence.App.AppOption
{
    internal class DisplaySuppressibleDialogDataElemGetter : IDataGetter<DisplaySuppressibleDialogDataElem>
    {
        private readonly IDisplaySuppressibleDialogData _displaySuppressibleDialogData;
        public DisplaySuppressibleDialogDataElemGetter(IDisplaySuppressibleDialogData displaySuppressibleDialogData) { _displaySuppressibleDialogData = displaySuppressibleDialogData; }

        public object Get(DisplaySuppressibleDialogDataElem dataType)
        {
            // Any element other than these two raises a serialization error naming this getter and
            // the element.
            return dataType switch
            {
                DisplaySuppressibleDialogDataElem.DialogType => _displaySuppressibleDialogData.DialogType.ToString(),
                DisplaySuppressibleDialogDataElem.DoNotShow => _displaySuppressibleDialogData.DoNotShow,
                _ => throw new DataSerializationException($"{nameof(DisplaySuppressibleDialogDataElemGetter)} does not support {dataType}.")
            };
        }
    }
}
