using System;

namespace Galvolix.CommonUtilities.Windows.Wpf.Undo;

/// <summary>
/// Undo histories kept per key, with an overall limit shared by all keys.
/// </summary>
public interface IGlobalUndoService<TKey> where TKey : IEquatable<TKey>
{
    int MaximumUndoCount { get; }

    int MaximumUndoCountPerKey { get; }

    void Init(int maximumUndoCount, int maximumUndoCounterPerKey);

    void RemoveUndoService(TKey key);

    void ClearUndoBuffer();

    void Add(TKey key, Action[] undoActions, Action[] redoActions);

    void Redo(TKey key);

    void Undo(TKey key);

    bool CanUndo(TKey key);

    bool CanRedo(TKey key);

    void Subscribe(TKey key, UndoRedoChangedEventHandler undoRedoChanged);
}
