/*
 * Keeps the application's state in memory: main window placement and dock layout, recently used
 * projects, undo buffer sizes, tree and log panel limits, and package source choices. Each group
 * is one private implementation object owned by the vault and exposed through its interface.
 * Changes to the recently used list are announced with a
 * RecentlyUsedProjectCollectionChangedMessage on the injected messenger, so views can reload it.
 * The last used project is tracked apart from that list.
 */
using System;
using System.Collections.Generic;
using CommunityToolkit.Mvvm.Messaging;
using Design.ORiN3.Configurator.Model.Data.App.AppState;
using Galvolix.CommonUtilities.Windows.Docking.Models.Data.App;
using Galvolix.CommonUtilities.Windows.Docking.Models.Data.Creator;

namespace ORiN3.Configurator.Model.Data.App.AppState
{
    /// <summary>
    /// Holds the application state (main window, recently used projects, buffer sizes, package source choice).
    /// </summary>
    internal sealed class AppStateVault : IAppStateVault
    {
        /// <summary>
        /// Used only to announce changes to the recently used project list.
        /// </summary>
        private readonly IMessenger _messenger;
        private readonly MainWindowStateImpl _mainWindowState;
        private readonly List<IProjectInformation> _recentlyUsedProjects = new();
        private readonly UndoBufferSizeStateImpl _undoBufferSizeState = new();
        /// <summary>
        /// One class serves both the tree item and the log panel limits, but as two instances, so
        /// setting one leaves the other at its own default.
        /// </summary>
        private readonly MaxCountStateImpl _treeItemState = new(1000);
        private readonly MaxCountStateImpl _logPanelState = new(10000);
        private readonly PackageSourceStateImpl _packageSourceState = new();

        public AppStateVault(IMessenger messenger, IDockControlStateCreator dockControlStateCreator)
        {
            _messenger = messenger;
            // The dock control state is created once here and kept for the vault's lifetime.
            _mainWindowState = new MainWindowStateImpl(dockControlStateCreator.CreateDockControlState());
        }

        public DateTime CreatedDateTime { get; private set; } = DateTime.UtcNow;

        public IMainWindowState MainWindowState => _mainWindowState;

        public IEnumerable<IProjectInformation> RecentlyUsedProjects => _recentlyUsedProjects;

        /// <summary>
        /// Starts with an empty path rather than null. It is set apart from RecentlyUsedProjects
        /// and never updates that list.
        /// </summary>
        public IProjectInformation LastUsedProject { get; private set; } = new ProjectInformationImpl(string.Empty);

        public IUndoBufferSizeState UndoBufferSizeState => _undoBufferSizeState;

        public ITreeItemState TreeItemState => _treeItemState;

        public ILogPanelState LogPanelState => _logPanelState;

        public IPackageSourceState PackageSourceState => _packageSourceState;

        public void SetCreatedDateTime(DateTime createdDateTime) => CreatedDateTime = createdDateTime;

        /// <summary>
        /// Moves the path to the front. Matches are removed ignoring case, then the new entry goes
        /// in at index 0 with the casing passed in, e.g. [B, A] plus "a" gives ["a", B]. The list
        /// has no size limit, and the message is sent on every call, even when the path was already
        /// first.
        /// </summary>
        public void AddRecentlyUsedProject(string projectFilePath)
        {
            _recentlyUsedProjects.RemoveAll(it => string.Equals(it.ProjectFilePath, projectFilePath, StringComparison.OrdinalIgnoreCase));
            _recentlyUsedProjects.Insert(0, new ProjectInformationImpl(projectFilePath));
            _messenger.Send(new RecentlyUsedProjectCollectionChangedMessage());
        }

        public void RemoveRecentlyUsedProject(string projectFilePath)
        {
            // The message is sent only when at least one entry was removed.
            if (_recentlyUsedProjects.RemoveAll(it => string.Equals(it.ProjectFilePath, projectFilePath, StringComparison.OrdinalIgnoreCase)) > 0)
            {
                _messenger.Send(new RecentlyUsedProjectCollectionChangedMessage());
            }
        }

        public void SetLastUsedProject(string projectFilePath) => LastUsedProject = new ProjectInformationImpl(projectFilePath ?? string.Empty);

        /// <summary>
        /// Record equality compares paths by ordinal comparison, unlike the case-insensitive
        /// matching used on the list.
        /// </summary>
        private sealed record ProjectInformationImpl(string ProjectFilePath) : IProjectInformation;

        private sealed class MainWindowStateImpl : IMainWindowState
        {
            public MainWindowStateImpl(IDockControlState dockControlState)
            {
                DockControlState = dockControlState;
            }

            /// <summary>
            /// The bounds start at 0 and Maximized at false until they are set; the setters store
            /// values without checks.
            /// </summary>
            public double Top { get; private set; }
            public double Left { get; private set; }
            public double Height { get; private set; }
            public double Width { get; private set; }
            public bool Maximized { get; private set; }
            public IDockControlState DockControlState { get; }

            public void SetTop(double top) => Top = top;
            public void SetLeft(double left) => Left = left;
            public void SetHeight(double height) => Height = height;
            public void SetWidth(double width) => Width = width;
            public void SetMaximized(bool maximized) => Maximized = maximized;
        }

        private sealed class UndoBufferSizeStateImpl : IUndoBufferSizeState
        {
            /// <summary>
            /// Defaults are 1000 overall and 50 per key; the setters accept any int, zero or
            /// negative included.
            /// </summary>
            public int GlobalMaximumUndoBufferSize { get; private set; } = 1000;
            public int MaximumBufferSizePerKey { get; private set; } = 50;

            public void SetGlobalMaximumUndoBufferSize(int size) => GlobalMaximumUndoBufferSize = size;
            public void SetMaximumBufferSizePerKey(int size) => MaximumBufferSizePerKey = size;
        }

        private sealed class MaxCountStateImpl : ITreeItemState, ILogPanelState
        {
            public MaxCountStateImpl(int maxCount)
            {
                MaxCount = maxCount;
            }

            public int MaxCount { get; private set; }

            public void SetMaxCount(int maxCount) => MaxCount = maxCount;
        }

        private sealed class PackageSourceStateImpl : IPackageSourceState
        {
            public string Name { get; private set; } = string.Empty;
            public bool IncludePrerelease { get; private set; }
            public bool IncludeIncompatible { get; private set; }
            public bool ShowInstalledOnly { get; private set; }

            public void SetName(string name) => Name = name ?? string.Empty;
            public void SetIncludePrerelease(bool includePrerelease) => IncludePrerelease = includePrerelease;
            public void SetIncludeIncompatible(bool includeIncompatible) => IncludeIncompatible = includeIncompatible;
            public void SetShowInstalledOnly(bool showInstalledOnly) => ShowInstalledOnly = showInstalledOnly;
        }
    }
}
