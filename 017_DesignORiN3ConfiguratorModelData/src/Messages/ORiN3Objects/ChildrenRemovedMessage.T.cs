/*
 * Removal notice holding only an Id of type T, which the constructor stores without a null check.
 */
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;

namespace Design.ORiN3.Configurator.Model.Data.Project.Setting.Messages.ORiN3Objects
{
    public class ChildrenRemovedMessage<T> where T : IORiN3ObjectData
    {
        public ChildrenRemovedMessage(IId<T> id)
        {
            Id = id;
        }

        public IId<T> Id { get; }
    }
}
