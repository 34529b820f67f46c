/*
 * Backs a dialog that lists package sources and lets the user add, edit and remove them before
 * saving the whole list. The list is filled from the package source handler when the dialog opens.
 * Add and edit go through the provider configuration edit dialog, and a null result leaves the
 * list unchanged. Edits stay in the observable collection until Confirm saves every item and
 * raises RequestClose with OK, while a sources-changed message reloads the list on the dispatcher.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Design.ORiN3.Configurator;
using Design.ORiN3.Configurator.Core.Base;
using Design.ORiN3.Configurator.Model.Packages;
using Design.ORiN3.Configurator.Model.Packages.Messages;
using ORiN3.Configurator.ViewModel.ProviderConfiguration.Properties;
using Prism.Services.Dialogs;

namespace ORiN3.Configurator.ViewModel.ProviderConfiguration.ViewModels
{
    internal partial class PackageSourceListDialogViewModel : ObservableRecipientBase, IDialogAware, IRecipient<PackageSourcesChangedMessage>
    {
        private readonly IORiN3ConfiguratorMessageBoxService _messageBoxService;
        private readonly IProviderConfigurationDialogServiceInternal _providerConfigurationDialogService;
        private readonly IPackageSourceHandler _packageSourceHandler;
        private readonly IDispatcherWrapper _dispatcherWrapper;

        /// <summary>
        /// The generated SelectedPackageSource property re-evaluates the remove command on every
        /// selection change, so removing is disabled while nothing is selected.
        /// </summary>
        [ObservableProperty]
        [NotifyCanExecuteChangedFor(nameof(RemovePackageSourceCommand))]
        private PackageSourceListBoxItemViewModel _selectedPackageSource;

        public PackageSourceListDialogViewModel(
            IMessenger messenger,
            IORiN3ConfiguratorMessageBoxService messageBoxService,
            IProviderConfigurationDialogServiceInternal providerConfigurationDialogService,
            IPackageSourceHandler packageSourceHandler,
            IDispatcherWrapper dispatcherWrapper)
            : base(messenger)
        {
            _messageBoxService = messageBoxService;
            _providerConfigurationDialogService = providerConfigurationDialogService;
            _packageSourceHandler = packageSourceHandler;
            _dispatcherWrapper = dispatcherWrapper;
            PackageSources = new ObservableCollection<PackageSourceListBoxItemViewModel>();
        }

        public event Action<IDialogResult>? RequestClose;

        public string Title => Resources.Title_PackageSourceListDialog;

        public ObservableCollection<PackageSourceListBoxItemViewModel> PackageSources { get; }

        /// <summary>
        /// Caps the list at 100 entries; each collection change refreshes the add command, so it
        /// disables at the limit and re-enables after a removal.
        /// </summary>
        public bool CanAddPackageSource => PackageSources.Count < 100;

        public bool CanRemovePackageSource => SelectedPackageSource is not null;

        //! Implementation of IDialogAware
        public void OnDialogOpened(IDialogParameters parameters)
        {
            // Subscribing before the initial fill means that fill also refreshes the add command's
            // state.
            PackageSources.CollectionChanged += OnPackageSourcesCollectionChanged;
            GeneratePackageSources();
        }

        //! Implementation of IDialogAware
        public bool CanCloseDialog()
        {
            return true;
        }

        //! Implementation of IDialogAware
        public void OnDialogClosed()
        {
            // Detaching here stops collection changes from touching the command after close, and
            // IsActive is cleared alongside it.
            PackageSources.CollectionChanged -= OnPackageSourcesCollectionChanged;
            IsActive = false;
        }

        private void OnPackageSourcesCollectionChanged(object? sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            OnPackageSourcesChanged();
        }

        [RelayCommand]
        private async Task ConfirmAsync()
        {
            using var cts = new CancellationTokenSource(30 * 1000); // must be called from a UI thread
            // Waits at most 30 seconds for the save; ConfigureAwait(true) resumes on the captured
            // context, and if the save throws, RequestClose is not raised.
            await _packageSourceHandler.SaveSourcesAsync(PackageSources.Select(x => x.ToPackageSource()), cts.Token).ConfigureAwait(true);
            RequestClose?.Invoke(new DialogResult(ButtonResult.OK));
        }

        [RelayCommand(CanExecute = nameof(CanAddPackageSource))]
        private void AddPackageSource()
        {
            // Opens the edit dialog with no source to edit plus all current sources; a non-null
            // result is appended and selected.
            var result = _providerConfigurationDialogService.ShowPackageSourceEditDialog(null, PackageSources.Select(x => x.ToPackageSource()));

            if (result is not null)
            {
                var addItem = new PackageSourceListBoxItemViewModel(result);
                PackageSources.Add(addItem);

                SelectedPackageSource = addItem;
            }
        }

        [RelayCommand(CanExecute = nameof(CanRemovePackageSource))]
        private void RemovePackageSource()
        {
            var index = PackageSources.IndexOf(SelectedPackageSource);

            PackageSources.Remove(SelectedPackageSource!);

            if (PackageSources.Any())
            {
                // Keeps the selection at the removed position, or the previous one if the last
                // item went: removing index 2 of three leaves two items, so 2 <= 2 selects index
                // 1.
                SelectedPackageSource = (PackageSources.Count <= index) ? PackageSources[index - 1] : PackageSources[index];
            }
        }

        [RelayCommand]
        private void EditPackageSource(PackageSourceListBoxItemViewModel targetPackageSource)
        {
            var packageSource = targetPackageSource.ToPackageSource();

            // The edited item is left out of the other sources given to the dialog, and on a
            // non-null result its name, URI and access token are updated in place.
            var result = _providerConfigurationDialogService.ShowPackageSourceEditDialog(packageSource, PackageSources.Except(new[] { targetPackageSource }).Select(x => x.ToPackageSource()));

            if (result is not null)
            {
                targetPackageSource.PackageSourceName = result.Name;
                targetPackageSource.PackageSourceUri = result.Source;
                targetPackageSource.AccessToken = result.AccessToken;
            }
        }

        private void GeneratePackageSources()
        {
            // Clearing and refilling replaces every entry, discarding any unsaved additions,
            // removals or edits.
            PackageSources.Clear();
            foreach (var item in _packageSourceHandler.GetSources(false))
            {
                PackageSources.Add(new PackageSourceListBoxItemViewModel(item));
            }
        }

        private void OnPackageSourcesChanged()
        {
            AddPackageSourceCommand.NotifyCanExecuteChanged();
        }

        //! Messenger.Recipient
        public void Receive(PackageSourcesChangedMessage message)
        {
            // The notice and the reload run through the dispatcher wrapper rather than directly on
            // the thread that delivered the message.
            _dispatcherWrapper.Invoke(() =>
            {
                _messageBoxService.ShowInformation(Resources.Message_SourceUpdated);
                GeneratePackageSources();
            });
        }
    }
}
