/*
 * Backs the main window's toolbar. New, Open and Save pass straight to the project data handler
 * proxy, and Undo and Redo pass to the undo service handler. The CommunityToolkit source generator
 * turns each [RelayCommand] method into a command property such as UndoCommand. Undo and Redo are
 * enabled only while the handler reports it can undo or redo.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Design.ORiN3.Configurator.Model.Project;
using Design.ORiN3.Configurator.ViewModel.MainWindow;

namespace ORiN3.Configurator.ViewModel.MainWindow.ViewModels
{
    internal partial class MainWindowToolBarViewModel : ObservableRecipient
    {
        public MainWindowToolBarViewModel(IProjectDataHandlerProxy projectDataHandlerProxy, IMainWindowUndoServiceHandler panelUndoRedoHandler)
        {
            _projectDataHandlerProxy = projectDataHandlerProxy;
            _mainWindowUndoServiceHandler = panelUndoRedoHandler;

            // Without these subscriptions, bound Undo and Redo buttons would keep their old
            // enabled state after the handler's history changes, because the commands would never
            // ask their CanExecute again.
            _mainWindowUndoServiceHandler.CanUndoChanged += (_, _) => UndoCommand.NotifyCanExecuteChanged();
            _mainWindowUndoServiceHandler.CanRedoChanged += (_, _) => RedoCommand.NotifyCanExecuteChanged();
        }

        private readonly IProjectDataHandlerProxy _projectDataHandlerProxy;
        private readonly IMainWindowUndoServiceHandler _mainWindowUndoServiceHandler;

        /// <summary>
        /// These are read live on each CanExecute query, so they hold no cached copy of the
        /// handler's state.
        /// </summary>
        private bool CanUndo => _mainWindowUndoServiceHandler.CanUndo;
        private bool CanRedo => _mainWindowUndoServiceHandler.CanRedo;

        [RelayCommand]
        private void New()
        {
            _projectDataHandlerProxy.New();
        }

        [RelayCommand]
        private void Open()
        {
            _projectDataHandlerProxy.Open();
        }

        [RelayCommand]
        private void Save()
        {
            _projectDataHandlerProxy.Save();
        }

        [RelayCommand(CanExecute = nameof(CanUndo))]
        private void Undo()
        {
            _mainWindowUndoServiceHandler.Undo();
        }

        [RelayCommand(CanExecute = nameof(CanRedo))]
        private void Redo()
        {
            _mainWindowUndoServiceHandler.Redo();
        }
    }
}
