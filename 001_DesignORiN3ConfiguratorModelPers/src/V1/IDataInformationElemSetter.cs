/*
 * Exposes the data information values as read. Unlike the other setters here, it extends no
 * IDataSetter.
 */
using System;

namespace Design.ORiN3.Configurator.Model.Persistence.V1
{
    public interface IDataInformationElemSetter
    {
        DateTime CreatedDateTime { get; }
        byte Version { get; }
        string Hash { get; }
        string FileType { get; }
        IToolInformationElemSetter ToolInformationSetter { get; }
    }
}
