using System;

namespace Design.ORiN3.Configurator.ViewModel.MainWindow
{
    /// <summary>
    /// Joins the main window's undo and redo buttons to the selected panel: the buttons raise
    /// <see cref="UndoRequested"/>/<see cref="RedoRequested"/>, the panel side reports what it can undo or redo.
    /// </summary>
    public interface IMainWindowUndoServiceHandler
    {
        event EventHandler? UndoRequested;

        event EventHandler? RedoRequested;

        event EventHandler? CanUndoChanged;

        event EventHandler? CanRedoChanged;

        bool CanUndo { get; }

        bool CanRedo { get; }

        void Undo();

        void Redo();

        void SetCanUndo(bool undo);

        void SetCanRedo(bool redo);
    }
}
