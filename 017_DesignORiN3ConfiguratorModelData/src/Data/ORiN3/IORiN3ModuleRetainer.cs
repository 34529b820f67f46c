/*
 * Write side for child module entries: add, insert at an index, move between two indices, or
 * remove by identifier.
 */
using System.ComponentModel.DataAnnotations;

namespace Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3
{
    public interface IORiN3ModuleRetainer : IORiN3ParentData
    {
        /// <summary>
        /// Being an internal interface member, this add variant is callable only from within this
        /// assembly.
        /// </summary>
        internal void AddORiN3ModuleDataWithoutUpdatingDiffKey(IORiN3ModuleData data);

        void AddORiN3ModuleData(IORiN3ModuleData data);

        void RemoveORiN3ModuleData(IId<IORiN3ModuleData> id);

        void InsertORiN3ModuleData(int index, IORiN3ModuleData data);

        void MoveORiN3ModuleData(int oldIndex, int newIndex);
    }
}
