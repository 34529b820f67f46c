/*
 * Immutable notice for a child of type S reordered under a parent of type T. Id, ChildId, OldIndex
 * and NewIndex are stored exactly as passed, so building it with oldIndex 2 and newIndex 0 gives
 * OldIndex 2 and NewIndex 0.
 */
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;

namespace Design.ORiN3.Configurator.Model.Data.Project.Setting.Messages.ORiN3Objects
{
    public class ChildrenMovedMessage<T, S> where T : IORiN3ObjectData where S : IORiN3ObjectData
    {
        public ChildrenMovedMessage(IId<T> id, IId<S> childId, int oldIndex, int newIndex)
        {
            Id = id;
            ChildId = childId;
            OldIndex = oldIndex;
            NewIndex = newIndex;
        }

        public IId<T> Id { get; }

        public IId<S> ChildId { get; }

        public int OldIndex { get; }

        public int NewIndex { get; }
    }
}
