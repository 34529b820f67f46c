/*
 * Exposes the vault's application state to the serializer while saving. For each top-level element
 * the serializer asks for, Get returns a child getter that wraps the matching part of the vault,
 * or an array of getters for the recently used projects. Undefined and unknown elements raise
 * DataSerializationException.
 */
using System;
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Data.App.AppState;
using Design.ORiN3.Configurator.Model.Persistence.App.AppState;
using System.Linq;
using Galvolix.CommonUtilities.IO.Persistence;

namespace ORiN3.Configurator.Model.Persistence.App.AppState
{
    public class AppStateElemGetter : IDataGetter<AppStateElem>
    {
        private readonly IAppStateVault _appStateVault;

        public AppStateElemGetter(IAppStateVault appStateVault)
        {
            // Null is rejected here, so a missing vault fails at construction rather than on the
            // first Get.
            _appStateVault = appStateVault ?? throw new ArgumentNullException(nameof(appStateVault));
        }

        public object Get(AppStateElem dataType)
        {
            switch (dataType)
            {
                case AppStateElem.CreatedDateTime:
                    {
                        // The second argument is the literal "AppStateElem" produced by nameof.
                        return new DataInformationElemGetter(_appStateVault.CreatedDateTime, nameof(AppStateElem));
                    }
                case AppStateElem.MainWindowState:
                    {
                        return new MainWindowStateElemGetter(_appStateVault.MainWindowState);
                    }
                case AppStateElem.LastUsedProject:
                    {
                        return new ProjectInformationElemGetter(_appStateVault.LastUsedProject);
                    }
                case AppStateElem.RecentlyUsedProjects:
                    {
                        // ToArray builds the getters at call time, one per recently used project
                        // in the vault's order; an empty list gives an empty array.
                        return _appStateVault.RecentlyUsedProjects.Select(x => new ProjectInformationElemGetter(x)).ToArray();
                    }
                case AppStateElem.UndoBufferState:
                    {
                        return new UndoBufferStateElemGetter(_appStateVault.UndoBufferSizeState);
                    }
                case AppStateElem.TreeItemState:
                    {
                        return new TreeItemStateElemGetter(_appStateVault.TreeItemState);
                    }
                case AppStateElem.LogPanelState:
                    {
                        return new LogPanelStateElemGetter(_appStateVault.LogPanelState);
                    }
                case AppStateElem.PackageSourceState:
                    {
                        return new PackageSourceStateElemGetter(_appStateVault.PackageSourceState);
                    }
                // Undefined is grouped with unknown values, so both throw instead of returning
                // null.
                case AppStateElem.Undefined:
                //fallthrough
                default:
                    throw new DataSerializationException($"{nameof(AppStateElemGetter)} does not support {dataType}.");
            }
        }
    }
}
