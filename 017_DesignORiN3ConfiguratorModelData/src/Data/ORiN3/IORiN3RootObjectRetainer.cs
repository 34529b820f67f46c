/*
 * Write side for root object children: add, insert at an index, move between two indices, or
 * remove by typed identifier. The internal add variant can only be called from within this
 * assembly.
 */
using System.ComponentModel.DataAnnotations;

namespace Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3
{
    public interface IORiN3RootObjectRetainer : IORiN3ParentData
    {
        internal void AddORiN3RootObjectDataWithoutUpdatingDiffKey(IORiN3RootObjectData data);

        void AddORiN3RootObjectData(IORiN3RootObjectData data);

        void RemoveORiN3RootObjectData(IId<IORiN3RootObjectData> id);

        void InsertORiN3RootObjectData(int index, IORiN3RootObjectData data);

        void MoveORiN3RootObjectData(int oldIndex, int newIndex);
    }
}
