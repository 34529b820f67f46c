/*
 * Defines a docked grid column by its Index, a DataGridLengthUnitType size type and its Width,
 * numbered 0 to 2.
 */
using Galvolix.CommonUtilities.IO.Persistence;
using Galvolix.CommonUtilities.Windows.Docking.Models.Types;

namespace Design.ORiN3.Configurator.Model.Persistence.V1.Project.Docking
{
    public enum ColumnInformationElem
    {
        [DataAttribute.Int32Value]
        Index,

        [DataAttribute.EnumValue(typeof(DataGridLengthUnitType))]
        SizeType,

        [DataAttribute.DoubleValue]
        Width
    }
}
