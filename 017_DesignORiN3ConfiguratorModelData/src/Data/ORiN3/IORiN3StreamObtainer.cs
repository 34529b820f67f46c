/*
 * Read side for child stream entries: enumerate them all, or fetch one by typed identifier.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3
{
    public interface IORiN3StreamObtainer : IORiN3ParentData
    {
        IEnumerable<IORiN3StreamData> GetORiN3Streams();

        IORiN3StreamData GetORiN3Stream(IId<IORiN3StreamData> id);
    }
}
