/*
 * Wraps one Galvolix log receiver bound to a gRPC channel, keeps received logs in a LogStore sized
 * by the constructor's count, and re-raises them through its own LogReceived event. Subscribe and
 * Unsubscribe track at most one subscription id, so repeated calls do nothing. Incoming logs are
 * stored and forwarded only when they come from this wrapper's own receiver and carry the current
 * subscription id. Disposing unsubscribes and then disposes the inner receiver.
 */
using Galvolix.LogReceiver;
using Galvolix.Logging;
using Grpc.Core;
using System;
using System.Collections.Generic;

namespace ORiN3.Configurator.Model.ConfiguratorLog
{
    public class LogReceiver : Design.ORiN3.Configurator.Model.ConfiguratorLog.ILogReceiver, IDisposable
    {
        private readonly LogStore _logStore;
        private readonly ChannelBase _channel;
        private readonly IGalvolixLogReceiver _galvolixLogReceiver = new GalvolixLogReceiver();
        private ISubscriptionId? _subscriptionId;
        private bool _disposedValue = false;

        /// <summary>
        /// Starts with an empty handler so raising the event needs no null check.
        /// </summary>
        public event EventHandler<LogReceivedEventArgs> LogReceived = (obj, e) => { };

        /// <summary>
        /// Constructor
        /// </summary>
        public LogReceiver(ChannelBase channel, int maxLogCount)
        {
            _channel = channel;
            _logStore = new LogStore(maxLogCount);
            // Hooked before any subscription exists; OnLogReceived is what fills the store.
            _galvolixLogReceiver.LogReceived += OnLogReceived;
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~LogReceiver()
        {
            this.Dispose(disposing: false);
        }

        /// <summary>
        /// Disposer
        /// </summary>
        public void Dispose()
        {
            this.Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!_disposedValue)
            {
                if (disposing)
                {
                    // Only an explicit Dispose unsubscribes and releases the inner receiver; the
                    // finalizer path just marks the object disposed.
                    SafeDispose();
                }
                _disposedValue = true;
            }
        }

        /// <summary>
        /// Get stored logs
        /// </summary>
        public IEnumerable<ILogData> GetStoredLogs()
        {
            return _logStore.GetLogs();
        }

        /// <summary>
        /// Get requested number of stored logs
        /// </summary>
        /// <returns>requested number of logs</returns>
        public IEnumerable<ILogData> GetStoredLogs(int count)
        {
            return _logStore.GetLogs(count);
        }

        internal void Subscribe()
        {
            if (_subscriptionId is null)
            {
                _subscriptionId = _galvolixLogReceiver.Subscribe(_channel);
            }
        }

        internal void Unsubscribe()
        {
            if (!(_subscriptionId is null))
            {
                _galvolixLogReceiver.Unsubscribe(_subscriptionId);
                _subscriptionId = null;
            }
        }

        private void OnLogReceived(object? sender, LogReceivedEventArgs e)
        {
            if (sender != _galvolixLogReceiver)
            {
                return;
            }
            // Matches the event's id against the current subscription, so logs for any other
            // subscription are dropped; the log is stored before listeners are told.
            if (_subscriptionId!.Equals(e.Id))
            {
                _logStore.AddLog(e.Log);
                this.LogReceived(this, e);
            }
        }

        private void SafeDispose()
        {
            // Unsubscribes first, because Unsubscribe still needs the inner receiver that is
            // disposed on the next line.
            this.Unsubscribe();
            _galvolixLogReceiver.Dispose();
        }
    }
}
