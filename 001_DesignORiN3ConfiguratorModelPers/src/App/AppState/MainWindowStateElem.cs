/*
 * Defines the main window's stored state: the Maximized flag (0), the Top, Left, Height and Width
 * doubles (1 to 4), and a DockControlStateElem child (5).
 */
using Galvolix.CommonUtilities.IO.Persistence;

namespace Design.ORiN3.Configurator.Model.Persistence.App.AppState
{
    public enum MainWindowStateElem
    {
        [DataAttribute.BoolValue]
        Maximized,

        [DataAttribute.DoubleValue]
        Top,

        [DataAttribute.DoubleValue]
        Left,

        [DataAttribute.DoubleValue]
        Height,

        [DataAttribute.DoubleValue]
        Width,

        [DataAttribute.Child(typeof(DockControlStateElem))]
        DockControlState
    }
}
