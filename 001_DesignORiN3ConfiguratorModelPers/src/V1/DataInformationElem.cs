/*
 * Defines the data information block: creation time, Hash, Version byte, FileType and a tool
 * information child.
 */
using Galvolix.CommonUtilities.IO.Persistence;
using System.ComponentModel.DataAnnotations;

namespace Design.ORiN3.Configurator.Model.Persistence.V1
{
    public enum DataInformationElem
    {
        [DataAttribute.DateTimeValue]
        CreatedDateTime,

        [DataAttribute.StringValue(128)]
        Hash,

        /// <summary>
        /// Its attribute takes FileVersion.Current (1) and byte.MaxValue (255), so changing
        /// FileVersion.Current changes the first argument.
        /// </summary>
        [DataAttribute.UInt8Value(FileVersion.Current, byte.MaxValue), Required]
        Version,

        [DataAttribute.StringValue(100), Required]
        FileType,

        [DataAttribute.Child(typeof(ToolInformationElem))]
        ToolInformation
    }
}
