/*
 * Exposes app state as read through IDataSetter<AppStateElem>, with one nested setter per child
 * element.
 */
using Galvolix.CommonUtilities.IO.Persistence;
using Design.ORiN3.Configurator.Model.Persistence.V1;
using System.Collections.Generic;

namespace Design.ORiN3.Configurator.Model.Persistence.App.AppState
{
    public interface IAppStateElemSetter : IDataSetter<AppStateElem>
    {
        IDataInformationElemSetter DataInformationElemSetter { get; }
        IMainWindowStateElemSetter MainWindowStateElemSetter { get; }
        IProjectInformationElemSetter LastUsedProjectElemSetter { get; }
        /// <summary>
        /// Holds one setter per RecentlyUsedProjects entry. LastUsedProject, a single child of the
        /// same ProjectInformationElem shape, has its own property above.
        /// </summary>
        IList<IProjectInformationElemSetter> ProjectInformationElemSetters { get; }
        IUndoBufferStateElemSetter UndoBufferStateElemSetter { get; }
        ITreeItemStateElemSetter TreeItemStateElemSetter { get; }
        ILogPanelStateElemSetter LogPanelStateElemSetter { get; }
        IPackageSourceStateElemSetter PackageSourceStateElemSetter { get; }
    }
}
