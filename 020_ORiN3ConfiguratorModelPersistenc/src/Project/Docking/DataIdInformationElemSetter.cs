/*
 * Collects a data-id entry while persisted data is read back. It stores the type string unchanged
 * and converts the id to a Guid.
 */
using Galvolix.CommonUtilities.IO.Persistence;
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Persistence.V1.Project.Docking;
using System;

namespace ORiN3.Configurator.Model.Persistence.Project.Docking
{
    public class DataIdInformationElemSetter : ElemSetterBase<DataIdInformationElem>, IDataIdInformationElemSetter
    {
        public string Type { get; private set; }

        public Guid Id { get; private set; }

        public DataIdInformationElemSetter()
        {
            Type = string.Empty;
            // A fresh Guid is the default, so an entry whose Id element is never set still gets
            // its own id rather than Guid.Empty.
            Id = Guid.NewGuid();
        }

        public override void Set(DataIdInformationElem dataType, object value)
        {
            switch (dataType)
            {
                case DataIdInformationElem.Type:
                    // The type string is kept as read; it is not resolved to a Type here.
                    var type = value.ToString();
                    Type = type;
                    break;
                case DataIdInformationElem.Id:
                    Id = ToGuid(value, dataType);
                    break;
                default:
                    base.Set(dataType, value);
                    break;
            }
        }
    }
}
