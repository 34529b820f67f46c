/*
 * Reorder notice without a child id. It holds the parent Id plus OldIndex and NewIndex, copied
 * from the constructor with no range checks.
 */
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;

namespace Design.ORiN3.Configurator.Model.Data.Project.Setting.Messages.ORiN3Objects
{
    public class ChildrenMovedMessage<T> where T : IORiN3ObjectData
    {
        public ChildrenMovedMessage(IId<T> id, int oldIndex, int newIndex)
        {
            Id = id;
            OldIndex = oldIndex;
            NewIndex = newIndex;
        }

        public IId<T> Id { get; }

        public int OldIndex { get; }

        public int NewIndex { get; }
    }
}
