/*
 * Immutable notice naming a parent object through Id (typed by T) and an inserted child through
 * ChildId (typed by S), plus the insertion Index. The constructor stores all three as given,
 * without validation.
 */
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;

namespace Design.ORiN3.Configurator.Model.Data.Project.Setting.Messages.ORiN3Objects
{
    public class ChildrenInsertedMessage<T, S> where T : IORiN3ObjectData where S : IORiN3ObjectData
    {
        public ChildrenInsertedMessage(IId<T> id, IId<S> childId, int newIndex)
        {
            Id = id;
            ChildId = childId;
            Index = newIndex;
        }

        public IId<T> Id { get; }

        public IId<S> ChildId { get; }

        public int Index { get; }
    }
}
