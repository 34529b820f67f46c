/*
 * Implements a cursor-based undo history: a list of UndoObject steps in which entries before
 * _cursor can be undone and entries from _cursor on can be redone. Adding a step discards the redo
 * tail, appends, and trims the oldest entry when this list's limit or the shared Counter's global
 * limit is exceeded, adjusting the Counter by the same amounts. Undo and Redo run a step's
 * actions, move the cursor and recompute CanUndo/CanRedo, whose setters raise the subscribed
 * change event. Counter is shared by every history of one GlobalUndoService and guards its values
 * with its own lock, separate from each list's lock.
 */
#pragma warning disable IDE0005
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Windows;

namespace Galvolix.CommonUtilities.Windows.Wpf.Undo;

internal class Counter
{
    private int _count;
    private int _maximumCount;

    public int MaximumCount
    {
        get
        {
            lock (_lockObject)
            {
                return _maximumCount;
            }
        }
        set
        {
            lock (_lockObject)
            {
                _maximumCount = value;
            }
        }
    }

    public int Count
    {
        get
        {
            lock (_lockObject)
            {
                return _count;
            }
        }
        set
        {
            lock (_lockObject)
            {
                _count = value;
            }
        }
    }

    private readonly object _lockObject = new();
}

/// <summary>
/// アンドゥサービスの実装
/// </summary>
internal class UndoService : IUndoService
{
    /// <summary>
    /// アンドゥ/リドゥ可能なリストの最大数
    /// </summary>
    public const int MaximumUndoListCount = 50;

    private readonly Counter _globalCounter;

    /// <summary>
    /// 次に格納する場所
    /// </summary>
    private int _cursor;

    /// <summary>
    /// Set while Undo or Redo runs actions. Add returns early during that time, so actions that
    /// would normally record a step do not add to the history being replayed. This works because
    /// lock is re-entrant on the same thread.
    /// </summary>
    private bool _isExecuting;
    public int Count { get { lock (_undoList) return _undoList.Count; } }

    /// <summary>
    /// Holds MaximumUndoListCount until Init supplies the per-key limit.
    /// </summary>
    public int MaximumCount { get; private set; } = MaximumUndoListCount;

    public bool CanUndo
    {
        get => _canUndo;
        set
        {
            if (_canUndo != value)
            {
                _canUndo = value;
                // When both flags change, two events are raised; the first, from CanUndo, carries
                // the CanRedo value from before its update.
                _undoRedoChanged?.Invoke(this, new() { CanUndo = CanUndo, CanRedo = CanRedo });
            }
        }
    }

    public bool CanRedo
    {
        get => _canRedo;
        set
        {
            if (_canRedo != value)
            {
                _canRedo = value;
                _undoRedoChanged?.Invoke(this, new() { CanUndo = CanUndo, CanRedo = CanRedo });
            }
        }
    }

    private bool _canUndo;

    private bool _canRedo;

    private readonly List<UndoObject> _undoList = [];

    private readonly List<IDisposable> _disposables = [];

    public UndoService(Counter counter)
    {
        _globalCounter = counter;
    }

    /// <summary>
    /// 初期化する
    /// </summary>
    public void Init(int maximumCount)
    {
        lock (_undoList)
        {
            MaximumCount = maximumCount;
            _undoList.Clear();
        }
    }

    /// <summary>
    /// アンドゥ(やり直し含む)の一つ分の要素をリストに格納する
    /// </summary>
    public void Add(UndoObject undoObject)
    {
        lock (_undoList)
        {
            if (_isExecuting)
            {
                return;
            }

            try
            {
                // Example: 5 entries with the cursor at 2, meaning three undone steps, removes the
                // 3 entries from index 2 and subtracts 3 from the shared count. The append then
                // leaves 3 entries with the cursor at 3.
                var sp = _cursor;

                if (sp < _undoList.Count)
                {
                    var delCount = _undoList.Count - sp;
                    _undoList.RemoveRange(sp, delCount);
                    _globalCounter.Count -= delCount;
                }
                _undoList.Add(undoObject);
                _cursor = _undoList.Count;
                _globalCounter.Count += 1;

                // At most one oldest entry is dropped per Add. This holds the list at its limit
                // because each Add grows it by exactly one. The shared limit never drops the step
                // just added, so a key's first step stays undoable.
                if (((_globalCounter.Count > _globalCounter.MaximumCount) && (Count > 1))
                 || (Count > MaximumCount))
                {
                    _undoList.RemoveAt(0);
                    _cursor = _undoList.Count;
                    _globalCounter.Count -= 1;
                }
            }
            finally
            {
                // Runs even when the list operations throw, so the flags are brought back in line
                // with the cursor.
                SetCanUndoRedo();
                OutputBufferInfo();
            }
        }
    }

    /// <summary>
    /// 一つ戻る(アンドゥ)
    /// </summary>
    public void Undo()
    {
        lock (_undoList)
        {
            _isExecuting = true;

            try
            {
                // Nothing to undo; the finally block still refreshes the flags and resets
                // _isExecuting.
                if (_cursor == 0)
                {
                    return;
                }

                // Undo actions run in array order; if one throws, the cursor is not moved and the
                // exception propagates after the flags are refreshed.
                foreach (var act in _undoList[_cursor - 1].UndoActions)
                {
                    act.Invoke();
                }
                _cursor -= 1;
            }
            finally
            {
                SetCanUndoRedo();
                OutputBufferInfo();

                _isExecuting = false;
            }

        }
    }

    /// <summary>
    /// 一つ先送り(やり直し)
    /// </summary>
    public void Redo()
    {
        lock (_undoList)
        {
            _isExecuting = true;

            try
            {
                // At the end of the list there is nothing to redo.
                if (_cursor == _undoList.Count)
                {
                    return;
                }

                // Replays the step at the cursor, which is the most recently undone one; as in
                // Undo, the cursor moves only after all actions succeed.
                foreach (var act in _undoList[_cursor].RedoActions)
                {
                    act.Invoke();
                }
                _cursor += 1;
            }
            finally
            {
                SetCanUndoRedo();
                OutputBufferInfo();

                _isExecuting = false;
            }

        }
    }

    /// <summary>
    /// アンドゥ/リドゥの可否を設定する
    /// </summary>
    private void SetCanUndoRedo()
    {
        // 常にバッファにロックしているときに処理するので、ロックしていない。

        CanUndo = _cursor != 0;
        // Example: 3 entries with the cursor at 1 gives CanUndo true and CanRedo true; with the
        // cursor at 3, CanRedo is false.
        CanRedo = _cursor != _undoList.Count;
    }

    private void OutputBufferInfo()
    {
        lock (_undoList)
        {
        }
    }

    private event UndoRedoChangedEventHandler? _undoRedoChanged;

    public void Subscribe(UndoRedoChangedEventHandler undoRedoChanged)
    {
        _undoRedoChanged += undoRedoChanged;
        // Each subscription records a disposable that removes the handler, so Dispose detaches
        // every handler added here.
        _disposables.Add(Disposable.Create(() => _undoRedoChanged -= undoRedoChanged));
    }

    #region IDisposable
    private bool _disposedValue;

    protected virtual void Dispose(bool disposing)
    {
        if (!_disposedValue)
        {
            // Handlers are detached only on explicit Dispose; the finalizer path skips the managed
            // disposables.
            if (disposing)
            {
                foreach (var disposable in _disposables)
                {
                    disposable.Dispose();
                }
            }
            _disposedValue = true;
        }
    }
    ~UndoService()
    {
        Dispose(disposing: false);
    }

    public void Dispose()
    {
        Dispose(disposing: true);
        GC.SuppressFinalize(this);
    }
    #endregion IDisposable
}

public static class UndoServiceExtensions
{
    internal static IServiceCollection AddUndoService(this IServiceCollection services)
    {
        // Registers UndoService as IUndoService with a new instance per resolution; the method is
        // internal, so only this assembly can call it.
        return services.AddTransient<IUndoService, UndoService>();
    }
}
