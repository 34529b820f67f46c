/*
 * Base contract for ORiN3 tree nodes: adds diff key data to the IData members.
 */
using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;

namespace Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3
{
    public interface IORiN3ObjectData : IData
    {
        IDiffKeyData DiffKey { get; }
    }
}
