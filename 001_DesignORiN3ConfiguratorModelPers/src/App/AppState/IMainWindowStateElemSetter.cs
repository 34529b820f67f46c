/*
 * Exposes the main window's maximized flag and its four position and size doubles, with the dock
 * control's splitters in a nested setter.
 */
using Galvolix.CommonUtilities.IO.Persistence;

namespace Design.ORiN3.Configurator.Model.Persistence.App.AppState
{
    public interface IMainWindowStateElemSetter : IDataSetter<MainWindowStateElem>
    {
        bool Maximized { get; }
        double Top { get; }
        double Left { get; }
        double Height { get; }
        double Width { get; }

        IDockControlStateElemSetter DockControlStateElemSetter { get; }
    }
}
