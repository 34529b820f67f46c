using Grpc.Core;
using System;

namespace Galvolix.LogReceiver
{
    /// <summary>
    /// Receives the live log of Galvolix log services. Each subscription reads one service's log stream in
    /// the background and raises <see cref="LogReceived"/> for every line, from a background thread.
    /// </summary>
    public interface IGalvolixLogReceiver : IDisposable
    {
        event EventHandler<LogReceivedEventArgs> LogReceived;

        /// <summary>
        /// Starts receiving from the log service on the channel. A broken or refused stream is opened again
        /// until the subscription ends.
        /// </summary>
        ISubscriptionId Subscribe(ChannelBase channel);

        /// <summary>
        /// Ends the subscription; an unknown id is ignored.
        /// </summary>
        void Unsubscribe(ISubscriptionId id);
    }
}
