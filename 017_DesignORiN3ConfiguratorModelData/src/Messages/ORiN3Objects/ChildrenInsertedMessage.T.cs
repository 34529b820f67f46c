/*
 * Immutable notice carrying only a parent object's Id and an Index, with no child id. The
 * constructor's newIndex is stored as Index without any checks.
 */
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;

namespace Design.ORiN3.Configurator.Model.Data.Project.Setting.Messages.ORiN3Objects
{
    public class ChildrenInsertedMessage<T> where T : IORiN3ObjectData
    {
        public ChildrenInsertedMessage(IId<T> id, int newIndex)
        {
            Id = id;
            Index = newIndex;
        }

        public IId<T> Id { get; }

        public int Index { get; }
    }
}
