/*
 * Acts as the root getter for the app state. Each AppStateElem element yields a child getter built
 * over one part of an IAppStateVault. The serializer walks from here into the data information,
 * window, project, undo buffer, tree, log panel and package source sections, and unknown elements
 * throw DataSerializationException.
 */
using System;
using System.Linq;
using Galvolix.CommonUtilities.IO.Persistence;
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Data.App.AppState;
using Design.ORiN3.Configurator.Model.Persistence.App.AppState.V1;
using ORiN3.Configurator.Model.Persistence.App.AppState;

namespace ORiN3.Configurator.Model.Persistence.App.AppState.V1;

public class AppStateElemGetter : IDataGetter<AppStateElem>
{
    private readonly IAppStateVault _appStateVault;

    public AppStateElemGetter(IAppStateVault appStateVault)
    {
        _appStateVault = appStateVault ?? throw new ArgumentNullException(nameof(appStateVault));
    }

    public object Get(AppStateElem dataType) =>
        dataType switch
        {
            AppStateElem.DataInformation => new DataInformationElemGetter(_appStateVault.CreatedDateTime, nameof(AppStateElem)),
            AppStateElem.MainWindowState => new MainWindowStateElemGetter(_appStateVault.MainWindowState),
            AppStateElem.LastUsedProject => new ProjectInformationElemGetter(_appStateVault.LastUsedProject),
            AppStateElem.RecentlyUsedProjects => _appStateVault.RecentlyUsedProjects.Select(x => new ProjectInformationElemGetter(x)).ToArray(),
            AppStateElem.UndoBufferState => new UndoBufferStateElemGetter(_appStateVault.UndoBufferSizeState),
            AppStateElem.TreeItemState => new TreeItemStateElemGetter(_appStateVault.TreeItemState),
            AppStateElem.LogPanelState => new LogPanelStateElemGetter(_appStateVault.LogPanelState),
            AppStateElem.PackageSourceState => new PackageSourceStateElemGetter(_appStateVault.PackageSourceState),
            _ => throw new DataSerializationException($"{nameof(AppStateElemGetter)} does not support {dataType}.")
        };
}
