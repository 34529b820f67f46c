/*
 * Generic notice holding only an Id of type T, constrained to IORiN3ObjectData. It carries nothing
 * about which collection entries changed.
 */
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;

namespace Design.ORiN3.Configurator.Model.Data.Project.Setting.Messages.ORiN3Objects
{
    public class ObjectCollectionChangedMessage<T> where T : IORiN3ObjectData
    {
        public ObjectCollectionChangedMessage(IId<T> id)
        {
            Id = id;
        }

        public IId<T> Id { get; }
    }
}
