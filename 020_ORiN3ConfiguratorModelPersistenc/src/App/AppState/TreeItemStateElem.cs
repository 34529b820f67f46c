/*
 * Persists the tree item limit. The getter writes MaxCount from an ITreeItemState, and the setter
 * reads it back as an int, defaulting to 1000.
 */
using Galvolix.CommonUtilities.IO.Persistence;
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Data.App.AppState;
using Design.ORiN3.Configurator.Model.Persistence.App.AppState;

namespace ORiN3.Configurator.Model.Persistence.App.AppState;

public class TreeItemStateElemGetter : IDataGetter<TreeItemStateElem>
{
    private readonly ITreeItemState _treeItemState;

    public TreeItemStateElemGetter(ITreeItemState undoBufferSizeState)
    {
        _treeItemState = undoBufferSizeState;
    }

    /// <summary>
    /// Returns MaxCount as a boxed int; any other element throws DataSerializationException.
    /// </summary>
    public object Get(TreeItemStateElem dataType) =>
        dataType switch
        {
            TreeItemStateElem.MaxCount => _treeItemState.MaxCount,
            _ => throw new DataSerializationException($"{nameof(TreeItemStateElemGetter)} does not support {dataType}.")
        };
}

public class TreeItemStateElemSetter : ElemSetterBase<TreeItemStateElem>, ITreeItemStateElemSetter
{
    /// <summary>
    /// The initial value and the SetDefault value are both 1000. Change them together so a fresh
    /// setter and a defaulted one agree.
    /// </summary>
    public int MaxCount { get; private set; } = 1000;

    /// <summary>
    /// Delegates to the base because MaxCount is a plain value with no nested child element.
    /// </summary>
    public override IDataSetter<S>? GetChildDataSetter<S>(TreeItemStateElem parentEnumElement)
    {
        return base.GetChildDataSetter<S>(parentEnumElement);
    }

    public override void Set(TreeItemStateElem dataType, object value)
    {
        switch (dataType)
        {
            case TreeItemStateElem.MaxCount: MaxCount = ToInt(value, dataType); break;
            default: base.Set(dataType, value); break;
        }
    }

    public override void SetDefault(TreeItemStateElem dataType)
    {
        switch (dataType)
        {
            case TreeItemStateElem.MaxCount: MaxCount = 1000; break;
            default: base.SetDefault(dataType); break;
        }
    }
}
