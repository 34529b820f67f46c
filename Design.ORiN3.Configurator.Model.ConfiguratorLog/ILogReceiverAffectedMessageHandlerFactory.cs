/*
 * Create hands out a message handler, which the caller disposes when done.
 */
namespace Design.ORiN3.Configurator.Model.ConfiguratorLog
{
    public interface ILogReceiverAffectedMessageHandlerFactory
    {
        ILogReceiverAffectedMessageHandler Create();
    }
}
