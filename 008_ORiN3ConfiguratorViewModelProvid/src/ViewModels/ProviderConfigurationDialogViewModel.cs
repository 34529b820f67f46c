/*
 * Backs the provider-installation dialog, keeping the package list in step with the chosen package
 * source and three filter flags. The constructor seeds those values from the app-state vault.
 * OnDialogOpened starts the first list update as a task that OnDialogClosed later cancels and
 * awaits. Each later change to a filter or the selected source writes itself back to the vault and
 * starts a new update. Messenger messages then drive the UI state: an updating message clears the
 * notification, an updated message marks the list ready, and timeout or failure deactivates the
 * recipient.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Galvolix.CommonUtilities.Windows.Wpf.CommonDialog;
using Design.ORiN3.Configurator;
using Design.ORiN3.Configurator.Core.Base;
using Design.ORiN3.Configurator.Model.Data.App.AppState;
using Design.ORiN3.Configurator.Model.Packages;
using Design.ORiN3.Configurator.Model.Packages.Messages;
using ORiN3.Configurator.ViewModel.ProviderConfiguration.Messages;
using ORiN3.Configurator.ViewModel.ProviderConfiguration.Properties;
using ORiN3.Configurator.ViewModel.ProviderConfiguration.Services;
using Prism.Services.Dialogs;

namespace ORiN3.Configurator.ViewModel.ProviderConfiguration.ViewModels
{
    internal partial class ProviderConfigurationDialogViewModel : ObservableRecipientBase, IDialogAware, IRecipient<PackageCollectionUpdatingMessage>, IRecipient<PackageCollectionUpdatedMessage>, IRecipient<InstalledPackageCollectionFailedMessage>, IRecipient<InstalledPackageCollectionTimeoutMessage>, IRecipient<AdditionalNotificationRequestedShowMessage>, IRecipient<PackageSourcesChangedMessage>
    {
        private readonly IORiN3ConfiguratorCommonDialogService _commonDialogService;

        private readonly IPackageConfigurationHandler _packageConfigurationHandler;

        private readonly IProviderInstallationAgent _providerInstallationAgent;

        private readonly IProviderConfigurationDialogServiceInternal _providerConfigurationDialogService;

        private readonly IPackageSourceHandler _packageSourceHandler;

        private readonly IDispatcherWrapper _dispatcherWrapper;

        private readonly IAppStateVault _appStateVault;

        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(PackagesUpdatable))]
        private IPackageSource[] _packageSources;

        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(PackagesUpdatable))]
        private bool _packagesUpdated;

        [ObservableProperty]
        private bool _includePrerelease;

        [ObservableProperty]
        private bool _includeIncompatible;

        [ObservableProperty]
        private bool _includeNotInstalled;

        [ObservableProperty]
        private string _searchText;

        [ObservableProperty]
        private string _additionalNotification;

        [ObservableProperty]
        private string _additionalNotificationDetail;

        [ObservableProperty]
        private IPackageSource _selectedPackageSource;

        private readonly CancellationTokenSource _dialogOpeningTaskCts;

        public event Action<IDialogResult> RequestClose;

        internal Task DialogOpeningTask { get; set; }

        public ProviderConfigurationDialogViewModel(IMessenger messenger, IORiN3ConfiguratorCommonDialogService commonDialogService, IPackageConfigurationHandler packageConfigurationHandler, IProviderInstallationAgent providerInstallationAgent, IProviderConfigurationDialogServiceInternal providerConfigurationDialogService, IPackageSourceHandler packageSourceHandler, IDispatcherWrapper dispatcherWrapper, IAppStateVault appStateVault)
            : base(messenger)
        {
            _commonDialogService = commonDialogService;
            _packageConfigurationHandler = packageConfigurationHandler;
            _providerInstallationAgent = providerInstallationAgent;
            _providerConfigurationDialogService = providerConfigurationDialogService;
            _packageSourceHandler = packageSourceHandler;
            _dispatcherWrapper = dispatcherWrapper;
            _appStateVault = appStateVault;

            // Fields are assigned directly rather than through the generated properties, so none
            // of the On...Changed hooks run here and construction neither writes to the vault nor
            // starts a list update.
            _packageSources = _packageSourceHandler.GetSources(true).ToArray();
            _includePrerelease = _appStateVault.PackageSourceState.IncludePrerelease;
            _includeIncompatible = _appStateVault.PackageSourceState.IncludeIncompatible;
            // The vault stores the opposite flag: a stored ShowInstalledOnly of true gives
            // IncludeNotInstalled false, which every update call turns back into true with
            // !IncludeNotInstalled.
            _includeNotInstalled = !_appStateVault.PackageSourceState.ShowInstalledOnly;
            _searchText = string.Empty;
            _additionalNotification = string.Empty;
            _additionalNotificationDetail = string.Empty;
            // Picks the source whose name matches the saved one, ignoring case, and falls back to
            // the first source. It is null when there are no sources.
            _selectedPackageSource = _packageSourceHandler.GetSources(true).FirstOrDefault(x => string.Equals(x.Name, _appStateVault.PackageSourceState.Name, StringComparison.OrdinalIgnoreCase)) ?? _packageSourceHandler.GetSources(true).FirstOrDefault();
            // An empty handler means RequestClose can be raised without a null check.
            RequestClose = delegate
            {
            };
            // This source cancels itself after 60000 ms, that is, 60 seconds.
            _dialogOpeningTaskCts = new CancellationTokenSource(60000);
        }

        #region IDialogAware

        public string Title => Resources.Title_ProviderInstallation;

        /// <summary>
        /// Becomes true only once an updated message has arrived and there is at least one source.
        /// Both inputs carry NotifyPropertyChangedFor, so bindings re-read it whenever either
        /// changes.
        /// </summary>
        public bool PackagesUpdatable => PackagesUpdated && PackageSources.Length != 0;

        public void Receive(PackageCollectionUpdatingMessage message)
        {
            ClearNotification();
        }

        public void Receive(PackageCollectionUpdatedMessage message)
        {
            PackagesUpdated = true;
        }

        public void Receive(InstalledPackageCollectionTimeoutMessage message)
        {
            // Deactivates the recipient, the same step OnDialogClosed takes.
            IsActive = false;
        }

        public void Receive(InstalledPackageCollectionFailedMessage message)
        {
            IsActive = false;
        }

        public void Receive(AdditionalNotificationRequestedShowMessage message)
        {
            DisplayNotification(message.Message, message.DetailMessage);
        }

        public void Receive(PackageSourcesChangedMessage message)
        {
            // The previous selection is read before the UI-thread call so its name can be matched
            // against the rebuilt array.
            var prevSelected = SelectedPackageSource;
            // The bound collection and selection are replaced on the dispatcher thread, since the
            // message may arrive on another thread.
            _dispatcherWrapper.Invoke(() =>
            {
                PackageSources = _packageSourceHandler.GetSources(true).ToArray();
                // If the reselected source differs from the current one, the setter runs
                // OnSelectedPackageSourceChanged and a reload starts.
                SelectedPackageSource = PackageSources.FirstOrDefault(x => string.Equals(x.Name, prevSelected?.Name, StringComparison.OrdinalIgnoreCase)) ?? PackageSources.FirstOrDefault();
            });
        }

        public bool CanCloseDialog()
        {
            return true;
        }

        public void OnDialogOpened(IDialogParameters parameters)
        {
            // Set explicitly because the constructor's field assignment skipped the change hook
            // that normally does this.
            _packageSourceHandler.CurrentSource = SelectedPackageSource;
            // The task is kept so OnDialogClosed can await it. Cancellation is swallowed so that
            // awaiting it during close does not throw.
            DialogOpeningTask = Task.Run(async () =>
            {
                try
                {
                    // The third argument is the installed-only flag, the inverse of
                    // IncludeNotInstalled.
                    await _packageConfigurationHandler.UpdatePackageListAsync(IncludePrerelease, IncludeIncompatible, !IncludeNotInstalled).ConfigureAwait(continueOnCapturedContext: false);
                }
                catch (OperationCanceledException)
                {
                }
            });
        }

        public async void OnDialogClosed()
        {
            // 非アクティブ化
            Messenger.Send<DialogClosedMessage>();
            IsActive = false;

            _packageConfigurationHandler.Cancel();
            // 多重読込禁止のときにダイアログを開いた直後に閉じると例外が発生する
            _dialogOpeningTaskCts.Cancel();
            // The task is null if the dialog closed without OnDialogOpened having run.
            if (DialogOpeningTask != null)
            {
                await DialogOpeningTask.ConfigureAwait(continueOnCapturedContext: false);
            }
            // Cleared so a later close does not await a finished task again.
            DialogOpeningTask = null;
        }

        #endregion IDialogAware

        #region Commands

        [RelayCommand]
        private void ShowPackageSources()
        {
            _providerConfigurationDialogService.ShowPackageSourceListDialog();
        }

        [RelayCommand]
        private void ClearSearchText()
        {
            SearchText = string.Empty;
        }

        [RelayCommand]
        private void Upload()
        {
            // The filter limits the picker to .nupkg files. A cancelled dialog gives a false
            // Result, and nothing is installed.
            IFileDialogResult fileDialogResult = _commonDialogService.ShowOpenFileDialog("NuGet package file (*.nupkg)|*.nupkg", "", "");
            if (fileDialogResult.Result)
            {
                _providerInstallationAgent.Install(fileDialogResult.FileName);
            }
        }
        #endregion Commands

        #region Utility

        private void ClearNotification()
        {
            AdditionalNotification = string.Empty;
            AdditionalNotificationDetail = string.Empty;
        }

        private void DisplayNotification(string message, string detailMessage)
        {
            AdditionalNotification = message;
            AdditionalNotificationDetail = detailMessage;
        }
        #endregion

        #region Events

        partial void OnIncludePrereleaseChanged(bool value)
        {
            // パッケージリストを更新中オーバーレイを見えるようにする
            PackagesUpdated = false;
            _appStateVault.PackageSourceState.SetIncludePrerelease(value);
            // Fire-and-forget: PackagesUpdated stays false until a PackageCollectionUpdatedMessage
            // sets it back to true.
            _ = _packageConfigurationHandler.UpdatePackageListAsync(IncludePrerelease, IncludeIncompatible, !IncludeNotInstalled);
        }

        partial void OnIncludeIncompatibleChanged(bool value)
        {
            PackagesUpdated = false;
            _appStateVault.PackageSourceState.SetIncludeIncompatible(value);
            _ = _packageConfigurationHandler.UpdatePackageListAsync(IncludePrerelease, IncludeIncompatible, !IncludeNotInstalled);
        }

        partial void OnIncludeNotInstalledChanged(bool value)
        {
            PackagesUpdated = false;
            // Stored inverted, matching how the constructor read it.
            _appStateVault.PackageSourceState.SetShowInstalledOnly(!value);
            _ = _packageConfigurationHandler.UpdatePackageListAsync(IncludePrerelease, IncludeIncompatible, !IncludeNotInstalled);
        }

        partial void OnSearchTextChanged(string oldValue, string newValue)
        {
            // A change in case alone, such as "abc" to "ABC", is not broadcast because the
            // comparison ignores case.
            if (newValue.Equals(oldValue, StringComparison.InvariantCultureIgnoreCase))
            {
                return;
            }
            Messenger.Send(new SearchTextChangedMessage(newValue));
        }

        partial void OnSelectedPackageSourceChanged(IPackageSource value)
        {
            // Nullの場合Enable状態のパッケージソースがない状態なのでパッケージリストを更新しない
            if (value != null || PackageSources.Length == 0)
            {
                PackagesUpdated = false;
                _packageSourceHandler.CurrentSource = value;
                _appStateVault.PackageSourceState.SetName(value?.Name ?? string.Empty);
                _ = _packageConfigurationHandler.UpdatePackageListAsync(IncludePrerelease, IncludeIncompatible, !IncludeNotInstalled);
            }
        }
        #endregion
    }
}
