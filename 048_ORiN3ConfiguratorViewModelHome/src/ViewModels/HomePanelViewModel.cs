/*
 * Drives the home panel: the New and Open commands go straight to the project data handler proxy,
 * and a list of up to five recently used projects is built from the app state vault. The list is
 * built in the constructor and rebuilt whenever a RecentlyUsedProjectCollectionChangedMessage
 * reaches Receive. Each item works out its display text from its path through the injected file
 * system and reopens that path when its command runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Abstractions;
using System.Linq;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Galvolix.CommonUtilities.Windows.Wpf.Docking.ViewModels.Bases;
using Design.ORiN3.Configurator.Model.Data.App.AppState;
using Design.ORiN3.Configurator.Model.Project;
using ORiN3.Configurator.ViewModel.Home.Properties;

namespace ORiN3.Configurator.ViewModel.Home.ViewModels
{
    public partial class HomePanelViewModel : DockItemPanelViewModelBase, IRecipient<RecentlyUsedProjectCollectionChangedMessage>
    {
        /// <summary>
        /// Caps the list length; for example, a vault holding 8 entries shows only its first 5, in
        /// the vault's order.
        /// </summary>
        private const int DisplayCount = 5;

        private readonly IAppStateVault _appStateVault;
        private readonly IProjectDataHandlerProxy _projectDataHandlerProxy;
        private readonly IFileSystem _fileSystem;

        /// <summary>
        /// Always replaced as a whole list, never changed in place, so the generated property
        /// raises its change notification on each rebuild; starts empty rather than null.
        /// </summary>
        [ObservableProperty] private IReadOnlyList<RecentlyUsedProjectItemViewModel> _recentlyUsedProjects = Array.Empty<RecentlyUsedProjectItemViewModel>();

        public HomePanelViewModel(IMessenger messenger, IAppStateVault appStateVault, IProjectDataHandlerProxy projectDataHandlerProxy, IFileSystem fileSystem) : base(messenger)
        {
            _appStateVault = appStateVault;
            _projectDataHandlerProxy = projectDataHandlerProxy;
            _fileSystem = fileSystem;
            Title = Resources.Title_Home;

            // Fills the list once here so it has entries before any change message arrives.
            UpdateUsedProjects();
        }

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

        public void Receive(RecentlyUsedProjectCollectionChangedMessage message)
        {
            UpdateUsedProjects();
        }

        private void UpdateUsedProjects()
        {
            // Take comes before Select so only the items shown get built; ToList captures the
            // vault's contents as they are at this moment.
            RecentlyUsedProjects = _appStateVault.RecentlyUsedProjects.Take(DisplayCount).Select(project =>
            {
                return new RecentlyUsedProjectItemViewModel(_projectDataHandlerProxy, project.ProjectFilePath, _fileSystem);
            }).ToList();
        }
    }

    public partial class RecentlyUsedProjectItemViewModel
    {
        private readonly string _projectFile;
        private readonly IProjectDataHandlerProxy _projectDataHandlerProxy;

        public string DisplayLocation { get; } = string.Empty;

        public RecentlyUsedProjectItemViewModel(IProjectDataHandlerProxy projectDataHandlerProxy, string path, IFileSystem fileSystem)
        {
            _projectDataHandlerProxy = projectDataHandlerProxy;
            _projectFile = path;
            DisplayFileName = fileSystem.Path.GetFileName(path);
            try
            {
                // If GetDirectoryName throws on a malformed path, or returns null, DisplayLocation
                // stays empty.
                DisplayLocation = fileSystem.Path.GetDirectoryName(path) ?? string.Empty;
            }
            catch { }

            // For example, "C:\work\a.proj" gives "a.proj (C:\work)"; with no directory only the
            // file name is shown, and a null file name becomes "".
            DisplayValue = string.IsNullOrEmpty(DisplayLocation) ? (DisplayFileName ?? "") : $"{DisplayFileName} ({DisplayLocation})";
        }

        public string DisplayValue { get; }
        public string DisplayFileName { get; }

        [RelayCommand]
        private void Open()
        {
            // Opens the path captured when this item was built, unlike the panel's Open, which
            // passes no path.
            _projectDataHandlerProxy.Open(_projectFile);
        }
    }
}
