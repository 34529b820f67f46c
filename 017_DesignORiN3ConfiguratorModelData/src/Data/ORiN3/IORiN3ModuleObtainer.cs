/*
 * Read side for child module entries: enumerate them all, or fetch one by its typed identifier.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3
{
    public interface IORiN3ModuleObtainer : IORiN3ParentData
    {
        IEnumerable<IORiN3ModuleData> GetORiN3Modules();

        IORiN3ModuleData GetORiN3Module(IId<IORiN3ModuleData> id);
    }
}
