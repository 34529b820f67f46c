/*
 * Relays undo and redo between the main window's commands and the code that performs them. Undo
 * and Redo only raise events. Availability is pushed in through SetCanUndo and SetCanRedo, which
 * raise change events only when a flag actually changes. As a recipient of project messages, it
 * also empties the global undo buffer when a new project is created or the current project
 * changes.
 */
using System;
using CommunityToolkit.Mvvm.Messaging;
using Galvolix.CommonUtilities.Windows.Wpf.Undo;
using Design.ORiN3.Configurator.Core.Base;
using Design.ORiN3.Configurator.Model.Project.Messages;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Messages;
using Design.ORiN3.Configurator.ViewModel.MainWindow;

namespace ORiN3.Configurator.ViewModel.MainWindow
{
  internal class MainWindowUndoServiceHandler : ObservableRecipientBase, IMainWindowUndoServiceHandler, IRecipient<NewProjectCreatedMessage>, IRecipient<CurrentProjectChangedMessage>
  {
    private IGlobalUndoService<string> _undoService;

    public MainWindowUndoServiceHandler(IMessenger messenger,IGlobalUndoService<string> undoService) : base(messenger)
    {
      _undoService = undoService;
      // Both flags start true, so undo and redo stay enabled until SetCanUndo(false) or
      // SetCanRedo(false) is called.
      this._canUndo = true;
      this._canRedo = true;
    }

    public event EventHandler? UndoRequested;
    public event EventHandler? RedoRequested;
    public event EventHandler? CanUndoChanged;
    public event EventHandler? CanRedoChanged;

    private bool _canUndo;
    public bool CanUndo
    {
      get => this._canUndo;
      private set
      {
        // Repeated calls with the same value raise no event, e.g. SetCanUndo(true) right after
        // construction stays silent.
        if (this._canUndo != value)
        {
          this._canUndo = value;
          this.CanUndoChanged?.Invoke(this, EventArgs.Empty);
        }
      }
    }

    private bool _canRedo;
    public bool CanRedo
    {
      get => this._canRedo;
      private set
      {
        if (this._canRedo != value)
        {
          this._canRedo = value;
          this.CanRedoChanged?.Invoke(this, EventArgs.Empty);
        }
      }
    }

    public void Receive(NewProjectCreatedMessage message)
    {
      // Clearing stops the previous project's history from being undone against the new one.
      this._undoService.ClearUndoBuffer();
    }

    public void Receive(CurrentProjectChangedMessage message)
    {
      this._undoService.ClearUndoBuffer();
    }

    public void Undo()
    {
      this.UndoRequested?.Invoke(this, EventArgs.Empty);
    }

    public void Redo()
    {
      this.RedoRequested?.Invoke(this, EventArgs.Empty);
    }

    public void SetCanUndo(bool undo)
    {
      this.CanUndo = undo;
    }

    public void SetCanRedo(bool redo)
    {
      this.CanRedo = redo;
    }
  }
}
