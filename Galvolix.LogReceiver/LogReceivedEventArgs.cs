using Galvolix.Logging;
using System;

namespace Galvolix.LogReceiver
{
    /// <summary>
    /// One log line received through the subscription <see cref="Id"/>.
    /// </summary>
    public class LogReceivedEventArgs : EventArgs
    {
        public LogReceivedEventArgs(ISubscriptionId id, ILogData log)
        {
            Id = id;
            Log = log;
        }

        public ISubscriptionId Id { get; }

        public ILogData Log { get; }
    }
}
