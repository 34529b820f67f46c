using Design.ORiN3.Configurator.Model.Data;

namespace Design.ORiN3.Configurator.Model.ORiN3s.Messages
{
    /// <summary>
    /// The live object of the project object <see cref="Id"/> was created or attached.
    /// </summary>
    public class ObjectAttachedMessage<T>
        where T : IData
    {
        public ObjectAttachedMessage(IId<T> id)
        {
            Id = id;
        }

        public IId<T> Id { get; }
    }
}
