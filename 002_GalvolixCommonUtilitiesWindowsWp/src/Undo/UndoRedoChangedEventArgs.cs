#pragma warning disable IDE0005
using System;
using System.Windows;

namespace Galvolix.CommonUtilities.Windows.Wpf.Undo;

/// <summary>
/// アンドゥ/リドゥイベントのイベント引数
/// </summary>
public class UndoRedoChangedEventArgs : EventArgs
{
    /// <summary>
    /// アンドゥ可能かどうか
    /// </summary>
    public bool CanUndo { get; set; }

    /// <summary>
    /// リドゥ可能かどうか
    /// </summary>
    public bool CanRedo { get; set; }
}
