/*
 * Defines tool information as a Name string of SizeLimit.NameSize (128) and a Version string of
 * SizeLimit.VersionSize (128).
 */
using Galvolix.CommonUtilities.IO.Persistence;

namespace Design.ORiN3.Configurator.Model.Persistence.V1
{
    public enum ToolInformationElem
    {
        [DataAttribute.StringValue(SizeLimit.NameSize)]
        Name,

        [DataAttribute.StringValue(SizeLimit.VersionSize)]
        Version,
    }
}
