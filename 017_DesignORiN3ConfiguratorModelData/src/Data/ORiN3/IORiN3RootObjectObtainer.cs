/*
 * Read side for root object children: enumerate them all, or fetch a single one by its typed
 * identifier.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3
{
    public interface IORiN3RootObjectObtainer : IORiN3ParentData
    {
        IEnumerable<IORiN3RootObjectData> GetORiN3RootObjects();

        IORiN3RootObjectData GetORiN3RootObject(IId<IORiN3RootObjectData> id);
    }
}
