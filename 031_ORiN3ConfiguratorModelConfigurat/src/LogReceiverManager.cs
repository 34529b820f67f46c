/*
 * Receivers live in one dictionary keyed by the channel the pool returns for an address and
 * certificate, so every public method except SetMaxLogCount and ClearLogReceivers first asks the
 * pool for that channel. Create and Attach add the receiver if needed, subscribe it and raise
 * LogReceiverChanged; Detach only unsubscribes it and keeps it; RemoveLogReceiver and
 * ClearLogReceivers take receivers out of the dictionary, raise Removed and dispose them. The
 * dictionary is locked for each read or change, while events and disposal run outside the lock.
 */
using Design.ORiN3.Configurator.Model.ConfiguratorLog;
using Design.ORiN3.GrpcChannelUtilities;
using Grpc.Core;
using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;

namespace ORiN3.Configurator.Model.ConfiguratorLog
{
    /// <summary>
    /// Keeps one log receiver per gRPC channel, that is per address and client certificate, as the channel
    /// pool hands them out. Receivers made here keep at most the maximum log count set when they were made.
    /// </summary>
    public class LogReceiverManager : ILogReceiverManager, IDisposable
    {
        /// <summary>
        /// Used until <see cref="SetMaxLogCount"/> is called.
        /// </summary>
        private const int DefaultMaxLogCount = 1000;

        private readonly IGrpcChannelPool _grpcChannelPool;
        /// <summary>
        /// Lookups match only if the pool hands back the same channel instance for the same address
        /// and certificate.
        /// </summary>
        private readonly Dictionary<ChannelBase, LogReceiver> _logReceivers = new();
        /// <summary>
        /// Read only when a receiver is made, so SetMaxLogCount leaves existing receivers as they
        /// were.
        /// </summary>
        private int _maxLogCount = DefaultMaxLogCount;
        private bool _disposedValue;

        /// <summary>
        /// Starting with an empty handler lets the event be raised without a null check.
        /// </summary>
        public event EventHandler<LogReceiverChangedEventArgs> LogReceiverChanged = (sender, e) => { };

        public LogReceiverManager(IGrpcChannelPool grpcChannelPool)
        {
            _grpcChannelPool = grpcChannelPool;
        }

        public void SetMaxLogCount(int maxLogCount)
        {
            _maxLogCount = maxLogCount;
        }

        /// <summary>
        /// Makes the receiver if missing, but neither subscribes it nor raises LogReceiverChanged.
        /// </summary>
        public ILogReceiver GetLogReceiver(Uri uri, X509Certificate2? certificate)
        {
            return GetOrAdd(_grpcChannelPool.Get(uri, certificate));
        }

        public void CreateLogReceiver(Uri uri, X509Certificate2? certificate)
        {
            var channel = _grpcChannelPool.Get(uri, certificate);
            var logReceiver = GetOrAdd(channel);
            logReceiver.Subscribe();
            // Create and Attach differ only in the change type they report.
            LogReceiverChanged(this, new LogReceiverChangedEventArgs(LogReceiverChangedType.Created, logReceiver, channel));
        }

        public void RemoveLogReceiver(Uri uri, X509Certificate2? certificate)
        {
            var channel = _grpcChannelPool.Get(uri, certificate);
            LogReceiver? logReceiver;
            lock (_logReceivers)
            {
                // Taking the entry out under the lock means a second remove of the same channel
                // finds nothing and returns without an event.
                if (!_logReceivers.Remove(channel, out logReceiver))
                {
                    return;
                }
            }
            Remove(channel, logReceiver);
        }

        public void AttachLogReceiver(Uri uri, X509Certificate2? certificate)
        {
            var channel = _grpcChannelPool.Get(uri, certificate);
            var logReceiver = GetOrAdd(channel);
            logReceiver.Subscribe();
            LogReceiverChanged(this, new LogReceiverChangedEventArgs(LogReceiverChangedType.Attached, logReceiver, channel));
        }

        public void DetachLogReceiver(Uri uri, X509Certificate2? certificate)
        {
            var channel = _grpcChannelPool.Get(uri, certificate);
            // Find, not GetOrAdd: detaching an unknown channel makes nothing and reports nothing.
            var logReceiver = Find(channel);
            if (logReceiver is null)
            {
                return;
            }
            logReceiver.Unsubscribe();
            LogReceiverChanged(this, new LogReceiverChangedEventArgs(LogReceiverChangedType.Detached, logReceiver, channel));
        }

        public void RequestLogReceiverSubscribe(Uri uri, X509Certificate2? certificate)
        {
            // Acts only on an existing receiver and raises no event.
            Find(_grpcChannelPool.Get(uri, certificate))?.Subscribe();
        }

        public void RequestLogReceiverUnsubscribe(Uri uri, X509Certificate2? certificate)
        {
            Find(_grpcChannelPool.Get(uri, certificate))?.Unsubscribe();
        }

        public void ClearLogReceivers()
        {
            KeyValuePair<ChannelBase, LogReceiver>[] logReceivers;
            lock (_logReceivers)
            {
                // The snapshot is taken and the dictionary cleared under one lock, so the handlers
                // and Dispose run on the copy without holding it.
                logReceivers = [.. _logReceivers];
                _logReceivers.Clear();
            }
            foreach (var (channel, logReceiver) in logReceivers)
            {
                Remove(channel, logReceiver);
            }
        }

        private LogReceiver GetOrAdd(ChannelBase channel)
        {
            lock (_logReceivers)
            {
                if (!_logReceivers.TryGetValue(channel, out var logReceiver))
                {
                    logReceiver = new LogReceiver(channel, _maxLogCount);
                    _logReceivers.Add(channel, logReceiver);
                }
                return logReceiver;
            }
        }

        private LogReceiver? Find(ChannelBase channel)
        {
            lock (_logReceivers)
            {
                return _logReceivers.GetValueOrDefault(channel);
            }
        }

        private void Remove(ChannelBase channel, LogReceiver logReceiver)
        {
            // Listeners are told before the receiver stops, so they can still let go of it.
            LogReceiverChanged(this, new LogReceiverChangedEventArgs(LogReceiverChangedType.Removed, logReceiver, channel));
            logReceiver.Dispose();
        }

        protected virtual void Dispose(bool disposing)
        {
            // _disposedValue makes a second Dispose do nothing.
            if (!_disposedValue)
            {
                if (disposing)
                {
                    ClearLogReceivers();
                }
                _disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
    }
}
