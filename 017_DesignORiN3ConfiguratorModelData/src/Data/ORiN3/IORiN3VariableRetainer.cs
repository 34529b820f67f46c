/*
 * Write side for child variable entries: add, insert at an index, move between two indices, or
 * remove by identifier. The internal add variant stays within this assembly.
 */
using System.ComponentModel.DataAnnotations;

namespace Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3
{
    public interface IORiN3VariableRetainer : IORiN3ParentData
    {
        internal void AddORiN3VariableDataWithoutUpdatingDiffKey(IORiN3VariableData data);

        void AddORiN3VariableData(IORiN3VariableData data);

        void RemoveORiN3VariableData(IId<IORiN3VariableData> id);

        void InsertORiN3VariableData(int index, IORiN3VariableData data);

        void MoveORiN3VariableData(int oldIndex, int newIndex);
    }
}
