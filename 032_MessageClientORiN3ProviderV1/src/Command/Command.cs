using System;
using System.Threading;
using Grpc.Core;

namespace Message.Client.ORiN3.Provider.V1.Command
{
    /// <summary>
    /// Base of every command: holds the generated gRPC client of one service and the timeout that each call of the
    /// command is given.
    /// </summary>
    internal abstract class Command<T> where T : ClientBase<T>
    {
        protected readonly T _client;

        protected Command(T client, uint timeoutIntervalMilliseconds)
        {
            _client = client ?? throw new ArgumentNullException(nameof(client));
            TimeoutIntervalMilliseconds = timeoutIntervalMilliseconds;
        }

        protected T Client => _client;

        protected uint TimeoutIntervalMilliseconds { get; }

        /// <summary>
        /// Options of one call: its deadline is the timeout from now, and the token cancels it.
        /// </summary>
        protected CallOptions CreateCallOptions(CancellationToken token)
            => new CallOptions(deadline: DateTime.UtcNow.AddMilliseconds(TimeoutIntervalMilliseconds), cancellationToken: token);
    }
}
