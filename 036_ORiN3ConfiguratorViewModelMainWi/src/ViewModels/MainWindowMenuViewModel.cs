/*
 * Backs the main window's menu with commands: it forwards project file actions to the project
 * handler proxy, opens docking panels and dialogs, resets the window layout, and opens the local
 * configurator manual or the remote engine and provider manuals in the shell. The list of recently
 * used projects is rebuilt from the app state vault when the object is constructed and again
 * whenever a RecentlyUsedProjectCollectionChangedMessage arrives. The remote manual commands run
 * their URI lookup under the busy dialog. They read the lookup's outcome from the dialog result
 * and from a local variable that the lookup sets.
 */
using System.Globalization;
using System.IO.Abstractions;
using System.Linq;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Design.ORiN3.Configurator;
using Design.ORiN3.Configurator.Core.Base;
using Design.ORiN3.Configurator.Model.Data.App.AppState;
using Design.ORiN3.Configurator.Model.Data.Project.Monitoring.Data;
using Design.ORiN3.Configurator.Model.Project;
using Design.ORiN3.Configurator.Model.Persistence;
using Design.ORiN3.Configurator.Model.ORiN3s;
using Design.ORiN3.Configurator.ViewModel.Attach;
using Design.ORiN3.Configurator.ViewModel.Docking;
using Design.ORiN3.Configurator.ViewModel.Option;
using Design.ORiN3.Configurator.ViewModel.Version;
using Microsoft.Extensions.Logging;
using Galvolix.CommonUtilities.Windows.Docking.ViewModels;
using Galvolix.CommonUtilities.Windows.Docking.ViewModels.Messages;
using Galvolix.CommonUtilities.Windows.Docking.Models.Data.Creator;
using ORiN3.Configurator.ViewModel.Home.ViewModels;
using ORiN3.Configurator.ViewModel.ConfiguratorLog.ViewModels;
using ORiN3.Configurator.ViewModel.Monitor.ViewModels;
using ORiN3.Configurator.ViewModel.ObjectExplorer.ViewModels;
using ORiN3.Configurator.ViewModel.MainWindow.Messages;
using ORiN3.Configurator.ViewModel.MainWindow.Properties;
using Galvolix.CommonUtilities.Windows.Wpf.Windows;

namespace ORiN3.Configurator.ViewModel.MainWindow.ViewModels;

internal partial class MainWindowMenuViewModel : ObservableRecipientBase, IRecipient<RecentlyUsedProjectCollectionChangedMessage>
{
    private readonly IAppStateVault _appStateVault;
    private readonly Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.Project.IProjectsVault _projectsVault;
    private readonly IProjectDataHandlerProxy _projectDataHandlerProxy;
    private readonly IProjectDisplayStateBuilder _projectDisplayStateBuilder;
    private readonly IAttachmentService _attachmentService;
    private readonly IORiN3ConfiguratorMessageBoxService _messageBoxService;
    private readonly Galvolix.CommonUtilities.Windows.Docking.ViewModels.IDockingPanelControlService _dockingPanelControlService;
    private readonly IOptionDialogService _optionDialogService;
    private readonly IVersionInfoDialogService _versionInfoDialogService;
    private readonly IORiN3ConfiguratorBusyDialogService _busyDialogService;
    private readonly IRemoteEngineManualUriGetter _remoteEngineManualUriGetter;
    private readonly Galvolix.CommonUtilities.Windows.Docking.Models.Data.Creator.IDockingDataCreator _dockingDataCreator;
    private readonly IFileSystem _fileSystem;
    private readonly IDispatcherWrapper _dispatcherWrapper;

    /// <summary>
    /// The toolkit generates a RecentlyUsedProjectExists property from this field. It is set only
    /// by UpdateUsedProjects, right after the list.
    /// </summary>
    [ObservableProperty]
    private bool _recentlyUsedProjectExists;

    /// <summary>
    /// Starts as an empty array, so bindings never see null. Each update replaces the whole list,
    /// and that raises a change notification.
    /// </summary>
    [ObservableProperty]
    private IReadOnlyList<RecentlyUsedProjectItemViewModel> _recentlyUsedProjects = Array.Empty<RecentlyUsedProjectItemViewModel>();

    public MainWindowMenuViewModel(
          IMessenger messenger
        , IAppStateVault appStateVault
        , Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.Project.IProjectsVault projectsVault
        , IProjectDataHandlerProxy projectDataHandlerProxy
        , IProjectDisplayStateBuilder projectDisplayStateBuilder
        , IAttachmentService attachmentService
        , IORiN3ConfiguratorMessageBoxService messageBoxService
        , Galvolix.CommonUtilities.Windows.Docking.ViewModels.IDockingPanelControlService dockingPanelControlService
        , IOptionDialogService optionDialogService
        , IVersionInfoDialogService versionInfoDialogService
        , IORiN3ConfiguratorBusyDialogService busyDialogService
        , IRemoteEngineManualUriGetter remoteEngineManualUriGetter
        , Galvolix.CommonUtilities.Windows.Docking.Models.Data.Creator.IDockingDataCreator dockingDataCreator
        , IFileSystem fileSystem
        , IDispatcherWrapper dispatcherWrapper
        )
        : base(messenger)
    {
        _appStateVault = appStateVault;
        _projectsVault = projectsVault;
        _projectDataHandlerProxy = projectDataHandlerProxy;
        _projectDisplayStateBuilder = projectDisplayStateBuilder;
        _attachmentService = attachmentService;
        _messageBoxService = messageBoxService;
        _dockingPanelControlService = dockingPanelControlService;
        _optionDialogService = optionDialogService;
        _versionInfoDialogService = versionInfoDialogService;
        _busyDialogService = busyDialogService;
        _remoteEngineManualUriGetter = remoteEngineManualUriGetter;
        _dockingDataCreator = dockingDataCreator;
        _fileSystem = fileSystem;
        _dispatcherWrapper = dispatcherWrapper;

        // Fills the recent project list at construction, so the menu is populated before any
        // change message arrives.
        UpdateUsedProjects();
    }

    /// <summary>
    /// Rebuilds the whole recent project list rather than applying the message's change, so the
    /// menu always mirrors the vault.
    /// </summary>
    public void Receive(RecentlyUsedProjectCollectionChangedMessage message)
    {
        UpdateUsedProjects();
    }

    /// <summary>
    /// Each [RelayCommand] method gets a generated command named after it, such as NewCommand, for
    /// the menu to bind to.
    /// </summary>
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

    [RelayCommand]
    private void SaveAs()
    {
        _projectDataHandlerProxy.SaveAs();
    }

    [RelayCommand]
    private void Exit()
    {
        // Asks for the window to close through a message rather than closing it here, so whoever
        // receives the message decides how closing proceeds.
        Messenger.Send<MainWindowRequestedClosingMessage>();
    }

    [RelayCommand]
    private void ShowHome()
    {
        _dockingPanelControlService.Show<HomePanelViewModel>();
    }

    [RelayCommand]
    private void ShowObjectExplorer()
    {
        _dockingPanelControlService.Show<ObjectExplorerPanelViewModel>();
    }

    /// <summary>
    /// The command parameter is the monitor group number as text, e.g. "2" selects the group whose
    /// Index is 2.
    /// </summary>
    [RelayCommand]
    private void ShowMonitor(string indexStr)
    {
        var monitoringDataVault = _projectsVault.GetMonitoringDataVault();
        // int.Parse throws on text that is not an integer, so every binding must pass a numeric
        // string.
        var index = int.Parse(indexStr);
        // Looks for an existing group with this index. When none exists, the next lines create one
        // and register it in the vault, so the panel always has a group to show.
        var group = monitoringDataVault.MonitoringGroups.FirstOrDefault(group => group.Index == index);
        if (group is null)
        {
            group = monitoringDataVault.CreateMonitoringGroup(index);
            monitoringDataVault.AddMonitoringGroup(group);
        }
        // The group id goes through its string form because the docking data expects a Guid.
        // Guid.Parse throws if that string is not in a Guid format.
        var idString = group.Id.ToString()!;
        var dataIdInformation = _dockingDataCreator.CreateDataIdInformation(typeof(IMonitoringGroupId), Guid.Parse(idString));
        // The data id information tells the docking service which monitoring group the panel
        // shows.
        _dockingPanelControlService.Show<VariableMonitorPanelViewModel>([dataIdInformation]);
    }

    [RelayCommand]
    private void ShowEngineLog()
    {
        _dockingPanelControlService.Show<EngineLogPanelViewModel>();
    }

    [RelayCommand]
    private void ResetWindowLayout()
    {
        // Any result other than Yes or No falls out of the switch with no effect.
        switch (_messageBoxService.Show(Resources.Message_LayoutResetConfirmation, System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Question))
        {
            case System.Windows.MessageBoxResult.Yes:
                {
                    var projectDisplayStateVault = _projectsVault.GetProjectDisplayStateVault();
                    // Dock states are cleared in the display state vault before the display is
                    // told to reset, so the reset rebuilds from the cleared state.
                    projectDisplayStateVault.ResetDockStates();
                    // The method group resolves to the private CancellationToken overload below,
                    // which sends the reset message while the busy dialog is shown.
                    _busyDialogService.Show(ResetWindowLayout, true, null);
                }
                break;

            case System.Windows.MessageBoxResult.No:
                break;
        }
    }

    [RelayCommand]
    private void Attach()
    {
        _attachmentService.Attach();
    }

    [RelayCommand]
    private void Detach()
    {
        _attachmentService.Detach();
    }

    [RelayCommand]
    private void ShowOptionDialog()
    {
        _optionDialogService.Show();
    }

    [RelayCommand]
    private void ShowConfiguratorHelp()
    {
        // Walks from the current UI culture through its parents, e.g. ja-JP, then ja, then the
        // invariant culture. At each step it checks for an index.html in a folder named after the
        // culture.
        var cultureInfo = CultureInfo.CurrentUICulture;
        var fullPath = string.Empty;
        while (true)
        {
            var absolutePath = _fileSystem.Path.Combine(AppContext.BaseDirectory, "_Doc", "Manual", "Configurator", cultureInfo.Name, "index.html");
            if (_fileSystem.File.Exists(absolutePath))
            {
                fullPath = absolutePath;
            }

            // The invariant culture is its own parent, so this check is the loop's only exit.
            if (cultureInfo.Equals(CultureInfo.InvariantCulture))
            {
                break;
            }

            cultureInfo = cultureInfo.Parent;
        }

        // If no culture folder in the walk held a manual, it falls back to the English folder. If
        // that is missing too, it shows an error and opens nothing.
        if (string.IsNullOrEmpty(fullPath))
        {
            var enDocDir = _fileSystem.Path.Combine(AppContext.BaseDirectory, "_Doc", "Manual", "Configurator", "en", "index.html");
            if (_fileSystem.File.Exists(enDocDir))
            {
                fullPath = enDocDir;
            }
            else
            {
                _messageBoxService.ShowError(Resources.Message_NoConfiguratorManual);
                return;
            }
        }

        ShowManualHtml(fullPath);
    }

    [RelayCommand]
    private void ShowRemoteEngineHelp()
    {
        var targetMainHtml = string.Empty;
        // Runs the lookup under the busy dialog. The dialog result reports Cancel, Abort with the
        // thrown exception, or a normal finish.
        var result = _busyDialogService.Show(getTargetMainHtmlAsync, false, null);
        // A cancelled lookup is ignored without any message.
        if (result.Result == Prism.Services.Dialogs.ButtonResult.Cancel)
        {
            //No Operation
        }
        else if (result.Result == Prism.Services.Dialogs.ButtonResult.Abort)
        {
            // On Abort the exception from the lookup is stored in the result parameters and shown
            // with the warning. This includes the case where no connection destination exists.
            var exception = result.Parameters.GetData<Exception>();
            _messageBoxService.ShowWarning(Resources.Message_FailedGetManualUri, exception);
        }
        else if (string.IsNullOrEmpty(targetMainHtml))
        {
            // The lookup finished but produced no URI, so there is nothing to open.
            _messageBoxService.ShowWarning(Resources.Message_NoAvailableManualUri);
        }
        else
        {
            ShowManualHtml(targetMainHtml);
        }

        // A local function, so it can write targetMainHtml, which the caller checks once the busy
        // dialog returns.
        async Task getTargetMainHtmlAsync(CancellationToken cancellationToken)
        {
            // With no ORiN3 objects in the project there is nothing to ask for a manual. The
            // thrown exception surfaces through the Abort branch.
            if (!_projectsVault.GetORiN3Objects().GetORiN3s().Any())
            {
                throw new Exception(Resources.Message_NoConnectionDestination);
            }
            // ConfigureAwait(true) resumes on the captured context, so the assignment that follows
            // runs there.
            var remoteEngineManualIndexUri = await _remoteEngineManualUriGetter.GetRemoteEngineManualUriAsync(cancellationToken).ConfigureAwait(true);
            targetMainHtml = remoteEngineManualIndexUri;
        }
    }

    [RelayCommand]
    private void ShowProviderHelp()
    {
        var targetMainHtml = string.Empty;
        // Same flow as ShowRemoteEngineHelp, but it asks the getter for the provider manual index
        // URI.
        var result = _busyDialogService.Show(getTargetMainHtmlAsync, false, null);
        if (result.Result == Prism.Services.Dialogs.ButtonResult.Cancel)
        {
            //No Operation
        }
        else if (result.Result == Prism.Services.Dialogs.ButtonResult.Abort)
        {
            var exception = result.Parameters.GetData<Exception>();
            _messageBoxService.ShowWarning(Resources.Message_FailedGetManualUri, exception);
        }
        else if (string.IsNullOrEmpty(targetMainHtml))
        {
            _messageBoxService.ShowWarning(Resources.Message_NoAvailableManualUri);
        }
        else
        {
            ShowManualHtml(targetMainHtml);
        }

        // Local function that sets targetMainHtml for the checks above. It throws if the project
        // has no ORiN3 objects.
        async Task getTargetMainHtmlAsync(CancellationToken cancellationToken)
        {
            if (!_projectsVault.GetORiN3Objects().GetORiN3s().Any())
            {
                throw new Exception(Resources.Message_NoConnectionDestination);
            }
            var hostIndexUri = await _remoteEngineManualUriGetter.GetProviderManualIndexUriAsync(cancellationToken).ConfigureAwait(true);
            targetMainHtml = hostIndexUri;
        }
    }

    private void ShowManualHtml(string address)
    {
        // UseShellExecute lets the shell open either a local HTML path or a URI with its default
        // handler.
        var psi = new System.Diagnostics.ProcessStartInfo(address)
        {
            UseShellExecute = true
        };
        try
        {
            System.Diagnostics.Process.Start(psi);
        }
        catch (System.ComponentModel.Win32Exception ex)
        {
            // Only this one Win32 error code produces an error message. A Win32Exception with any
            // other code is caught and ignored without a message.
            if (ex.ErrorCode == -2147467259)
            {
                _messageBoxService.ShowError(Resources.Message_FailedToShowManual, ex);
            }
        }
        catch (Exception ex)
        {
            // Any non-Win32 failure to start the process is reported together with the exception.
            _messageBoxService.ShowError(Resources.Message_FailedToShowManual, ex);
        }
    }

    [RelayCommand]
    private void ShowVersionInfoDialog()
    {
        _versionInfoDialogService.ShowVersionInfoDialog();
    }

    private void UpdateUsedProjects()
    {
        // Property updates go through the dispatcher wrapper because this also runs from Receive,
        // whose calling thread this class does not control.
        _dispatcherWrapper.Invoke(() =>
        {
            // Wraps each stored project file path in an item view model. The handler proxy lets an
            // item open its project, and ToList fixes a snapshot of the vault's list.
            RecentlyUsedProjects = _appStateVault.RecentlyUsedProjects.Select(project =>
            {
                return new RecentlyUsedProjectItemViewModel(_projectDataHandlerProxy, project.ProjectFilePath, _fileSystem);
            })
            .ToList();
            // Derived from the new list, so it is false whenever the vault holds no recent
            // projects.
            RecentlyUsedProjectExists = RecentlyUsedProjects.Any();
        });
    }

    /// <summary>
    /// Runs under the busy dialog during a layout reset. It does no async work, so it returns a
    /// completed task and ignores the token.
    /// </summary>
    private Task ResetWindowLayout(System.Threading.CancellationToken cancellationToken)
    {
        // The handler of ResetDisplayRequestMessage rebuilds the display from the dock states that
        // were just cleared.
        Messenger.Send<ResetDisplayRequestMessage>(new ResetDisplayRequestMessage());
        return Task.CompletedTask;
    }
}
