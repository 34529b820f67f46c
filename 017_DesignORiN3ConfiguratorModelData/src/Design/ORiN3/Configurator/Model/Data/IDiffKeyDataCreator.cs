using System;
using System.Collections.Generic;

namespace Design.ORiN3.Configurator.Model.Data
{
    public interface IDiffKeyDataCreator
    {
        /// <summary>
        /// Creates a new key.
        /// </summary>
        IDiffKeyDataUpdatable CreateDiffKey();

        /// <summary>
        /// Creates a key with the given id and modification time (as read from a file).
        /// </summary>
        IDiffKeyDataUpdatable CreateDiffKey(Guid id, DateTime modificationDateTime);

        /// <summary>
        /// Creates a key that takes over the id and modification time of another.
        /// </summary>
        IDiffKeyDataUpdatable CreateDiffKey(IDiffKeyData diffKey);

        /// <summary>
        /// Creates a new key whose updates also update the given parent keys.
        /// </summary>
        IDiffKeyDataUpdatable CreateLinkedDiffKey(IEnumerable<IDiffKeyDataUpdatable> parents);
    }
}
