using System;

namespace Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3
{
    /// <summary>
    /// This interface pertains to the management of ORiN3 vessel data.
    /// The meaning of this interface is that it is not possible to load ORiN3 objects with limited memory or other resources, and partial loading, diffing, and merging are performed as needed.
    /// </summary>
    public interface IORiN3ObjectsVault : IORiN3ObjectsData, IORiN3ElementCreator, IDisposable
    {
        /// <summary>
        /// Whether all of the objects are loaded; the vault may hold only part of them.
        /// </summary>
        bool IsFull { get; }

        /// <summary>
        /// When the objects were first created (kept in the project file).
        /// </summary>
        DateTime CreatedDateTime { get; }
    }
}
