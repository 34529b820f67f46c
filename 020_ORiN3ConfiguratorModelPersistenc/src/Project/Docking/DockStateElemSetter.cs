/*
 * Holds one dock pane's saved state as it is read back. The caller passes scalar values to Set and
 * asks GetChildDataSetter for a target for each nested element, and the results stay in this
 * object's properties. The constructor gives every property a starting value, so anything never
 * set keeps it: a fresh Id, an empty TargetId and DataId, and DockPosition None. Element kinds not
 * handled here go to ElemSetterBase.
 */
using Galvolix.CommonUtilities.IO.Persistence;
using Galvolix.CommonUtilities.Windows.Docking.Models.Data;
using Galvolix.CommonUtilities.Windows.Docking.Models.Data.Project;
using Galvolix.CommonUtilities.Windows.Docking.Models.Types;
using ORiN3.Configurator.Model.Persistence;
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Persistence.V1;
using Design.ORiN3.Configurator.Model.Persistence.V1.Project.Docking;
using System;
using System.Collections.Generic;

namespace ORiN3.Configurator.Model.Persistence.Project.Docking;

public class DockStateElemSetter : ElemSetterBase<DockStateElem>, IDockStateElemSetter
{
    public string ViewModelType { get; private set; }
    public Guid Id { get; private set; }
    public Guid TargetId { get; private set; }
    public Guid DataId { get; private set; }
    public DockPositionType DockPosition { get; private set; }
    public byte TreeDockPosition { get; private set; }
    public IShowActionDataElemSetter ShowActionDataElemSetter { get; }
    public SelectedType SelectedType { get; private set; }
    public IList<IDataIdInformationElemSetter> DataIdInformationElemSetters { get; }
    public IList<IColumnInformationElemSetter> ColumnInformationElemSetters { get; }
    /// <summary>
    /// 初期化
    /// </summary>
    public DockStateElemSetter()
    {
        ViewModelType       = String.Empty;
        // Id starts as a new Guid so a state read without an Id element still has its own
        // identity; an Id element read later replaces it.
        Id                  = Guid.NewGuid();
        TargetId            = Guid.Empty;
        DataId              = Guid.Empty;
        DockPosition        = DockPositionType.None;
        TreeDockPosition    = 0;

        // One show-action setter is made here and reused, so every ShowActionDataElem request
        // writes into this same instance.
        ShowActionDataElemSetter    = new ShowActionDataElemSetter();

        DataIdInformationElemSetters    = new List<IDataIdInformationElemSetter>();
        ColumnInformationElemSetters = new List<IColumnInformationElemSetter>();
    }

    #region IDataGetter

    /// <summary>
    /// データ種別に応じた子データ要素のインスタンスを返す
    /// </summary>
    /// <param name="parentEnumElement"></param>
    /// <returns></returns>
    public override IDataSetter<T>? GetChildDataSetter<T>(DockStateElem parentEnumElement)
    {
        switch (parentEnumElement)
        {
            // Each request creates a new setter and appends it before returning it, so two
            // DataIdInformationElem elements give two list entries in reading order.
            case DockStateElem.DataIdInformationElem:
                var dataIdInformationElemSetter = new DataIdInformationElemSetter();
                DataIdInformationElemSetters.Add(dataIdInformationElemSetter);
                // This explicit cast throws InvalidCastException if T does not match the setter's
                // element type, but the setter has already been added to the list.
                return (IDataSetter<T>?)dataIdInformationElemSetter;
            case DockStateElem.ColumnInformationElem:
                var columnsInformationElemSetter = new ColumnsInformationElemSetter();
                ColumnInformationElemSetters.Add(columnsInformationElemSetter);
                return (IDataSetter<T>?)columnsInformationElemSetter;
            case DockStateElem.ShowActionDataElem:
                return (IDataSetter<T>?)ShowActionDataElemSetter;
            default:
                return base.GetChildDataSetter<T>(parentEnumElement);
        }
    }

    /// <summary>
    /// データ種別に応じた値を設定する
    /// </summary>
    /// <param name="dataType"></param>
    /// <param name="value"></param>
    public override void Set(DockStateElem dataType, object value)
    {
        switch (dataType)
        {
            case DockStateElem.ViewModelType:
                var type = value.ToString()!;
                ViewModelType = type;
                break;
            case DockStateElem.Id:
                // Conversion is left to the base's ToGuid, which also receives the element kind.
                Id = ToGuid(value, dataType);
                break;
            case DockStateElem.TargetId:
                TargetId = ToGuid(value, dataType);
                break;
            case DockStateElem.DockPositionType:
                var dockPositionType = value.ToString()!;
                // Parsing ignores case, so "left" and "Left" match the same member; text that
                // names no member throws ArgumentException, and a numeric string is also accepted.
                DockPosition = Enum.Parse<DockPositionType>(dockPositionType, true);
                break;
            case DockStateElem.SelectedType:
                var selectedType = value.ToString()!;
                SelectedType = Enum.Parse<SelectedType>(selectedType, true);
                break;
            default:
                // Kinds not listed here, and any errors for them, are handled by ElemSetterBase.
                base.Set(dataType, value);
                break;
        }
    }

    /// <summary>
    /// データ種別に応じた既定値を設定する
    /// </summary>
    /// <param name="dataType"></param>
    public override void SetDefault(DockStateElem dataType)
    {
    }
    #endregion
}
