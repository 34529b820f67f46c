/*
 * Creates DiffKeyData keys: a fresh one with a new GUID and the current UTC time, one rebuilt from
 * a given id and time or copied from another key, or a fresh one linked under parents. Each key
 * starts as recorded.
 */
using System;
using System.Collections.Generic;
using Design.ORiN3.Configurator.Model.Data;

namespace ORiN3.Configurator.Model.Data.DiffKey
{
    /// <summary>
    /// Creates difference keys. A created key starts as recorded (not updated).
    /// </summary>
    internal sealed class DiffKeyDataCreator : IDiffKeyDataCreator
    {
        public IDiffKeyDataUpdatable CreateDiffKey()
            => new DiffKeyData(Guid.NewGuid(), DateTime.UtcNow);

        public IDiffKeyDataUpdatable CreateDiffKey(Guid id, DateTime modificationDateTime)
            => new DiffKeyData(id, modificationDateTime);

        public IDiffKeyDataUpdatable CreateDiffKey(IDiffKeyData diffKey)
            => new DiffKeyData(diffKey.Id, diffKey.ModificationDateTime);

        /// <summary>
        /// Parents are linked one by one as the sequence is read. An unsupported parent throws
        /// after the earlier ones are linked, and those parents hold only weak references to the
        /// discarded key.
        /// </summary>
        public IDiffKeyDataUpdatable CreateLinkedDiffKey(IEnumerable<IDiffKeyDataUpdatable> parents)
        {
            var diffKey = new DiffKeyData(Guid.NewGuid(), DateTime.UtcNow);
            foreach (var parent in parents)
            {
                if (parent is DiffKeyData parentKey)
                {
                    diffKey.LinkTo(parentKey);
                }
                else
                {
                    throw new ArgumentException($"A key to link to must be created by {nameof(DiffKeyDataCreator)}.", nameof(parents));
                }
            }
            return diffKey;
        }
    }
}
