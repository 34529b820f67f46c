/*
 * Root target when a project display state is read back. A header child always resolves to the one
 * DataInformationElemSetter, and each DockStateElem child gets a new DockStateElemSetter that is
 * appended to DockItemStateElemSetters. Scalar values and any other kinds go to ElemSetterBase
 * unchanged.
 */
using Galvolix.CommonUtilities.IO.Persistence;
using Galvolix.CommonUtilities.Windows.Docking.Models.Data;
using Galvolix.CommonUtilities.Windows.Docking.Models.Data.Project;
using Galvolix.CommonUtilities.Windows.Docking.Models.Types;
using ORiN3.Configurator.Model.Persistence;
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Persistence.V1;
using Design.ORiN3.Configurator.Model.Persistence.V1.Project.Docking;
using System.Collections.Generic;

namespace ORiN3.Configurator.Model.Persistence.Project.Docking;

public class ProjectDisplayStateElemSetter : ElemSetterBase<ProjectDisplayStateElem>, IProjectDisplayStateElemSetter
{
    /// <summary>
    /// Tagged with the same name the getter passes to DataInformationElemGetter, so the header is
    /// named the same when written and when read.
    /// </summary>
    public IDataInformationElemSetter DataInformationElemSetter { get; private set; } = new DataInformationElemSetter(nameof(ProjectDisplayStateElem));
    public IList<IDockStateElemSetter> DockItemStateElemSetters { get; private set; } = new List<IDockStateElemSetter>();

    /// <summary>
    /// データ種別に応じた子データ要素のインスタンスを返す
    /// </summary>
    /// <param name="parentEnumElement"></param>
    /// <returns></returns>
    public override IDataSetter<T>? GetChildDataSetter<T>(ProjectDisplayStateElem parentEnumElement)
    {
        switch (parentEnumElement)
        {
            case ProjectDisplayStateElem.DataInformationElem:
                return (IDataSetter<T>?)DataInformationElemSetter;
            // List order follows request order: three dock state elements give setters at indexes
            // 0 to 2, each with its own fresh Id until an Id element is read.
            case ProjectDisplayStateElem.DockStateElem:
                var dockStateElemSetter = new DockStateElemSetter();
                DockItemStateElemSetters.Add(dockStateElemSetter);
                return (IDataSetter<T>?)dockStateElemSetter;
            default:
                return base.GetChildDataSetter<T>(parentEnumElement);
        }
    }

    /// <summary>
    /// データ種別に応じた値を設定する
    /// </summary>
    /// <param name="dataType"></param>
    /// <param name="value"></param>
    public override void Set(ProjectDisplayStateElem dataType, object value)
    {
        // No scalar value is handled at this level; every kind goes straight to the base.
        base.Set(dataType, value);
    }

}
