/*
 * Builds vaults either fresh or from a given identifier, diff key and creation time.
 */
using System;

namespace Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3
{
    public interface IORiN3ObjectsVaultFactory
    {
        IORiN3ObjectsVault Create();

        IORiN3ObjectsVault Create(Guid id, IDiffKeyData diffKey, DateTime createdDatetime);
    }
}
