/*
 * Keeps a separate undo history per key, each in an UndoService created on first use, while all
 * histories share one Counter that holds the total number of stored steps against a global limit.
 * Every public method takes the dictionary lock, so lookup, creation and removal of per-key
 * services do not interleave. Removing or clearing keeps the shared total equal to the sum of the
 * list sizes by subtracting before the services are disposed, and disposal also detaches their
 * event subscribers.
 */
#pragma warning disable IDE0005
using System;
using System.Collections.Generic;
using System.Windows;

namespace Galvolix.CommonUtilities.Windows.Wpf.Undo;

/// <summary>
/// アンドゥサービスの実装
/// </summary>
/// <typeparam name="TKey">キーの型</typeparam>
public class GlobalUndoService<TKey> : IGlobalUndoService<TKey> where TKey : IEquatable<TKey>
{
    /// <summary>
    /// デフォルトのアンドゥの最大回数
    /// </summary>
    public const int DefaultMaximumUndoCount = 1000;

    /// <summary>
    /// デフォルトのキーごとのアンドゥまたはリドゥの最大回数
    /// </summary>
    public const int DefaultMaximumUndoCountPerKey = 50;

    /// <summary>
    /// アンドゥまたはリドゥの最大回数
    /// </summary>
    public int MaximumUndoCount { get => _globalCounter.MaximumCount; private set => _globalCounter.MaximumCount = value; }

    /// <summary>
    /// キーごとのアンドゥまたはリドゥの最大回数
    /// </summary>
    public int MaximumUndoCountPerKey { get; private set; }

    /// <summary>
    /// One history per key; entries are added by Add or Subscribe and removed only by
    /// RemoveUndoService, ClearUndoBuffer or Init.
    /// </summary>
    private readonly Dictionary<TKey, IUndoService> _undoServices = [];
    private readonly Counter _globalCounter = new();

    public GlobalUndoService()
    {
        MaximumUndoCount = DefaultMaximumUndoCount;
        MaximumUndoCountPerKey = DefaultMaximumUndoCountPerKey;
    }

    /// <summary>
    /// 初期化する
    /// </summary>
    public void Init(int maximumUndoCount, int maximumUndoCounterPerKey)
    {
        lock (_undoServices)
        {
            // Existing histories are discarded before the limits change, so every history created
            // afterwards is initialised with the new per-key limit.
            ClearUndoBuffer();
            MaximumUndoCount = maximumUndoCount;
            MaximumUndoCountPerKey = maximumUndoCounterPerKey;
        }
    }

    /// <summary>
    /// 対象のRedo/Undoをクリアし、リストから削除する
    /// </summary>
    public void RemoveUndoService(TKey key)
    {
        lock (_undoServices)
        {
            if (_undoServices.TryGetValue(key, out var service))
            {
                // Example: a shared total of 120, with this key holding 30 entries, leaves 90 for
                // the other keys.
                _globalCounter.Count -= service.Count;
                service.Dispose();
                _undoServices.Remove(key);
            }
        }
    }

    /// <summary>
    /// アンドゥまたはやり直しのバッファをクリアする
    /// </summary>
    public void ClearUndoBuffer()
    {
        lock (_undoServices)
        {
            _globalCounter.Count = 0;
            foreach (var service in _undoServices.Values)
            {
                service.Dispose();
            }
            _undoServices.Clear();
        }
    }

    /// <summary>
    /// アンドゥ(やり直し含む)の一つ分の要素をリストに格納する
    /// </summary>
    public void Add(TKey key, Action[] undoActions, Action[] redoActions)
    {
        lock (_undoServices)
        {
            // Example with the defaults: if all keys together already hold 1000 steps and this key
            // holds at least one, adding here raises the total to 1001. This key, not the others,
            // then drops its oldest step.
            if (!_undoServices.TryGetValue(key, out var service))
            {
                service = new UndoService(_globalCounter);
                service.Init(MaximumUndoCountPerKey);
                _undoServices.Add(key, service);
            }

            service.Add(new(undoActions, redoActions));
        }
    }

    /// <summary>
    /// 一つ先送り(やり直し)
    /// </summary>
    public void Redo(TKey key)
    {
        lock (_undoServices)
        {
            if (_undoServices.TryGetValue(key, out var service))
            {
                service.Redo();
            }
        }
    }

    /// <summary>
    /// 一つ戻る(アンドゥ)
    /// </summary>
    public void Undo(TKey key)
    {
        lock (_undoServices)
        {
            if (_undoServices.TryGetValue(key, out var service))
            {
                service.Undo();
            }
        }
    }

    /// <summary>
    /// アンドゥができるかチェックする
    /// </summary>
    /// <returns>trueならアンドゥ可能</returns>
    public bool CanUndo(TKey key)
    {
        lock (_undoServices)
        {
            if (_undoServices.TryGetValue(key, out var service))
            {
                // Unknown keys report false instead of throwing; Undo and Redo likewise do nothing
                // for them.
                return service.CanUndo;
            }
            return false;
        }
    }

    /// <summary>
    /// リドゥ(やり直し)ができるかチェックする
    /// </summary>
    /// <returns>trueならリドゥ可能</returns>
    public bool CanRedo(TKey key)
    {
        lock (_undoServices)
        {
            if (_undoServices.TryGetValue(key, out var service))
            {
                return service.CanRedo;
            }
            return false;
        }
    }

    public void Subscribe(TKey key, UndoRedoChangedEventHandler undoRedoChanged)
    {
        lock (_undoServices)
        {
            // Subscribing creates the history if needed, so a view can attach its CanUndo/CanRedo
            // handler before the first step for that key exists.
            if (!_undoServices.TryGetValue(key, out var service))
            {
                service = new UndoService(_globalCounter);
                service.Init(MaximumUndoCountPerKey);
                _undoServices.Add(key, service);

            }
            service.Subscribe(undoRedoChanged);
        }
    }
}
