/*
 * Contracts of the application state kept in the state file. IAppStateVault groups one object per
 * area: main window bounds with its docking splitter state from the Galvolix docking library,
 * recent and last used projects held by file path, undo buffer limits, tree item and log panel
 * limits, and package source filter choices. Each area pairs read-only properties with Set
 * methods, so changes go through those setters.
 */
using System;
using System.Collections.Generic;
using Galvolix.CommonUtilities.Windows.Docking.Models.Data.App;

namespace Design.ORiN3.Configurator.Model.Data.App.AppState
{
    public interface IProjectInformation
    {
        string ProjectFilePath { get; }
    }

    public interface IMainWindowState
    {
        double Top { get; }
        double Left { get; }
        double Height { get; }
        double Width { get; }
        bool Maximized { get; }

        /// <summary>
        /// Splitter distances of the docking control of the main window.
        /// </summary>
        IDockControlState DockControlState { get; }

        void SetTop(double top);
        void SetLeft(double left);
        void SetHeight(double height);
        void SetWidth(double width);
        void SetMaximized(bool maximized);
    }

    public interface IUndoBufferSizeState
    {
        /// <summary>
        /// These are two separate limits with their own setters, and this contract does not require
        /// MaximumBufferSizePerKey to be at or below the global limit.
        /// </summary>
        int GlobalMaximumUndoBufferSize { get; }
        int MaximumBufferSizePerKey { get; }

        void SetGlobalMaximumUndoBufferSize(int size);
        void SetMaximumBufferSizePerKey(int size);
    }

    public interface ITreeItemState
    {
        /// <summary>
        /// ILogPanelState.MaxCount has the same shape but belongs to a separate type, so the tree
        /// limit and the log panel limit are set independently.
        /// </summary>
        int MaxCount { get; }

        void SetMaxCount(int maxCount);
    }

    public interface ILogPanelState
    {
        int MaxCount { get; }

        void SetMaxCount(int maxCount);
    }

    public interface IPackageSourceState
    {
        string Name { get; }
        bool IncludePrerelease { get; }
        bool IncludeIncompatible { get; }
        bool ShowInstalledOnly { get; }

        void SetName(string name);
        void SetIncludePrerelease(bool includePrerelease);
        void SetIncludeIncompatible(bool includeIncompatible);
        void SetShowInstalledOnly(bool showInstalledOnly);
    }

    /// <summary>
    /// Application state (saved in the state file).
    /// </summary>
    public interface IAppStateVault
    {
        DateTime CreatedDateTime { get; }

        IMainWindowState MainWindowState { get; }

        IEnumerable<IProjectInformation> RecentlyUsedProjects { get; }

        /// <summary>
        /// It is set by path through SetLastUsedProject, apart from AddRecentlyUsedProject, which
        /// orders the recent list.
        /// </summary>
        IProjectInformation LastUsedProject { get; }

        IUndoBufferSizeState UndoBufferSizeState { get; }

        ITreeItemState TreeItemState { get; }

        ILogPanelState LogPanelState { get; }

        IPackageSourceState PackageSourceState { get; }

        void SetCreatedDateTime(DateTime createdDateTime);

        /// <summary>
        /// Puts the path at the head of the recently used projects (once).
        /// </summary>
        void AddRecentlyUsedProject(string projectFilePath);

        void RemoveRecentlyUsedProject(string projectFilePath);

        void SetLastUsedProject(string projectFilePath);
    }
}
