using System.ComponentModel.DataAnnotations;
using Galvolix.CommonUtilities.IO.Persistence;
using Design.ORiN3.Configurator.Model.Persistence.V1;

namespace Design.ORiN3.Configurator.Model.Persistence.App.AppState
{
    /// <summary>
    /// file config for AppState
    /// </summary>
    public enum AppStateElem
    {
        /// <summary>
        /// No element: skipped when reading and writing.
        /// </summary>
        [DataAttribute.IgnoredValue]
        Undefined = -1,

        /// <summary>
        /// Elements common to all files
        /// </summary>
        [DataAttribute.Child(typeof(DataInformationElem)), Required]
        DataInformation,
        /// <summary>Alias of <see cref="DataInformation"/>.</summary>
        [DataAttribute.Child(typeof(DataInformationElem)), Required]
        CreatedDateTime = DataInformation,

        /// <summary>
        /// All sections but the header are optional.
        /// </summary>
        [DataAttribute.Child(typeof(MainWindowStateElem))]
        MainWindowState,
        /// <summary>Alias of <see cref="MainWindowState"/>.</summary>
        [DataAttribute.Child(typeof(MainWindowStateElem))]
        MainWindow = MainWindowState,

        [DataAttribute.Child(typeof(ProjectInformationElem))]
        LastUsedProject,

        /// <summary>
        /// Zero or more projects, each holding one path limited to ProjectPathSize.
        /// </summary>
        [DataAttribute.ArrayChildren(typeof(ProjectInformationElem))]
        RecentlyUsedProjects,
        /// <summary>Alias of <see cref="RecentlyUsedProjects"/>.</summary>
        [DataAttribute.ArrayChildren(typeof(ProjectInformationElem))]
        UsedProject = RecentlyUsedProjects,

        /// <summary>
        /// Undo buffer limits; each value must lie from 1 to 65535.
        /// </summary>
        [DataAttribute.Child(typeof(UndoBufferStateElem))]
        UndoBufferState,

        [DataAttribute.Child(typeof(TreeItemStateElem))]
        TreeItemState,

        [DataAttribute.Child(typeof(LogPanelStateElem))]
        LogPanelState,

        [DataAttribute.Child(typeof(PackageSourceStateElem))]
        PackageSourceState
    }
}
