/*
 * Exposes one docked view's saved state to persistence. Plain values are returned as stored, enums
 * as their member names, and the view model type as "FullName, AssemblyName". Nested records (data
 * ids, show-action data and column layouts) are returned as their own getter objects, so each is
 * read element by element through its own Get.
 */
using Galvolix.CommonUtilities.IO.Persistence;
using Galvolix.CommonUtilities.Windows.Docking.Models.Data;
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Persistence.V1.Project.Docking;
using System;
using System.Linq;

namespace ORiN3.Configurator.Model.Persistence.Project.Docking
{
    public class DockStateElemGetter : IDataGetter<DockStateElem>
    {
        private readonly IDockState _dockState;

        public DockStateElemGetter(IDockState dockState)
        {
            _dockState = dockState ?? throw new ArgumentNullException(nameof(dockState));
        }

        public object Get(DockStateElem dataType)
        {
            // The two lists are wrapped into new arrays of getters when their element is
            // requested, so items added to or removed from the dock state's lists afterwards do
            // not change an array already returned.
            return dataType switch
            {
                DockStateElem.ViewModelType => _dockState.ViewModelType.FullName + ", " + _dockState.ViewModelType.Assembly.GetName().Name,
                DockStateElem.Id => _dockState.Id,
                DockStateElem.TargetId => _dockState.TargetId,
                DockStateElem.DataIdsElem => _dockState.DataIds.Select(x => new DataIdInformationElemGetter(x)).ToArray(),
                DockStateElem.SelectedType => _dockState.SelectedType.ToString(),
                DockStateElem.DockPosition => _dockState.DockPosition.ToString(),
                DockStateElem.ShowActionData => new ShowActionDataElemGetter(_dockState.ShowActionData),
                DockStateElem.ColumnInformations => _dockState.ColumnInformations.Select(x => new ColumnInformationElemGetter(x)).ToArray(),
                _ => throw new DataSerializationException($"{nameof(DockStateElemGetter)} does not support {dataType}."),
            };
        }
    }
}
