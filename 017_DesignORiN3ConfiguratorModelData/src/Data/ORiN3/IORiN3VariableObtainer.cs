/*
 * Read side for child variable entries: enumerate them all, or fetch a single one by typed
 * identifier.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3
{
    public interface IORiN3VariableObtainer : IORiN3ParentData
    {
        IEnumerable<IORiN3VariableData> GetORiN3Variables();

        IORiN3VariableData GetORiN3Variable(IId<IORiN3VariableData> id);
    }
}
