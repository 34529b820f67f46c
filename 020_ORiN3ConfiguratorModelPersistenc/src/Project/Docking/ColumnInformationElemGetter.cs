/*
 * Exposes one column's layout (index, size type and width) to the persistence layer as values
 * keyed by ColumnInformationElem. Each Get call reads the value live from the wrapped
 * IColumnInformation.
 */
using Galvolix.CommonUtilities.IO.Persistence;
using Galvolix.CommonUtilities.Windows.Docking.Models.Data;
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Persistence.V1.Project.Docking;
using System;

namespace ORiN3.Configurator.Model.Persistence.Project.Docking
{
    public class ColumnInformationElemGetter : IDataGetter<ColumnInformationElem>
    {
        private readonly IColumnInformation _columnInformation;

        public ColumnInformationElemGetter(IColumnInformation columnInformation)
        {
            // A null column is rejected here, so every Get can read the field without a check.
            _columnInformation = columnInformation ?? throw new ArgumentNullException(nameof(columnInformation));
        }

        public object Get(ColumnInformationElem dataType)
        {
            // Each supported element maps to one property. Any other enum value throws
            // DataSerializationException naming this class.
            return dataType switch
            {
                ColumnInformationElem.Index => _columnInformation.Index,
                ColumnInformationElem.SizeType => _columnInformation.SizeType,
                ColumnInformationElem.Width => _columnInformation.Width,
                _ => throw new DataSerializationException($"{nameof(ColumnInformationElemGetter)} does not support {dataType}."),
            };
        }
    }
}
