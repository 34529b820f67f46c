/*
 * Immutable notice pairing a parent Id of type T with the removed child's ChildId of type S. No
 * index is recorded and nothing is validated.
 */
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;

namespace Design.ORiN3.Configurator.Model.Data.Project.Setting.Messages.ORiN3Objects
{
    public class ChildrenRemovedMessage<T, S> where T : IORiN3ObjectData where S : IORiN3ObjectData
    {
        public ChildrenRemovedMessage(IId<T> id, IId<S> childId)
        {
            Id = id;
            ChildId = childId;
        }

        public IId<T> Id { get; }

        public IId<S> ChildId { get; }
    }
}
