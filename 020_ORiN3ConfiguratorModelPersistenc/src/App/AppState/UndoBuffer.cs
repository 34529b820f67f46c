/*
 * Persists the two undo buffer limits. The getter reads a global maximum and a per-key maximum
 * from an IUndoBufferSizeState, and the setter stores them as ints, defaulting to 1000 and 50.
 */
using Galvolix.CommonUtilities.IO.Persistence;
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Data.App.AppState;
using Design.ORiN3.Configurator.Model.Persistence.App.AppState;

namespace ORiN3.Configurator.Model.Persistence.App.AppState;

public class UndoBufferStateElemGetter : IDataGetter<UndoBufferStateElem>
{
    private readonly IUndoBufferSizeState _undoBufferSizeState;

    public UndoBufferStateElemGetter(IUndoBufferSizeState undoBufferSizeState)
    {
        _undoBufferSizeState = undoBufferSizeState;
    }

    /// <summary>
    /// MaximumUndoBufferSize maps to GlobalMaximumUndoBufferSize on the state, while
    /// MaximumBufferSizePerKey reads a property of the same name.
    /// </summary>
    public object Get(UndoBufferStateElem dataType) =>
        dataType switch
        {
            UndoBufferStateElem.MaximumUndoBufferSize => _undoBufferSizeState.GlobalMaximumUndoBufferSize,
            UndoBufferStateElem.MaximumBufferSizePerKey => _undoBufferSizeState.MaximumBufferSizePerKey,
            _ => throw new DataSerializationException($"{nameof(MainWindowStateElemGetter)} does not support {dataType}.")
        };
}

public class UndoBufferStateElemSetter : ElemSetterBase<UndoBufferStateElem>, IUndoBufferStateElemSetter
{
    /// <summary>
    /// These initial values repeat the SetDefault values, 1000 global and 50 per key, so both
    /// places must be kept equal.
    /// </summary>
    public int GlobalMaximumUndoBufferSize { get; private set; } = 1000;

    /// <summary>
    /// Filled from the MaximumBufferSizePerKey element. The property name differs from the element
    /// name, so the two are matched by element, not by name.
    /// </summary>
    public int MaximumUndoBufferSizePerKey { get; private set; } = 50;

    /// <summary>
    /// There are no child elements; the override only passes through to the base.
    /// </summary>
    public override IDataSetter<S>? GetChildDataSetter<S>(UndoBufferStateElem parentEnumElement)
    {
        return base.GetChildDataSetter<S>(parentEnumElement);
    }

    public override void Set(UndoBufferStateElem dataType, object value)
    {
        switch (dataType)
        {
            case UndoBufferStateElem.MaximumUndoBufferSize: GlobalMaximumUndoBufferSize = ToInt(value, dataType); break;
            case UndoBufferStateElem.MaximumBufferSizePerKey: MaximumUndoBufferSizePerKey = ToInt(value, dataType); break;
            default: base.Set(dataType, value); break;
        }
    }

    public override void SetDefault(UndoBufferStateElem dataType)
    {
        switch (dataType)
        {
            case UndoBufferStateElem.MaximumUndoBufferSize: GlobalMaximumUndoBufferSize = 1000; break;
            case UndoBufferStateElem.MaximumBufferSizePerKey: MaximumUndoBufferSizePerKey = 50; break;
            default: base.SetDefault(dataType); break;
        }
    }
}
