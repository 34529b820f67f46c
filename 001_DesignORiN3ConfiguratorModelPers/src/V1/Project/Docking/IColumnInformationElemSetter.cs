/*
 * Exposes one column's Index, size unit type and Width as read, one per ColumnInformationElem
 * member.
 */
using Galvolix.CommonUtilities.IO.Persistence;
using Galvolix.CommonUtilities.Windows.Docking.Models.Types;

namespace Design.ORiN3.Configurator.Model.Persistence.V1.Project.Docking
{
    public interface IColumnInformationElemSetter : IDataSetter<ColumnInformationElem>
    {
        int Index { get; }
        DataGridLengthUnitType SizeType { get; }
        double Width { get; }
    }
}
