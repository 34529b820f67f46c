using Galvolix.LogReceiver;
using Galvolix.Logging;
using System;
using System.Collections.Generic;

namespace Design.ORiN3.Configurator.Model.ConfiguratorLog
{
    /// <summary>
    /// The live log of one engine or provider, with the lines received so far.
    /// </summary>
    public interface ILogReceiver
    {
        event EventHandler<LogReceivedEventArgs> LogReceived;

        IEnumerable<ILogData> GetStoredLogs();

        /// <summary>
        /// The newest <paramref name="count"/> stored lines, oldest first.
        /// </summary>
        IEnumerable<ILogData> GetStoredLogs(int count);
    }
}
