/*
 * Enumerates, or looks up by typed identifier, the IORiN3Data entries held by a parent.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3
{
    public interface IORiN3Obtainer : IORiN3ParentData
    {
        IEnumerable<IORiN3Data> GetORiN3s();

        IORiN3Data GetORiN3(IId<IORiN3Data> id);
    }
}
