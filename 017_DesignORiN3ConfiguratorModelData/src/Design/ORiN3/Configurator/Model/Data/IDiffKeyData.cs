using System;

namespace Design.ORiN3.Configurator.Model.Data
{
    /// <summary>
    /// Difference key of a data: its current id and modification time, and whether it changed since it was last recorded.
    /// </summary>
    public interface IDiffKeyData
    {
        Guid Id { get; }

        DateTime ModificationDateTime { get; }

        bool IsUpdated { get; }
    }
}
