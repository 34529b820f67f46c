using Design.ORiN3.Configurator.Model.Data;

namespace Design.ORiN3.Configurator.Model.ORiN3s.Messages
{
    /// <summary>
    /// The live object of the project object <see cref="Id"/> changed its status.
    /// </summary>
    public class ObjectStatusChangedMessage<T>
        where T : IData
    {
        public ObjectStatusChangedMessage(IId<T> id)
        {
            Id = id;
        }

        public IId<T> Id { get; }
    }
}
