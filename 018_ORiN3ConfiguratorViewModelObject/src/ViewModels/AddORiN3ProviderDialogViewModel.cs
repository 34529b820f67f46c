/*
 * Backs a Prism dialog that lists the ORiN3 providers that can be added, lets the user filter and
 * pick one and give it a name, and returns a new root object for it. On open, a background task
 * reads the provider cache with a 30-second limit and keeps the highest version for each unique
 * id, sorted by name. It adds the results through the dispatcher, then always appends an "Empty"
 * entry and selects the first entry. Search text sets each entry's Visible flag and moves the
 * selection, and each selection change refills Name. Add creates the root object through the
 * projects vault and closes with OK, passing it under the key "IORiN3RootObjectData".
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Design.ORiN3.Configurator;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.Project;
using Design.ORiN3.Configurator.Model.ORiN3s;
using ORiN3.Configurator.ViewResource.Icons;
using ORiN3.Provider.Config;
using Prism.Services.Dialogs;
using System.Collections.ObjectModel;
using System.Windows.Media;

namespace ORiN3.Configurator.ViewModel.ObjectConfiguration.ViewModels;

public partial class AddORiN3ProviderDialogViewModel : ObservableObject, IDialogAware
{
    private readonly IProjectsVault projectsVault;
    private readonly IAvailableProvidersStore availableProvidersStore;
    private readonly IDispatcherWrapper dispatcherWrapper;

    [ObservableProperty] private string _searchText;
    [ObservableProperty] private bool _showListMessage;
    [ObservableProperty] private string _additionalNotification;
    [ObservableProperty] private string _additionalNotificationDetail;
    [ObservableProperty] private string _listMessage;

    [ObservableProperty]
    [NotifyCanExecuteChangedFor(nameof(AddCommand))]
    private ProviderData? _selected;

    [ObservableProperty]
    [NotifyCanExecuteChangedFor(nameof(AddCommand))]
    private string _name;

    public AddORiN3ProviderDialogViewModel(
        IProjectsVault projectsVault,
        IAvailableProvidersStore availableProvidersStore,
        IDispatcherWrapper dispatcherWrapper)
    {
        this.projectsVault = projectsVault;
        this.availableProvidersStore = availableProvidersStore;
        this.dispatcherWrapper = dispatcherWrapper;

        _searchText = string.Empty;
        _additionalNotification = string.Empty;
        _additionalNotificationDetail = string.Empty;
        _listMessage = string.Empty;
        _name = string.Empty;

        // Starts as a no-op handler so invoking it before Prism subscribes does nothing.
        RequestClose = (e) => { };
        Providers = new ObservableCollection<ProviderData>();
    }

    public event Action<IDialogResult>? RequestClose;

    /// <summary>
    /// AddCommand re-checks this whenever Selected or Name changes, through the
    /// NotifyCanExecuteChangedFor attributes.
    /// </summary>
    private bool CanAdd => Selected is not null && !string.IsNullOrWhiteSpace(Name);

    public string Title => Properties.Resources.DisplayName_AddProviderDialog;

    public ObservableCollection<ProviderData> Providers { get; }

    public bool CanCloseDialog() => true;

    public void OnDialogClosed()
    {
    }

    public void OnDialogOpened(IDialogParameters parameters)
    {
        var rootObjectIcon = IconStore.GetIcon(IconKind.ProviderRootObject);

        ShowListMessage = true;
        ListMessage = Properties.Resources.LoadingMessage;

        // The ContinueWith clears the loading message once the task finishes, whether loading
        // succeeded or failed.
        Task.Run(async () =>
        {
            try
            {
                using var ctx = new CancellationTokenSource();
                // When the timeout fires, the await throws, and the catch block reports it like
                // any other failure.
                ctx.CancelAfter(TimeSpan.FromSeconds(30));

                var avaiableProviders = await availableProvidersStore.GetCacheAsync(ctx.Token).ConfigureAwait(false);
                // Configs without a UniqueId or Version are dropped. Within each id, versions are
                // compared as NuGet versions, so "1.10.0" is kept over "1.2.0". An unparseable
                // version counts as 0.0.0.
                var providerRecords = avaiableProviders
                    .Select(it => it.ProviderConfig)
                    .Where(it => it.UniqueId is not null && it.Version is not null)
                    .GroupBy(item => item.UniqueId!)
                    .Select(g => g.OrderBy(item => NuGet.Versioning.NuGetVersion.TryParse(item.Version, out var ver) ? ver : new NuGet.Versioning.NuGetVersion(0, 0, 0)).Last())
                    .Select(it => new ProviderData(rootObjectIcon, it.ActualProviderName ?? "Unknown", it.GetComment(), it.Author ?? Properties.Resources.UnknownValue, it.UniqueId!, it.Version!))
                    .OrderBy(it => it.Name);

                // The query is deferred, so it is evaluated when it is enumerated inside this
                // dispatcher call.
                dispatcherWrapper.Invoke(() =>
                {
                    Providers.AddRange(providerRecords);
                });
            }
            catch(Exception ex)
            {
                dispatcherWrapper.Invoke(() =>
                {
                    AdditionalNotification = Properties.Resources.MessageFailedToGetProviderInfo;
                    AdditionalNotificationDetail = ex.Message;
                });
            }
            finally
            {
                // Runs even after a failure, so Providers has at least one entry and First() below
                // cannot throw. The selection becomes the alphabetically first provider, or this
                // entry when none loaded.
                var emptyData = new ProviderData(rootObjectIcon, "Empty", Properties.Resources.Description_EmptyData, string.Empty, string.Empty, string.Empty);

                dispatcherWrapper.Invoke(() =>
                {
                    Providers.Add(emptyData);
                    Selected = Providers.First();
                });
            }
        }).ContinueWith(e => ShowListMessage = false);
    }

    [RelayCommand]
    private void ClearSearchText()
    {
        SearchText = string.Empty;
    }

    [RelayCommand(CanExecute = nameof(CanAdd))]
    private void Add()
    {
        // Selected is non-null here because CanAdd gates the command. The provider id and version
        // are copied onto the new root object after it is created.
        IORiN3RootObjectData rootData = projectsVault.GetORiN3Objects().CreateRootObject(Name);
        rootData.ProviderId = Selected!.ProviderId;
        rootData.Version = Selected.Version;

        var para = new DialogParameters
        {
            { "IORiN3RootObjectData", rootData }
        };

        this.RequestClose?.Invoke(new DialogResult(ButtonResult.OK, para));
    }

    [RelayCommand]
    private void Cancel()
    {
        this.RequestClose?.Invoke(new DialogResult(ButtonResult.Cancel, new DialogParameters()));
    }

    partial void OnSearchTextChanged(string value)
    {
        foreach (var it in Providers)
        {
            // Matching is a case-insensitive substring test on four fields. An empty search makes
            // every entry visible, since every string contains "".
            it.Visible = it.Name.Contains(value.ToLower(), StringComparison.OrdinalIgnoreCase)
            || it.Description.Contains(value.ToLower(), StringComparison.OrdinalIgnoreCase)
            || it.Author.Contains(value.ToLower(), StringComparison.OrdinalIgnoreCase)
            || it.ProviderId.Contains(value.ToLower(), StringComparison.OrdinalIgnoreCase);
        }

        var visibles = Providers.Where(it => it.Visible);
        // Keeps the current selection if it is still visible, otherwise takes the first visible
        // entry, or null if none. For example, with A, B and C visible: if B is selected, both A
        // and B match and the last match, B, is kept; if the selection is hidden, only A matches.
        Selected = visibles.LastOrDefault(it => it == visibles.First() || it == Selected);

        if (visibles.Any())
        {
            ShowListMessage = false;
        }
        else
        {
            ShowListMessage = true;
            ListMessage = Properties.Resources.Message_NoProvidersToAdd;
        }
    }

    partial void OnSelectedChanged(ProviderData? value)
    {
        // Each new selection overwrites any typed name, for example "My Provider" becomes
        // "MyProvider". A null selection leaves Name unchanged.
        Name = value?.Name.Replace(" ", "") ?? Name;
    }

    public partial class ProviderData : ObservableRecipient
    {
        /// <summary>
        /// Starts true so every entry shows until the search filter hides it.
        /// </summary>
        [ObservableProperty] private bool _visible;
        [ObservableProperty] private ImageSource _icon;
        [ObservableProperty] private string _name;
        [ObservableProperty] private string _description;
        [ObservableProperty] private string _author;
        [ObservableProperty] private string _providerId;
        [ObservableProperty] private string _version;

        public ProviderData(ImageSource icon, string name, string description, string author, string providerId, string version)
        {
            _visible = true;
            _icon = icon;
            _name = name;
            _description = description;
            _author = author;
            _providerId = providerId;
            _version = version;
        }
    }
}
