using System;
using Galvolix.CommonUtilities.IO.Persistence;

namespace Design.ORiN3.Configurator.Model.Persistence.V1
{
    /// <summary>
    /// Takes the difference key (id and modification time) read from a file.
    /// </summary>
    public interface IDiffKeyElemSetter : IDataSetter<DiffKeyElem>
    {
        Guid Id { get; }

        DateTime ModificationDateTime { get; }
    }
}
