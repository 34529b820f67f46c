/*
 * Defines the saved state of one dock item. It holds a view model type string, two Guids, arrays
 * of data ids and columns, selection and dock position enums, and a show action child. Four
 * members have aliases sharing their value.
 */
using Galvolix.CommonUtilities.IO.Persistence;
using Galvolix.CommonUtilities.Windows.Docking.Models.Types;

namespace Design.ORiN3.Configurator.Model.Persistence.V1.Project.Docking
{
    public enum DockStateElem
    {
        [DataAttribute.StringValue]
        ViewModelType,

        [DataAttribute.GuidValue]
        Id,

        [DataAttribute.GuidValue]
        TargetId,

        /// <summary>
        /// DataIds is 3, and DataIdsElem and DataIdInformationElem share that value. The latter
        /// also matches the name of the enum type it refers to.
        /// </summary>
        [DataAttribute.ArrayChildren(typeof(DataIdInformationElem))]
        DataIds,
        /// <summary>Alias of <see cref="DataIds"/>.</summary>
        [DataAttribute.ArrayChildren(typeof(DataIdInformationElem))]
        DataIdsElem = DataIds,
        /// <summary>Alias of <see cref="DataIds"/>.</summary>
        [DataAttribute.ArrayChildren(typeof(DataIdInformationElem))]
        DataIdInformationElem = DataIds,

        [DataAttribute.EnumValue(typeof(SelectedType))]
        SelectedType,

        [DataAttribute.EnumValue(typeof(DockPositionType))]
        DockPosition,
        /// <summary>Alias of <see cref="DockPosition"/>.</summary>
        [DataAttribute.EnumValue(typeof(DockPositionType))]
        DockPositionType = DockPosition,

        [DataAttribute.Child(typeof(ShowActionDataElem))]
        ShowActionData,
        /// <summary>Alias of <see cref="ShowActionData"/>.</summary>
        [DataAttribute.Child(typeof(ShowActionDataElem))]
        ShowActionDataElem = ShowActionData,

        /// <summary>
        /// ColumnInformation is 7, following ShowActionData at 6; ColumnInformations and
        /// ColumnInformationElem share that value.
        /// </summary>
        [DataAttribute.ArrayChildren(typeof(ColumnInformationElem))]
        ColumnInformation
        // Alias of ColumnInformation.
        , [DataAttribute.ArrayChildren(typeof(ColumnInformationElem))] ColumnInformations = ColumnInformation
        // Alias of ColumnInformation.
        , [DataAttribute.ArrayChildren(typeof(ColumnInformationElem))] ColumnInformationElem = ColumnInformation
    }
}
