/*
 * Defines the two undo buffer sizes, each an Int32 attributed with 1 and ushort.MaxValue (65535).
 */
using Galvolix.CommonUtilities.IO.Persistence;

namespace Design.ORiN3.Configurator.Model.Persistence.App.AppState
{
    public enum UndoBufferStateElem
    {
        [DataAttribute.Int32Value(1, ushort.MaxValue)]
        GlobalMaximumBufferSize,
        /// <summary>Alias of <see cref="GlobalMaximumBufferSize"/>.</summary>
        [DataAttribute.Int32Value(1, ushort.MaxValue)]
        MaximumUndoBufferSize = GlobalMaximumBufferSize,
        /// <summary>Alias of <see cref="GlobalMaximumBufferSize"/>.</summary>
        [DataAttribute.Int32Value(1, ushort.MaxValue)]
        GlobalMaximumUndoBufferSize = GlobalMaximumBufferSize,

        /// <summary>
        /// MaximumBufferSizePerKey gets 1 because all aliases above equal GlobalMaximumBufferSize
        /// (0). MaximumUndoBufferSizePerKey is another name for this value.
        /// </summary>
        [DataAttribute.Int32Value(1, ushort.MaxValue)]
        MaximumBufferSizePerKey
        // Alias of MaximumBufferSizePerKey.
        , [DataAttribute.Int32Value(1, ushort.MaxValue)] MaximumUndoBufferSizePerKey = MaximumBufferSizePerKey
    }
}
