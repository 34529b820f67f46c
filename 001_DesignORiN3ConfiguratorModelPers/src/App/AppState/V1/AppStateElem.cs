/*
 * Defines the top-level elements of the V1 app state data, each tagged with the element enum of
 * its child or array entries. It has no Undefined member, so DataInformation is the lowest value,
 * 0. LastUsedProject, RecentlyUsedProjects and MainWindowState also accept alias names.
 */
using System.ComponentModel.DataAnnotations;
using Galvolix.CommonUtilities.IO.Persistence;
using Design.ORiN3.Configurator.Model.Persistence.V1;

namespace Design.ORiN3.Configurator.Model.Persistence.App.AppState.V1
{
    /// <summary>
    /// file config for AppState
    /// </summary>
    public enum AppStateElem
    {
        /// <summary>
        /// Elements common to all files
        /// </summary>
        [DataAttribute.Child(typeof(DataInformationElem)), Required]
        DataInformation,

        [DataAttribute.Child(typeof(MainWindowStateElem))]
        MainWindowState,
        /// <summary>Alias of <see cref="MainWindowState"/>.</summary>
        [DataAttribute.Child(typeof(MainWindowStateElem))]
        MainWindow = MainWindowState,

        [DataAttribute.Child(typeof(ProjectInformationElem))]
        LastUsedProject,
        /// <summary>Alias of <see cref="LastUsedProject"/>.</summary>
        [DataAttribute.Child(typeof(ProjectInformationElem))]
        LastProjectInformation = LastUsedProject,

        /// <summary>
        /// RecentlyUsedProjects, ProjectInformation and UsedProject are all value 3, after
        /// DataInformation 0, MainWindowState 1 and LastUsedProject 2. UndoBufferState follows at
        /// 4.
        /// </summary>
        [DataAttribute.ArrayChildren(typeof(ProjectInformationElem))]
        RecentlyUsedProjects,
        /// <summary>Alias of <see cref="RecentlyUsedProjects"/>.</summary>
        [DataAttribute.ArrayChildren(typeof(ProjectInformationElem))]
        ProjectInformation = RecentlyUsedProjects,
        /// <summary>Alias of <see cref="RecentlyUsedProjects"/>.</summary>
        [DataAttribute.ArrayChildren(typeof(ProjectInformationElem))]
        UsedProject = RecentlyUsedProjects,

        [DataAttribute.Child(typeof(UndoBufferStateElem))]
        UndoBufferState,

        [DataAttribute.Child(typeof(TreeItemStateElem))]
        TreeItemState,

        [DataAttribute.Child(typeof(LogPanelStateElem))]
        LogPanelState,

        /// <summary>
        /// Child types are looked up in this V1 namespace first. This therefore names the V1
        /// PackageSourceStateElem, which has only Name and IncludePrerelease.
        /// </summary>
        [DataAttribute.Child(typeof(PackageSourceStateElem))]
        PackageSourceState
    }
}
