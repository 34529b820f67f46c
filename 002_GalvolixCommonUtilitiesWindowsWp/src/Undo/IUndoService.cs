using System;

namespace Galvolix.CommonUtilities.Windows.Wpf.Undo;

/// <summary>
/// Raised when the undo or redo availability changes.
/// </summary>
public delegate void UndoRedoChangedEventHandler(object? sender, UndoRedoChangedEventArgs e);

/// <summary>
/// One undo history.
/// </summary>
internal interface IUndoService : IDisposable
{
    int Count { get; }

    int MaximumCount { get; }

    bool CanUndo { get; }

    bool CanRedo { get; }

    void Init(int maximumCount);

    void Add(UndoObject undoObject);

    void Undo();

    void Redo();

    void Subscribe(UndoRedoChangedEventHandler undoRedoChanged);
}
