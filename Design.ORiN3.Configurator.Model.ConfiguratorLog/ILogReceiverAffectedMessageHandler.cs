using System;

namespace Design.ORiN3.Configurator.Model.ConfiguratorLog
{
    /// <summary>
    /// Follows the project and connection messages and keeps the log receivers in step with them until disposed.
    /// </summary>
    public interface ILogReceiverAffectedMessageHandler : IDisposable
    {
    }
}
