/*
 * Exposes both undo buffer sizes; the property names match alias members of UndoBufferStateElem.
 */
using Galvolix.CommonUtilities.IO.Persistence;

namespace Design.ORiN3.Configurator.Model.Persistence.App.AppState
{
    public interface IUndoBufferStateElemSetter : IDataSetter<UndoBufferStateElem>
    {
        int GlobalMaximumUndoBufferSize { get; }
        int MaximumUndoBufferSizePerKey { get; }
    }
}
