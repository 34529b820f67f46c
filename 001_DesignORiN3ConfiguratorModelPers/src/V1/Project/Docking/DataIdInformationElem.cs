/*
 * Defines a data id entry as a Type string and a Guid Id.
 */
using Galvolix.CommonUtilities.IO.Persistence;

namespace Design.ORiN3.Configurator.Model.Persistence.V1.Project.Docking
{
    public enum DataIdInformationElem
    {
        [DataAttribute.StringValue]
        Type,

        [DataAttribute.GuidValue]
        Id
    }
}
