/*
 * Generic notice holding only the Id of an object of type T, so receivers learn no property name
 * or values.
 */
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;

namespace Design.ORiN3.Configurator.Model.Data.Project.Setting.Messages.ORiN3Objects
{
    public class ObjectPropertyChangedMessage<T> where T : IORiN3ObjectData
    {
        public ObjectPropertyChangedMessage(IId<T> id)
        {
            Id = id;
        }

        public IId<T> Id { get; }
    }
}
