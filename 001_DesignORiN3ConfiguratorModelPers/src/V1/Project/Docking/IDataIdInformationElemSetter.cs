/*
 * Exposes the Type string and Guid Id read for one data id entry.
 */
using System;
using Galvolix.CommonUtilities.IO.Persistence;

namespace Design.ORiN3.Configurator.Model.Persistence.V1.Project.Docking
{
    public interface IDataIdInformationElemSetter : IDataSetter<DataIdInformationElem>
    {
        string Type { get; }
        Guid Id { get; }
    }
}
