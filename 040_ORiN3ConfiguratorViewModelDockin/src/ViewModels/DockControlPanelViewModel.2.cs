/*
 * Extends the dock control panel view model with undo/redo routing, project-change handling and
 * enabling or disabling around dialogs. Undo and redo requests from the main window handler go to
 * the currently selected dock item. The handler's can-undo and can-redo flags are refreshed both
 * when the selection changes and when an UndoRedoEnabledChangedMessage arrives. Loading, clearing,
 * new-project and project-switch work all go through ShowBusyDialog, which runs the action on the
 * UI thread while the busy dialog is shown.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using Galvolix.CommonUtilities.Windows.Docking.Models.Data.Creator;
using Galvolix.CommonUtilities.Windows.Docking.Models.Messages;
using Galvolix.CommonUtilities.Windows.Docking.ViewModels;
using Galvolix.CommonUtilities.Windows.Docking.ViewModels.Messages;
using Galvolix.CommonUtilities.Windows.Wpf.Docking.ViewModels.Bases;
using CommunityToolkit.Mvvm.ComponentModel;
using Design.ORiN3.Configurator;
using Design.ORiN3.Configurator.ViewModel.Docking;
using Design.ORiN3.Configurator.ViewModel.MainWindow;
using Design.ORiN3.Configurator.ViewModel.MainWindow.Messages;
using Design.ORiN3.Configurator.ViewModel.Docking.Messages;
using CommunityToolkit.Mvvm.Messaging;
using Design.ORiN3.Configurator.Model.Data.App.AppState;
using Design.ORiN3.Configurator.Model.Project.Messages;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.Project;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Messages;
using Reactive.Bindings.ObjectExtensions;

namespace ORiN3.Configurator.ViewModel.Docking.ViewModels
{
    public partial class DockControlPanelViewModel
        : DockControlPanelViewModelBase
        , IRecipient<UndoRedoEnabledChangedMessage<string>>
        , IRecipient<NewProjectCreatedMessage>
        , IRecipient<CurrentProjectChangedMessage>
        , IRecipient<ShowDialogMessage>
        , IRecipient<CloseDialogMessage>
    {
        private readonly IMainWindowUndoServiceHandler _mainWindowUndoServiceHandler;

        private readonly IProjectsVault _projectsVault;
        private readonly IProjectDisplayStateBuilder _projectDisplayStateBuilder;
        private readonly IORiN3ConfiguratorBusyDialogService _busyDialogService;
        private readonly IDispatcherWrapper _dispatcherWrapper;

        /// <summary>
        /// The CommunityToolkit source generator turns this field into an IsEnabled property with
        /// change notification. It is false while a dialog is open.
        /// </summary>
        [ObservableProperty]
        private bool _isEnabled = true;

        public DockControlPanelViewModel(
            IMessenger messenger,
            IServiceProvider serviceProvider,
            IAppStateVault appStateVault,
            IDockingDataCreator dockingDataCreator,
            IProjectsVault projectsVault,
            IProjectDisplayStateBuilder projectDisplayStateBuilder,
            IORiN3ConfiguratorBusyDialogService busyDialogService,
            IMainWindowUndoServiceHandler mainWindowUndoServiceHandler,
            IDispatcherWrapper dispatcherWrapper
        ) : base(
            messenger,
            serviceProvider,
            appStateVault.MainWindowState.DockControlState,
            dockingDataCreator
        )
        {
            _projectsVault = projectsVault;
            _projectDisplayStateBuilder = projectDisplayStateBuilder;
            _busyDialogService = busyDialogService;
            _dispatcherWrapper = dispatcherWrapper;

            _mainWindowUndoServiceHandler = mainWindowUndoServiceHandler;
            // The null-conditional means an undo or redo request with no selected dock item does
            // nothing.
            _mainWindowUndoServiceHandler.UndoRequested += (_, _) => this.SelectedDockItemViewModel?.Undo();
            _mainWindowUndoServiceHandler.RedoRequested += (_, _) => this.SelectedDockItemViewModel?.Redo();

            // Every new selection re-pushes that item's undo and redo availability to the main
            // window handler.
            this.ObserveEveryValueChanged(x => x.SelectedDockItemViewModel)
                .Subscribe(this.OnSelectedDockItemViewModelChanged);
            // Set last, after the undo handlers and the selection observer are wired.
            this.IsActive = true;
        }

        /// <summary>
        /// Ignores the passed value and rereads the property. With no selection, both flags become
        /// false.
        /// </summary>
        private void OnSelectedDockItemViewModelChanged(
            IDockItemViewModel? value
        )
        {
            _mainWindowUndoServiceHandler.SetCanUndo(
                this.SelectedDockItemViewModel?.CanUndo ?? false
            );
            _mainWindowUndoServiceHandler.SetCanRedo(
                this.SelectedDockItemViewModel?.CanRedo ?? false
            );
        }

        /// <summary>
        /// Pushes the message's flags straight through without checking which dock item sent them.
        /// </summary>
        public void Receive(UndoRedoEnabledChangedMessage<string> message)
        {
            _mainWindowUndoServiceHandler.SetCanUndo(message.CanUndo);
            _mainWindowUndoServiceHandler.SetCanRedo(message.CanRedo);
        }

        /// <summary>
        /// Rebuilds and stores the dock states before sending, so the
        /// ProjectDisplayStateChangedMessage sent afterwards carries the fresh layout rather than
        /// the previous project's.
        /// </summary>
        public void Receive(NewProjectCreatedMessage message)
        {
            _projectsVault.GetProjectDisplayStateVault()
                .SetDockStates(this._projectDisplayStateBuilder.BuildProjectDisplayState());

            ShowBusyDialog(SendMessage);
        }

        /// <summary>
        /// Unlike a new project, a project switch keeps the stored display state and only
        /// rebroadcasts it.
        /// </summary>
        public void Receive(CurrentProjectChangedMessage message)
        {
            ShowBusyDialog(SendMessage);
        }

        public void Receive(ShowDialogMessage message)
        {
            // Runs the setter through the dispatcher wrapper, so the generated change notification
            // is raised there.
            _dispatcherWrapper.Invoke(() => IsEnabled = false);
        }

        public void Receive(CloseDialogMessage message)
        {
            _dispatcherWrapper.Invoke(() => IsEnabled = true);
        }

        protected override void OnLoaded()
        {
            ShowBusyDialog(this.BuildDockItemViewModels);
        }

        protected override void OnClear()
        {
            ShowBusyDialog(this.ClearDockItemViewModels);
        }

        /// <summary>
        /// The display state message goes out before the docking update request, so receivers have
        /// the new state when asked to update.
        /// </summary>
        private void SendMessage()
        {
            this.Messenger.Send(
                new ProjectDisplayStateChangedMessage(_projectsVault.GetProjectDisplayStateVault())
            );
            this.Messenger.Send(new DockingUpdateRequestMessage());
        }

        /// <summary>
        /// Wraps the action in the busy dialog, with the main window passed alongside it. The
        /// action runs on the dispatcher's scheduler, not the thread pool, so it can touch UI
        /// objects.
        /// </summary>
        private void ShowBusyDialog(Action action)
        {
            _dispatcherWrapper.Invoke(() =>
            {
                // Must be captured inside Invoke so it picks up the dispatcher's synchronization
                // context. TaskScheduler.FromCurrentSynchronizationContext throws
                // InvalidOperationException when the current thread has none.
                var scheduler = TaskScheduler.FromCurrentSynchronizationContext();
                _busyDialogService.Show(async token =>
                    {
                        // The token is passed to StartNew, so a cancellation before the task
                        // starts skips the action. Awaiting the task lets exceptions thrown by the
                        // action surface in the dialog's delegate.
                        await Task.Factory.StartNew(action, token, TaskCreationOptions.None, scheduler).ConfigureAwait(false);
                    }, true
                    , Application.Current.MainWindow
                );
            });
        }
    }
}
