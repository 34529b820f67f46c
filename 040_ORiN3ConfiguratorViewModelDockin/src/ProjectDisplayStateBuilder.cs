/*
 * Builds a project's default layout as three dock states: the home panel docked at the top, the
 * object explorer on the left and the engine log at the bottom. Each state is made by the injected
 * docking data creator.
 */
using Galvolix.CommonUtilities.Windows.Docking.Models.Data;
using Galvolix.CommonUtilities.Windows.Docking.Models.Data.Creator;
using Galvolix.CommonUtilities.Windows.Docking.Models.Types;
using Design.ORiN3.Configurator.ViewModel.Docking;
using ORiN3.Configurator.ViewModel.ConfiguratorLog.ViewModels;
using ORiN3.Configurator.ViewModel.Home.ViewModels;
using ORiN3.Configurator.ViewModel.ObjectExplorer.ViewModels;
using System.Collections.Generic;

namespace ORiN3.Configurator.ViewModel.Docking;

internal class ProjectDisplayStateBuilder : IProjectDisplayStateBuilder
{
    /// <summary>
    /// Set only by the constructor; it creates every dock-state object the builder returns.
    /// </summary>
    private IDockingDataCreator _dockingDataCreator;

    public ProjectDisplayStateBuilder(IDockingDataCreator dockingDataCreator)
    {
        _dockingDataCreator = dockingDataCreator;
    }

    public List<IDockState> BuildProjectDisplayState()
    {
        // Each entry gets a new, empty reference-id list, so these panels start with no bound
        // data. All three use CloseAndShown, which the close-request handler of the panel view
        // model leaves untouched.
        var anchorableDockState =
            new List<IDockState>()
            {
                _dockingDataCreator.CreateDockPositionDockState(typeof(HomePanelViewModel), new List<IDataIdInformation>() { }, DockPositionType.DockableTop, DockItemShowMethodType.CloseAndShown),
                _dockingDataCreator.CreateDockPositionDockState(typeof(ObjectExplorerPanelViewModel), new List<IDataIdInformation>() { }, DockPositionType.DockableLeft, DockItemShowMethodType.CloseAndShown),
                _dockingDataCreator.CreateDockPositionDockState(typeof(EngineLogPanelViewModel), new List<IDataIdInformation>() { }, DockPositionType.DockableBottom, DockItemShowMethodType.CloseAndShown),
            };
        return anchorableDockState;
    }
}
