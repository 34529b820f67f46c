using System;
using System.Security.Cryptography.X509Certificates;

namespace Design.ORiN3.Configurator.Model.ConfiguratorLog
{
    /// <summary>
    /// Keeps one log receiver per address and client certificate (that is, per gRPC channel).
    /// </summary>
    public interface ILogReceiverManager
    {
        event EventHandler<LogReceiverChangedEventArgs> LogReceiverChanged;

        /// <summary>
        /// The most lines each receiver keeps; applies to receivers made afterwards.
        /// </summary>
        void SetMaxLogCount(int maxLogCount);

        /// <summary>
        /// The receiver of the address, made (not yet receiving) when there is none.
        /// </summary>
        ILogReceiver GetLogReceiver(Uri uri, X509Certificate2? certificate);

        /// <summary>
        /// Makes the receiver of the address and starts receiving.
        /// </summary>
        void CreateLogReceiver(Uri uri, X509Certificate2? certificate);

        /// <summary>
        /// Stops and forgets the receiver of the address.
        /// </summary>
        void RemoveLogReceiver(Uri uri, X509Certificate2? certificate);

        /// <summary>
        /// Starts receiving for the address, making the receiver when there is none.
        /// </summary>
        void AttachLogReceiver(Uri uri, X509Certificate2? certificate);

        /// <summary>
        /// Stops receiving for the address; the receiver and its lines stay.
        /// </summary>
        void DetachLogReceiver(Uri uri, X509Certificate2? certificate);

        /// <summary>
        /// Starts receiving again on an existing receiver.
        /// </summary>
        void RequestLogReceiverSubscribe(Uri uri, X509Certificate2? certificate);

        /// <summary>
        /// Stops receiving on an existing receiver.
        /// </summary>
        void RequestLogReceiverUnsubscribe(Uri uri, X509Certificate2? certificate);

        /// <summary>
        /// Stops and forgets every receiver.
        /// </summary>
        void ClearLogReceivers();
    }
}
