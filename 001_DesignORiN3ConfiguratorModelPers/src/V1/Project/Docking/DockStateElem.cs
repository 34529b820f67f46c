using Galvolix.CommonUtilities.IO.Persistence;
using Galvolix.CommonUtilities.Windows.Docking.Models.Types;

namespace Design.ORiN3.Configurator.Model.Persistence.V1.Project.Docking
{
    /// <summary>
    /// Saved state of one docked item.
    /// </summary>
    public enum DockStateElem
    {
        [DataAttribute.StringValue]
        ViewModelType,

        [DataAttribute.GuidValue]
        Id,

        [DataAttribute.GuidValue]
        TargetId,

        /// <summary>
        /// Zero or more data ids shown by the item.
        /// </summary>
        [DataAttribute.ArrayChildren(typeof(DataIdInformationElem))]
        DataIds,

        [DataAttribute.EnumValue(typeof(SelectedType))]
        SelectedType,

        [DataAttribute.EnumValue(typeof(DockPositionType))]
        DockPosition,

        [DataAttribute.Child(typeof(ShowActionDataElem))]
        ShowActionData,

        /// <summary>
        /// Zero or more saved grid columns.
        /// </summary>
        [DataAttribute.ArrayChildren(typeof(ColumnInformationElem))]
        ColumnInformation
    }
}
