using Galvolix.CommonUtilities.IO.Persistence;

namespace Design.ORiN3.Configurator.Model.Persistence.App.AppState
{
    public enum LogPanelStateElem
    {
        /// <summary>
        /// No element: skipped when reading and writing.
        /// </summary>
        [DataAttribute.IgnoredValue]
        Undefined = -1,

        /// <summary>
        /// Accepted range is 1 to 65535.
        /// </summary>
        [DataAttribute.Int32Value(1, ushort.MaxValue)]
        MaxCount
    }
}
