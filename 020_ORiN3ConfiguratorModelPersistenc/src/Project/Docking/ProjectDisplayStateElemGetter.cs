/*
 * Exposes a project display state to serialization one element kind per Get call. Get returns a
 * header getter built from the creation time, or an array of per-pane getters, and throws for any
 * other kind. The state is required at construction but read only inside Get, so changes made
 * before a call are included.
 */
using Galvolix.CommonUtilities.IO.Persistence;
using Galvolix.CommonUtilities.Windows.Docking.Models.Data.Project;
using Design.ORiN3.Configurator.Model.Data;
using ORiN3.Configurator.Model.Persistence;
using Design.ORiN3.Configurator.Model.Persistence.V1;
using Design.ORiN3.Configurator.Model.Persistence.V1.Project.Docking;
using System;
using System.Linq;

namespace ORiN3.Configurator.Model.Persistence.Project.Docking;

public class ProjectDisplayStateElemGetter : IDataGetter<ProjectDisplayStateElem>
{
    private readonly IProjectDisplayState _projectDisplayState;

    /// <summary>
    /// 初期化
    /// </summary>
    public ProjectDisplayStateElemGetter(IProjectDisplayState projectDisplayState)
    {
        _projectDisplayState = projectDisplayState ?? throw new ArgumentNullException(nameof(projectDisplayState));
    }

    /// <summary>
    /// 取得
    /// </summary>
    /// <param name="dataType"></param>
    /// <returns></returns>
    public object? Get(ProjectDisplayStateElem dataType)
    {
        object tmp;
        switch (dataType)
        {
            case ProjectDisplayStateElem.DataInformationElem:
                tmp = new DataInformationElemGetter(_projectDisplayState.CreatedDateTime, nameof(ProjectDisplayStateElem));
                break;
            case ProjectDisplayStateElem.DockStateElem:
                // ToArray takes the dock states when Get is called; a state with no panes gives an
                // empty array, not null.
                var elements = _projectDisplayState.GetDockStates().Select(x => new DockStateElemGetter(x)).ToArray(); ;
                tmp = elements;
                break;
            default:
                // Kinds without a case stop serialization here rather than being skipped.
                throw new DataSerializationException($"{nameof(ProjectDisplayStateElemGetter)} does not support {dataType}.");
        }
        return tmp;
    }
}
