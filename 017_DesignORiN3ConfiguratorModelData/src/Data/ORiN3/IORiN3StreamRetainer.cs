/*
 * Write side for child stream entries: add, insert at an index, move between two indices, or
 * remove by identifier. The internal add variant stays within this assembly.
 */
using System.ComponentModel.DataAnnotations;

namespace Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3
{
    public interface IORiN3StreamRetainer : IORiN3ParentData
    {
        internal void AddORiN3StreamDataWithoutUpdatingDiffKey(IORiN3StreamData data);

        void AddORiN3StreamData(IORiN3StreamData data);

        void RemoveORiN3StreamData(IId<IORiN3StreamData> id);

        void InsertORiN3StreamData(int index, IORiN3StreamData data);

        void MoveORiN3StreamData(int oldIndex, int newIndex);
    }
}
