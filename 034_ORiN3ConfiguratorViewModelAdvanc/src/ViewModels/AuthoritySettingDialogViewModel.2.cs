/*
 * Shows the authority rules of each resource in a dialog and lets the user add, edit and remove
 * them. OnDialogOpened builds ResourceDataList from the dialog parameters, and the selected
 * resource decides which authorities AuthorityDataList exposes. Add and Edit open an
 * "AuthorityEditDialog"; its callback sends the result to the remote engine inside the busy dialog
 * and mirrors it locally only on success. Remove asks for confirmation, deletes on the engine,
 * then drops the local row and moves the selection. Each successful change sets _isUpdated, which
 * makes CanCloseDialog show a restart notice.
 */
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using Galvolix.CommonUtilities.Windows.Wpf.Windows;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Design.ORiN3.Configurator;
using Design.ORiN3.Configurator.Model.ORiN3s;
using Design.ORiN3.RemoteEngine.Internal.V1;
using ORiN3.Configurator.ViewModel.AdvancedSetting.Parameters;
using ORiN3.Configurator.ViewModel.AdvancedSetting.Properties;
using ORiN3.Provider.Config;
using Prism.Services.Dialogs;

namespace ORiN3.Configurator.ViewModel.AdvancedSetting.ViewModels;

internal partial class AuthoritySettingDialogViewModel : ObservableObject, IDialogAware
{
    private readonly IDialogService dialogService;
    private readonly IORiN3ConfiguratorBusyDialogService busyDialogService;
    private readonly IORiN3ConfiguratorMessageBoxService messageBoxService;
    private readonly IRemoteEngineGetter remoteEngineGetter;
    /// <summary>
    /// Used only to queue the first resource selection after the list is built.
    /// </summary>
    private readonly IDispatcherWrapper _dispatcher;

    [ObservableProperty]
    private bool _initialized;

    /// <summary>
    /// Changing this re-evaluates AddCommand and, through OnSelectedResourceItemChanged, refreshes
    /// AuthorityDataList.
    /// </summary>
    [ObservableProperty]
    [NotifyCanExecuteChangedFor(nameof(AddCommand))]
    private ResourceDataViewModel? _selectedResourceItem;

    /// <summary>
    /// -1 means no authority row is selected; RemoveCommand is enabled only at 0 or above.
    /// </summary>
    [ObservableProperty]
    [NotifyCanExecuteChangedFor(nameof(RemoveCommand))]
    private int _selectedAuthorizationIndex = -1;

    private string _password;
    /// <summary>
    /// Set after any successful add, edit or remove and read by CanCloseDialog.
    /// </summary>
    private bool _isUpdated;
    /// <summary>
    /// Starts empty and is replaced in OnDialogOpened; it is passed unchanged to the edit dialog by
    /// both Add and Edit.
    /// </summary>
    private IEnumerable<ORiN3ProviderConfig> _providerConfigs = Array.Empty<ORiN3ProviderConfig>();

    public AuthoritySettingDialogViewModel(
        IDialogService dialogService,
        IORiN3ConfiguratorBusyDialogService busyDialogService,
        IORiN3ConfiguratorMessageBoxService messageBoxService,
        IRemoteEngineGetter remoteEngineGetter,
        IDispatcherWrapper dispatcherWrapper)
    {
        this.dialogService = dialogService;
        this.busyDialogService = busyDialogService;
        this.messageBoxService = messageBoxService;
        this.remoteEngineGetter = remoteEngineGetter;
        _dispatcher = dispatcherWrapper;

        // An empty handler means the event always has at least one subscriber.
        this.RequestClose += (_) => { };
        this.ResourceDataList = new();
    }

    public event Action<IDialogResult>? RequestClose;

    public string Title => Resources.Title_AuthoritySetting;

    public ObservableCollection<ResourceDataViewModel> ResourceDataList { get; }
    /// <summary>
    /// Returns the selected resource's own collection, so adding to or removing from it changes
    /// that resource. With no selection, each read yields a new empty collection, and changes to it
    /// are not kept.
    /// </summary>
    public ObservableCollection<AuthorityDataViewModel> AuthorityDataList => this.SelectedResourceItem?.Authorities ?? new ObservableCollection<AuthorityDataViewModel>();

    /// <summary>
    /// The cap counts authorities across all resources, not just the selected one: with 40, 35 and
    /// 25 entries the total is 100 and Add is disabled.
    /// </summary>
    private bool CanAdd => (this.SelectedResourceItem is not null) && (this.ResourceDataList.Sum(x => x.Authorities.Count) < 100);

    private bool CanRemove => 0 <= this.SelectedAuthorizationIndex;

    /// <summary>
    /// Never blocks closing; it only informs the user when something was changed.
    /// </summary>
    public bool CanCloseDialog()
    {
        if (_isUpdated)
        {
            this.messageBoxService.ShowInformation(Resources.Message_RequiredToRestartProvider);
        }

        return true;
    }

    public void OnDialogOpened(IDialogParameters parameters)
    {
        var val = parameters.GetData<AuthoritySettingDialogParameter>();
        _password = val.Password;
        _providerConfigs = val.ProviderConfigs;

        foreach (var authResource in val.AuthResources)
        {
            var displayName = DisplayNameUtil.GetDisplayName(authResource.DisplayName);
            // Authorities are grouped by matching Name to the resource's Name; an authority whose
            // name matches no resource is not shown.
            var authorities = val.Authorities.Where(x => x.Name == authResource.Name);
            var item = new ResourceDataViewModel
            {
                Name = authResource.Name,
                DisplayName = displayName,
                CanSelectTarget = authResource.CanSelectTarget,
                ConditionSources = authResource.Conditions,
            };

            foreach (var auth in authorities)
            {
                var authItem = new AuthorityDataViewModel
                {
                    Id = auth.Id,
                    Name = auth.Name,
                    Effect = auth.ActionType,
                    Comment = auth.Comment,
                };
                // Condition types are kept as strings here and parsed back with Enum.Parse before
                // being sent to the engine.
                authItem.Conditions.AddRange(auth.Conditions.Select(x => new AuthConditionData(x.Name, x.Type.ToString(), x.Value)));
                // An authority with no targets, or with at least one Engine target, counts as
                // Engine-wide. For example, targets [Provider, Engine] give Engine, and [Provider,
                // Provider] give Provider.
                if (auth.Targets.Length == 0 || auth.Targets.Any(x => x.Type == AuthorityTargetType.Engine))
                {
                    authItem.TargetType = AuthorityTargetType.Engine;
                }
                else
                {
                    authItem.TargetType = AuthorityTargetType.Provider;
                }

                authItem.Targets.AddRange(auth.Targets.Select(x => new AuthTargetData(x.Name, x.Type.ToString())));
                item.Authorities.Add(authItem);
            }

            this.ResourceDataList.Add(item);
        }

        // Setting the selection raises AddCommand's can-execute change and the AuthorityDataList
        // notification; it is queued through the dispatcher wrapper rather than set inline.
        _dispatcher.InvokeAsync(() =>
        {
            this.SelectedResourceItem = this.ResourceDataList.FirstOrDefault();
        });
    }

    public void OnDialogClosed()
    {
    }

    [RelayCommand(CanExecute = nameof(CanAdd))]
    private void Add()
    {
        if (this.SelectedResourceItem == null)
        {
            return;
        }

        // The same four keys are sent by Edit, which adds "AuthData" for the entry being changed.
        var param = new DialogParameters
        {
            { "DisplayName", this.SelectedResourceItem.DisplayName },
            { "CanSelectTarget", this.SelectedResourceItem.CanSelectTarget },
            { "ConditionSources", this.SelectedResourceItem.ConditionSources },
            { "ORiN3ProviderConfig", _providerConfigs },
        };
        // OnAddedAuth receives the dialog result and does the engine call and local insert.
        this.dialogService.ShowDialog("AuthorityEditDialog", param, this.OnAddedAuth, "ModalWindow");
        // Re-checks CanAdd, since a successful add moves the total toward the 100 cap.
        this.AddCommand.NotifyCanExecuteChanged();
    }

    [RelayCommand(CanExecute = nameof(CanRemove))]
    private void Remove()
    {
        const MessageBoxResult targetResult = MessageBoxResult.Yes;
        // Any answer other than Yes leaves the list untouched.
        if (this.messageBoxService.ShowWarning(Resources.Message_RemoveSetting, MessageBoxButton.YesNo) != targetResult)
        {
            return;
        }

        // Captured before the busy work so the deletion and the later selection use the row chosen
        // at confirmation.
        var currentIndex = this.SelectedAuthorizationIndex;
        // With showErrorMessage false, a failure is reported below through an Abort result that
        // carries the exception.
        var result = this.busyDialogService.Show(async (cancellationToken) =>
        {
            using var remoteEngine = await this.remoteEngineGetter.GetAsync(cancellationToken).ConfigureAwait(false);
            await remoteEngine.DeleteAuthorityAsync(AuthorityDataList[currentIndex].Id, cancellationToken).ConfigureAwait(false);
        }, showErrorMessage: false);

        // Cancel leaves everything as is, Abort shows the error, and any other result counts as
        // success.
        switch (result.Result)
        {
            case ButtonResult.Cancel:
                return;
            case ButtonResult.Abort:
                var ex = result.Parameters.GetData<Exception>();
                this.messageBoxService.ShowError(Resources.Message_AuthDeleteFailed, ex);
                return;
            default:
                // The local row is removed only after the engine deletion has succeeded.
                AuthorityDataList.RemoveAt(this.SelectedAuthorizationIndex);
                // Keeps the same index if a row still exists there, else selects the last row,
                // else -1. With 3 rows, removing index 2 selects 1; removing index 0 keeps 0;
                // removing the only row gives -1.
                this.SelectedAuthorizationIndex = currentIndex < AuthorityDataList.Count ? currentIndex : AuthorityDataList.Count > 0 ? AuthorityDataList.Count - 1 : -1;
                _isUpdated = true;
                this.AddCommand.NotifyCanExecuteChanged();
                break;
        }
    }

    [RelayCommand()]
    private void Edit(AuthorityDataViewModel selectedAuth)
    {
        // A separate AuthData is handed to the dialog; selectedAuth itself changes only in
        // OnEditedAuth after the engine update succeeds.
        var data = new AuthData()
        {
            Id = selectedAuth.Id,
            Name = selectedAuth.Name,
            ActionType = selectedAuth.Effect,
            TargetType = selectedAuth.TargetType,
            Comment = selectedAuth.Comment,
        };
        data.Conditions.AddRange(selectedAuth.Conditions);
        data.Targets.AddRange(selectedAuth.Targets);

        // Edit relies on a resource being selected.
        var param = new DialogParameters
        {
            { "DisplayName", this.SelectedResourceItem!.DisplayName },
            { "CanSelectTarget", this.SelectedResourceItem.CanSelectTarget },
            { "ConditionSources", this.SelectedResourceItem.ConditionSources },
            { "ORiN3ProviderConfig", _providerConfigs },
            { "AuthData", data },
        };
        // The closure carries selectedAuth so the callback knows which row to update.
        this.dialogService.ShowDialog("AuthorityEditDialog", param, (dialogResult) =>
        {
            this.OnEditedAuth(dialogResult, selectedAuth);
        }, "ModalWindow");
    }

    private void OnAddedAuth(IDialogResult dialogResult)
    {
        // A dialog closed without OK changes nothing.
        if (dialogResult.Result != ButtonResult.OK)
        {
            return;
        }

        var resultData = dialogResult.Parameters.GetValue<AuthData>(nameof(AuthData));
        // Filled inside the busy work with the ID the engine returns, then stored on the new local
        // entry.
        var resultAuthId = string.Empty;
        var result = this.busyDialogService.Show(async (cancellationToken) =>
        {
            using var remoteEngine = await this.remoteEngineGetter.GetAsync(cancellationToken).ConfigureAwait(false);
            // The authority takes the selected resource's Name. An Engine target type sends a
            // single unnamed Engine target; otherwise each chosen target is sent as a Provider
            // target by name.
            resultAuthId = await remoteEngine.AddAuthorityAsync(
                new AuthAuthority()
                {
                    Name = SelectedResourceItem!.Name,
                    Effect = resultData.ActionType,
                    Comment = resultData.Comment,
                    Conditions = resultData.Conditions.Select(x => new AuthCondition() { Name = x.Name, Type = Enum.Parse<ConditionType>(x.Type), Value = x.Value }).ToArray(),
                    Targets = resultData.TargetType == AuthorityTargetType.Engine
                            ? new IAuthorityTarget[] { new AuthTarget() { Type = AuthorityTargetType.Engine } }
                            : resultData.Targets.Select(x => new AuthTarget() { Name = x.Name, Type = AuthorityTargetType.Provider }).ToArray(),
                },
                cancellationToken).ConfigureAwait(false);
        }, showErrorMessage: false);

        switch (result.Result)
        {
            case ButtonResult.Cancel:
                return;
            case ButtonResult.Abort:
                var ex = result.Parameters.GetData<Exception>();
                this.messageBoxService.ShowError(Resources.Message_AuthAddFailed, ex);
                return;
            default:
                // Built from the dialog data plus the engine-assigned ID.
                var authItem = new AuthorityDataViewModel
                {
                    Id = resultAuthId,
                    Name = SelectedResourceItem!.Name,
                    Effect = resultData.ActionType,
                    TargetType = resultData.TargetType,
                    Comment = resultData.Comment,
                };
                authItem.Conditions.AddRange(resultData.Conditions);
                authItem.Targets.AddRange(resultData.Targets);

                AuthorityDataList.Add(authItem);
                // Notifies the bound view that AuthorityDataList changed after the add.
                this.OnPropertyChanged(nameof(AuthorityDataList));
                _isUpdated = true;
                break;
        }
    }

    private void OnEditedAuth(IDialogResult dialogResult, AuthorityDataViewModel selectedAuth)
    {
        if (dialogResult.Result != ButtonResult.OK)
        {
            return;
        }

        // Id and Name come from the AuthData that Edit sent, which identify the record on the
        // engine.
        var resultData = dialogResult.Parameters.GetValue<AuthData>(nameof(AuthData));
        var result = this.busyDialogService.Show(async (cancellationToken) =>
        {
            using var remoteEngine = await this.remoteEngineGetter.GetAsync(cancellationToken).ConfigureAwait(false);
            // Targets are built the same way as in OnAddedAuth: one unnamed Engine target, or each
            // chosen target as a named Provider target.
            await remoteEngine.UpdateAuthorityAsync(
                new AuthAuthority()
                {
                    Id = resultData.Id,
                    Name = resultData.Name,
                    Effect = resultData.ActionType,
                    Comment = resultData.Comment,
                    Conditions = resultData.Conditions.Select(x => new AuthCondition() { Name = x.Name, Type = Enum.Parse<ConditionType>(x.Type), Value = x.Value }).ToArray(),
                    Targets = resultData.TargetType == AuthorityTargetType.Engine
                            ? new IAuthorityTarget[] { new AuthTarget() { Type = AuthorityTargetType.Engine } }
                            : resultData.Targets.Select(x => new AuthTarget() { Name = x.Name, Type = AuthorityTargetType.Provider }).ToArray(),
                },
                 cancellationToken).ConfigureAwait(false);
        }, showErrorMessage: false);

        switch (result.Result)
        {
            case ButtonResult.Cancel:
                return;
            case ButtonResult.Abort:
                var ex = result.Parameters.GetData<Exception>();
                this.messageBoxService.ShowError(Resources.Message_AuthUpdateFailed, ex);
                return;
            default:
                // Only Effect, TargetType, Comment, Conditions and Targets are copied back; Id and
                // Name keep their values.
                selectedAuth.Effect = resultData.ActionType;
                selectedAuth.TargetType = resultData.TargetType;
                selectedAuth.Comment = resultData.Comment;
                selectedAuth.Conditions.Clear();
                selectedAuth.Conditions.AddRange(resultData.Conditions);
                // Called after the conditions are refilled; OnTargetChanged is called the same way
                // after the targets are refilled.
                selectedAuth.OnConditionChanged();
                selectedAuth.Targets.Clear();
                selectedAuth.Targets.AddRange(resultData.Targets);
                selectedAuth.OnTargetChanged();
                this.OnPropertyChanged(nameof(AuthorityDataList));
                _isUpdated = true;
                break;
        }
    }

    [RelayCommand()]
    partial void OnSelectedResourceItemChanged(ResourceDataViewModel? value)
    {
        // AuthorityDataList is a computed property, so it is not refreshed unless this change is
        // raised by hand.
        this.OnPropertyChanged(nameof(AuthorityDataList));
    }

    /// <summary>
    /// Carries the data for AddAuthorityAsync and UpdateAuthorityAsync. On add, Id is not set and
    /// keeps its empty default.
    /// </summary>
    private class AuthAuthority : IAuthority
    {
        public string Id { get; set; } = string.Empty;

        public string Name { get; set; } = string.Empty;

        public Dictionary<string, string> DisplayName => throw new NotImplementedException();

        public ActionType Effect { get; set; }

        public IAuthorityTarget[] Targets { get; set; } = Array.Empty<IAuthorityTarget>();

        public IAuthorityCondition[] Conditions { get; set; } = Array.Empty<IAuthorityCondition>();

        public string Comment { get; set; } = string.Empty;
    }

    /// <summary>
    /// Carries one condition, with its Type already parsed from the string form the view models
    /// use.
    /// </summary>
    private class AuthCondition : IAuthorityCondition
    {
        public string Name { get; set; } = string.Empty;

        public ConditionType Type { get; set; }

        public string Value { get; set; } = string.Empty;
    }

    /// <summary>
    /// Carries one target; Engine targets are sent with an empty Name.
    /// </summary>
    private class AuthTarget : IAuthorityTarget
    {
        public string Name { get; set; } = string.Empty;

        public AuthorityTargetType Type { get; set; }
    }
}
