using Galvolix.CommonUtilities.IO.Persistence;

namespace Design.ORiN3.Configurator.Model.Persistence.App.AppState
{
    /// <summary>
    /// Both limits must lie from 1 to 65535.
    /// </summary>
    public enum UndoBufferStateElem
    {
        [DataAttribute.Int32Value(1, ushort.MaxValue)]
        GlobalMaximumBufferSize,

        [DataAttribute.Int32Value(1, ushort.MaxValue)]
        MaximumBufferSizePerKey
    }
}
