/*
 * Defines the dock control's four splitter distances as doubles, numbered 0 to 3. Undefined sits
 * at -1, outside that range, and carries IgnoredValue.
 */
using Galvolix.CommonUtilities.IO.Persistence;

namespace Design.ORiN3.Configurator.Model.Persistence.App.AppState
{
    public enum DockControlStateElem
    {
        /// <summary>
        /// No element: skipped when reading and writing.
        /// </summary>
        [DataAttribute.IgnoredValue]
        Undefined = -1,

        [DataAttribute.DoubleValue]
        BottomSplitterDistance,

        [DataAttribute.DoubleValue]
        TopSplitterDistance,

        [DataAttribute.DoubleValue]
        LeftSplitterDistance,

        [DataAttribute.DoubleValue]
        RightSplitterDistance
    }
}
