using Design.ORiN3.Configurator.Model.Data;

namespace Design.ORiN3.Configurator.Model.ORiN3s.Messages
{
    /// <summary>
    /// The live object of the project object <see cref="Id"/> was deleted.
    /// </summary>
    public class ObjectDeletedMessage<T>
        where T : IData
    {
        public ObjectDeletedMessage(IId<T> id)
        {
            Id = id;
        }

        public IId<T> Id { get; }
    }
}
