using Galvolix.CommonUtilities.IO.Persistence;

namespace Design.ORiN3.Configurator.Model.Persistence.V1
{
    /// <summary>
    /// Element to uniquely identify Diff data
    /// </summary>
    public enum DiffKeyElem
    {
        /// <summary>
        /// Id and modification time together identify one diff entry.
        /// </summary>
        [DataAttribute.GuidValue]
        Id,

        [DataAttribute.DateTimeValue]
        ModificationDateTime
    }
}
