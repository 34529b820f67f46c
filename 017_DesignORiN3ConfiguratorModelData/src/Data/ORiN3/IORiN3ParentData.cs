/*
 * Node that can hold children; GetChildren returns them typed as the common IORiN3ObjectData base.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3
{
    public interface IORiN3ParentData : IORiN3ObjectData
    {
        IEnumerable<IORiN3ObjectData> GetChildren();
    }
}
