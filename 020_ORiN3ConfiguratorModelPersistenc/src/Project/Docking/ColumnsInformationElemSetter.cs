/*
 * Collects one column's layout while persisted data is read back. Each Set call converts the raw
 * value for the given element and stores it, and the properties then hold the rebuilt column.
 */
using Galvolix.CommonUtilities.IO.Persistence;
using Galvolix.CommonUtilities.Windows.Docking.Models.Types;
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Persistence.V1.Project.Docking;
using System;

namespace ORiN3.Configurator.Model.Persistence.Project.Docking
{
    public class ColumnsInformationElemSetter : ElemSetterBase<ColumnInformationElem>, IColumnInformationElemSetter
    {
        public int Index { get; private set; }

        public DataGridLengthUnitType SizeType { get; private set; }

        public double Width { get; private set; }

        /// <summary>
        /// Elements never passed to Set keep these values: index 0, automatic sizing and width 1.0.
        /// </summary>
        public ColumnsInformationElemSetter()
        {
            Index = 0;
            SizeType = DataGridLengthUnitType.Auto;
            Width = 1.0;
        }

        public override void Set(ColumnInformationElem dataType, object value)
        {
            switch (dataType)
            {
                case ColumnInformationElem.Index:
                    Index = ToInt(value, dataType);
                    break;
                case ColumnInformationElem.SizeType:
                    var sizeTypeString = value.ToString();
                    // The size type is matched by enum member name, ignoring case, so "auto" and
                    // "Auto" both give Auto. A name that matches no member makes Enum.Parse throw.
                    SizeType = Enum.Parse<DataGridLengthUnitType>(sizeTypeString, true);
                    break;
                case ColumnInformationElem.Width:
                    Width = ToDouble(value, dataType);
                    break;
                default:
                    base.Set(dataType, value);
                    break;
            }
        }
    }
}
