/*
 * Record pairing the actions that undo one step with the actions that redo it.
 */
#pragma warning disable IDE0005
using System;
using System.Windows;

namespace Galvolix.CommonUtilities.Windows.Wpf.Undo;

internal record UndoObject(Action[] UndoActions, Action[] RedoActions);
