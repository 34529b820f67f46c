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
        /// Elements common to all files
        /// </summary>
        [DataAttribute.Child(typeof(DataInformationElem)), Required]
        DataInformation,

        /// <summary>
        /// All sections but the header are optional.
        /// </summary>
        [DataAttribute.Child(typeof(MainWindowStateElem))]
        MainWindowState,

        [DataAttribute.Child(typeof(ProjectInformationElem))]
        LastUsedProject,

        /// <summary>
        /// Zero or more projects, each holding one path limited to ProjectPathSize.
        /// </summary>
        [DataAttribute.ArrayChildren(typeof(ProjectInformationElem))]
        RecentlyUsedProjects,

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
