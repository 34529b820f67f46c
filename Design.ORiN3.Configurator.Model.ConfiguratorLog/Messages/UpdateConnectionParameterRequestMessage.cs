using Design.ORiN3.Configurator.Model.Data;

namespace Design.ORiN3.Configurator.Model.ConfiguratorLog.Messages
{
    /// <summary>
    /// Asks the log panels of the object <see cref="Id"/> to read its address and certificate again.
    /// </summary>
    public class UpdateConnectionParameterRequestMessage<T>
        where T : IData
    {
        public UpdateConnectionParameterRequestMessage(IId<T> id)
        {
            Id = id;
        }

        public IId<T> Id { get; }
    }
}
