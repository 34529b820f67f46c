using Design.ORiN3.Configurator.Model.Data;

namespace Design.ORiN3.Configurator.Model.ORiN3s.Messages
{
    /// <summary>
    /// The live object of the project object <see cref="Id"/> was detached (or deleted).
    /// </summary>
    public class ObjectDetachedMessage<T>
        where T : IData
    {
        public ObjectDetachedMessage(IId<T> id)
        {
            Id = id;
        }

        public IId<T> Id { get; }
    }
}
