using Grpc.Core;
using System;

namespace Design.ORiN3.Configurator.Model.ConfiguratorLog
{
    /// <summary>
    /// A log receiver was created, removed, attached or detached; <see cref="Channel"/> is the channel it reads.
    /// </summary>
    public class LogReceiverChangedEventArgs : EventArgs
    {
        public LogReceiverChangedEventArgs(LogReceiverChangedType logReceiverChangedType, ILogReceiver logReceiver, ChannelBase channel)
        {
            LogReceiverChangedType = logReceiverChangedType;
            LogReceiver = logReceiver;
            Channel = channel;
        }

        public LogReceiverChangedType LogReceiverChangedType { get; }

        public ILogReceiver LogReceiver { get; }

        public ChannelBase Channel { get; }
    }
}
