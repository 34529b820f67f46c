/*
 * Runs the main window: on load it restores the saved window bounds, refreshes the word database,
 * opens the last used project and then shows the startup messages. Geometry hooks copy every bound
 * and state change into the app state vault as it happens, so the vault always holds the current
 * layout. On close, the project proxy can veto; otherwise the splitter distances are stored and
 * the vault is written through a temp file that replaces the state file. The window title follows
 * the current project through messenger messages, and one configured timeout limits both the word
 * database refresh and the state save.
 */
using System;
using System.IO.Abstractions;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Galvolix.CommonUtilities.IO.Abstractions;
using Galvolix.CommonUtilities.Windows.Screen;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using DevZest.Windows;
using Design.ORiN3.Configurator;
using Design.ORiN3.Configurator.Core.Base;
using Design.ORiN3.Configurator.Model.Data.App.AppState;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.Project;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Messages;
using Design.ORiN3.Configurator.Model.ORiN3s;
using Design.ORiN3.Configurator.Model.Persistence;
using Design.ORiN3.Configurator.Model.Project;
using Design.ORiN3.Configurator.Model.Project.Messages;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using ORiN3.Configurator.ViewModel.MainWindow.Behaviors;
using ORiN3.Configurator.ViewModel.MainWindow.Messages;
using CloseCommandArgument = ORiN3.Configurator.ViewModel.MainWindow.Behaviors.CloseWindowBehavior.CloseCommandArgument;
using ORiN3.Configurator.ViewModel.MainWindow.Properties;

namespace ORiN3.Configurator.ViewModel.MainWindow.ViewModels
{
    internal partial class MainWindowViewModel(ILogger<MainWindowViewModel> logger, IMessenger messenger, IFileSystem fileSystem, IApplicationSetting applicationSetting, IAppStateDataHandler appStateDataHandler, IAppStateVault appStateVault, IProjectsVault projectsVault, IProjectDataHandlerProxy projectDataHandlerProxy, IORiN3ConfiguratorMessageBoxService messageBoxService, IRemoteEngineConnectionStatus remoteEngineConnectionStatus, IConfiguration configuration, IApplicationStartupResult applicationStartupResult)
        : ObservableRecipientBase(messenger)
        , IRecipient<MainWindowRequestedClosingMessage>
        , IRecipient<CurrentProjectChangedMessage>
        , IRecipient<CurrentProjectSavedMessage>
        , IRecipient<NewProjectCreatedMessage>
    {
        /// <summary>
        /// These values are both the initial bounds and the fallback used when the saved rectangle
        /// does not fit any screen.
        /// </summary>
        private const double DefaultWidth = 1024d;
        private const double DefaultHeight = 768d;
        private const double DefaultPosition = 100d;
        private readonly ILogger<MainWindowViewModel> _logger = logger;
        private readonly IFileSystem _fileSystem = fileSystem;
        private readonly IApplicationSetting _applicationSetting = applicationSetting;
        private readonly IAppStateDataHandler _appStateDataHandler = appStateDataHandler;
        private readonly IAppStateVault _appStateVault = appStateVault;
        private readonly IProjectsVault _projectsVault = projectsVault;
        private readonly IProjectDataHandlerProxy _projectDataHandlerProxy = projectDataHandlerProxy;
        private readonly IORiN3ConfiguratorMessageBoxService _messageBoxService = messageBoxService;
        private readonly IApplicationStartupResult _applicationStartupResult = applicationStartupResult;
        /// <summary>
        /// Each operation creates its own CancellationTokenSource from this value, so the refresh
        /// and the save each get the full timeout.
        /// </summary>
        private readonly int _timeoutMilliseconds = configuration.GetValue<int?>("Application:TimeoutMilliseconds:Default") ?? 300_000; // 5 minutes

        [ObservableProperty] private string _title = "ORiN3 Configurator";
        [ObservableProperty] private double _width = DefaultWidth;
        [ObservableProperty] private double _height = DefaultHeight;
        [ObservableProperty] private double _top = DefaultPosition;
        [ObservableProperty] private double _left = DefaultPosition;
        /// <summary>
        /// Starts as the enum default, Normal; it becomes Maximized only if the saved state says
        /// so.
        /// </summary>
        [ObservableProperty] private WindowState _windowState;
        /// <summary>
        /// Every geometry change hook below sets this to false.
        /// </summary>
        [ObservableProperty] private bool _popupOpened;

        /// <summary>
        /// Settable so another provider can replace the default one. The default reads the real
        /// monitor layout.
        /// </summary>
        internal IScreenProvider ScreenProvider { get; set; } = new DefaultScreenProvider();

        private class DefaultScreenProvider : IScreenProvider
        {
            /// <summary>
            /// Uses the working areas, which leave out taskbars, so a restored window is checked
            /// against usable space only.
            /// </summary>
            public System.Drawing.Rectangle[] AllWorkingAreas => [.. System.Windows.Forms.Screen.AllScreens.Select(screen => screen.WorkingArea)];
        }

        /// <summary>
        /// Handles a message that indicates the window is requested to close.
        /// </summary>
        /// <param name="message">
        /// The message.
        /// </param>
        public void Receive(MainWindowRequestedClosingMessage message)
        {
            Application.Current.MainWindow.Close();
        }

        /// <summary>
        /// Handles a message that indicates that the current project has been saved.
        /// </summary>
        /// <param name="message">
        /// The message.
        /// </param>
        public void Receive(CurrentProjectSavedMessage message)
        {
            UpdateTitle();
        }

        /// <summary>
        /// Handles a message that indicates that the current project has been changed.
        /// </summary>
        /// <param name="message">
        /// The message.
        /// </param>
        public void Receive(CurrentProjectChangedMessage message)
        {
            UpdateTitle();
        }

        /// <summary>
        /// Handles a message that indicates that a new project has been created.
        /// </summary>
        /// <param name="message">
        /// The message.
        /// </param>
        public void Receive(NewProjectCreatedMessage message)
        {
            // All three project messages lead to UpdateTitle, so renames, saves and new projects
            // all refresh the title.
            UpdateTitle();
        }

        /// <summary>
        /// Closes the window asynchronously.
        /// </summary>
        /// <param name="args">
        /// The arguments for the close command.
        /// </param>
        /// <returns>
        /// A task that represents the asynchronous operation.
        /// </returns>
        [RelayCommand]
        private async Task CloseAsync(CloseCommandArgument args)
        {
            // When the proxy refuses, the Closing event is cancelled and nothing is saved. Cancel
            // is set before the first await, so the event sees it while its handler is still
            // running.
            if (!_projectDataHandlerProxy.Close())
            {
                args.CancelEventArgs.Cancel = true;
                return;
            }

            try
            {
                // Indexes 0 to 3 map to left, right, top and bottom. An array shorter than four
                // throws here, and the catch below logs it and skips the save.
                SetDistance(args.SplitterDistances[0], args.SplitterDistances[1], args.SplitterDistances[2], args.SplitterDistances[3]);
                await SaveUserFileAsync().ConfigureAwait(true);
            }
            catch (Exception ex)
            {
                // The failure is only logged and the window still closes.
                _logger.LogError(ex, "The application did not terminate successfully.");
            }
        }

        /// <summary>
        /// Handles the Loaded event of the window asynchronously.
        /// </summary>
        /// <param name="e">
        /// The event arguments.
        /// </param>
        /// <returns>
        /// A task that represents the asynchronous operation.
        /// </returns>
        [RelayCommand]
        private async Task WindowLoadedAsync(RoutedEventArgs e)
        {
            // The saved rectangle is used only if it fits the screens. For example, Left 3000 on a
            // single 1920-wide monitor falls back to the defaults.
            if (IsScreenArea(_appStateVault.MainWindowState.Top, _appStateVault.MainWindowState.Left, _appStateVault.MainWindowState.Height, _appStateVault.MainWindowState.Width))
            {
                // Each assignment fires its On…Changed hook, which writes the same value back into
                // the vault.
                Top = _appStateVault.MainWindowState.Top;
                Left = _appStateVault.MainWindowState.Left;
                Height = _appStateVault.MainWindowState.Height;
                Width = _appStateVault.MainWindowState.Width;
            }
            else
            {
                // The defaults also pass through the hooks, so the vault is corrected to 100, 100,
                // 1024×768.
                Top = DefaultPosition;
                Left = DefaultPosition;
                Height = DefaultHeight;
                Width = DefaultWidth;
            }

            // Applied after the bounds, so the normal bounds are already set. When not maximized,
            // WindowState is left as it is.
            if (_appStateVault.MainWindowState.Maximized)
            {
                WindowState = WindowState.Maximized;
            }

            // Any failure here, not just a timeout, shows the error box and lets loading go on.
            using var cts = new CancellationTokenSource(_timeoutMilliseconds);
            try
            {
                await _projectsVault.RefreshWordDBAsync(cts.Token).ConfigureAwait(true);
            }
            catch (Exception ex)
            {
                _messageBoxService.ShowError(Resources.Message_FailedRefreshWordDB);
                _logger.LogError(ex, "Building the word database timed out.");
            }

            // Runs even when the refresh failed.
            _projectDataHandlerProxy.OpenLastUsed();
            await ShowStartupMessagesAsync().ConfigureAwait(true);
        }

        /// <summary>
        /// Handles the Closed event of the window.
        /// </summary>
        [RelayCommand]
        private static void WindowClosed()
        { }

        private void UpdateTitle()
        {
            // For example, "Cell1" gives "Cell1 - ORiN3 Configurator", while a null, empty or
            // whitespace name gives only the application name.
            var projectName = _projectsVault.GetCurrentProject().Name;
            var projectNameWithSeparator = string.IsNullOrWhiteSpace(projectName) ? string.Empty : projectName + " - ";
            Title = projectNameWithSeparator + "ORiN3 Configurator";
        }

        /// <summary>
        /// Only each Value is kept in the dock control state. It reaches disk when
        /// SaveUserFileAsync writes the vault.
        /// </summary>
        private void SetDistance(SplitterDistance left, SplitterDistance right, SplitterDistance top, SplitterDistance bottom)
        {
            _appStateVault.MainWindowState.DockControlState.SetLeftSplitterDistance(left.Value);
            _appStateVault.MainWindowState.DockControlState.SetRightSplitterDistance(right.Value);
            _appStateVault.MainWindowState.DockControlState.SetTopSplitterDistance(top.Value);
            _appStateVault.MainWindowState.DockControlState.SetBottomSplitterDistance(bottom.Value);
        }

        private bool IsScreenArea(double top, double left, double height, double width)
        {
            // The doubles are truncated toward zero by the casts, for example 100.7 becomes 100.
            // Rectangle takes x, y, width, height, hence left before top.
            return Galvolix.CommonUtilities.Windows.Screen.ScreenBoundsValidator.IsWindowWithinScreenBounds(
                new System.Drawing.Rectangle((int)left, (int)top, (int)width, (int)height),
                this.ScreenProvider.AllWorkingAreas);
        }

        private async Task SaveUserFileAsync()
        {
            var currentFile = _applicationSetting.GetStateFileInfo();
            // The temp file sits beside the state file with the same base name and a ".temp"
            // extension, for example "state.json" gives "state.temp".
            var tempFile = _fileSystem.FileInfo.New(_fileSystem.Path.Combine(currentFile.Directory.FullName, _fileSystem.Path.GetFileNameWithoutExtension(currentFile.Name) + ".temp"));
            try
            {
                // If writing the temp file failed or timed out, the current state file is left
                // untouched.
                if (!await CreateUserFileAsync(tempFile).ConfigureAwait(true))
                {
                    return;
                }

                // The existing file is replaced by the move, so a state file stays on disk throughout.
                _fileSystem.File.Move(tempFile.FullName, currentFile.FullName, true);
            }
            finally
            {
                // Removes a leftover temp file after a failed or cancelled write. After a
                // successful move the file is gone, so this does nothing.
                await DeleteFileIfExistsAsync(tempFile).ConfigureAwait(true);
            }
        }

        private async Task ShowStartupMessagesAsync()
        {
            var dispatcher = Application.Current?.Dispatcher;
            if (dispatcher is not null)
            {
                // Waiting at ContextIdle lets the pending loading and rendering work run first, so
                // the boxes appear over a finished window. Without an Application the wait is
                // skipped.
                await dispatcher.InvokeAsync(() => { }, System.Windows.Threading.DispatcherPriority.ContextIdle);
            }

            // Messages are shown one after another in the order the startup result gives them.
            foreach (var message in _applicationStartupResult.Messages)
            {
                switch (message.Level)
                {
                    case ApplicationStartupMessageLevel.Information:
                        _messageBoxService.ShowInformation(message.Message);
                        break;

                    case ApplicationStartupMessageLevel.Warning:
                        _messageBoxService.ShowWarning(message.Message);
                        break;

                    case ApplicationStartupMessageLevel.Error:
                        _messageBoxService.ShowError(message.Message);
                        break;

                    // Levels not matched above use the plain Show.
                    default:
                        _messageBoxService.Show(message.Message);
                        break;
                }
            }
        }

        /// <summary>
        /// Returns true only when the save completed. Every failure is logged and turned into
        /// false, so callers never see an exception from the save.
        /// </summary>
        private async Task<bool> CreateUserFileAsync(IFileInfo file)
        {
            using var cts = new CancellationTokenSource(_timeoutMilliseconds);
            try
            {
                await _appStateDataHandler.SaveAppStateAsync(file, cts.Token).ConfigureAwait(true);
                return true;
            }
            catch (OperationCanceledException) when (cts.IsCancellationRequested)
            {
                _logger.LogError("The saving of the AppState file was canceled due to a timeout.");
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Failed to save AppState file.");
            }

            return false;
        }

        private static async Task DeleteFileIfExistsAsync(IFileInfo file)
        {
            // With no file present there is nothing to delete, so an already-moved temp file is
            // skipped.
            if (file.Exists)
            {
                await file.SafeDeleteAsync().ConfigureAwait(true);
            }
        }

        /// <summary>
        /// Each geometry hook closes the popup, since its placement would no longer match the
        /// window, and mirrors the value into the vault.
        /// </summary>
        partial void OnWidthChanged(double value)
        {
            this.PopupOpened = false;
            _appStateVault.MainWindowState.SetWidth(value);
        }

        partial void OnHeightChanged(double value)
        {
            this.PopupOpened = false;
            _appStateVault.MainWindowState.SetHeight(value);
        }

        partial void OnTopChanged(double value)
        {
            this.PopupOpened = false;
            _appStateVault.MainWindowState.SetTop(value);
        }

        partial void OnLeftChanged(double value)
        {
            this.PopupOpened = false;
            _appStateVault.MainWindowState.SetLeft(value);
        }

        partial void OnWindowStateChanged(WindowState value)
        {
            this.PopupOpened = false;
            // Only Maximized is stored as true. Minimized and Normal are both saved as not
            // maximized.
            _appStateVault.MainWindowState.SetMaximized(value == WindowState.Maximized);
        }
    }
}
