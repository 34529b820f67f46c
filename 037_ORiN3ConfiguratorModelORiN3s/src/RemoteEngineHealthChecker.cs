/*
 * Polls the remote engine in the background every five seconds. It keeps Connected and Status up
 * to date and sends messenger messages when the connection state or the engine instance ID
 * changes. The constructor starts the loop at once. Messages about a changed runtime host or an
 * inserted ORiN3 entry only raise a flag and cancel any connect attempt in progress; the loop
 * rebuilds the client at the start of its next pass. Dispose cancels the loop and waits for it to
 * finish before it releases the client, the async lock and the token source.
 */
using Galvolix.CommonUtilities.Tasks;
using CommunityToolkit.Mvvm.Messaging;
using Design.ORiN3.Configurator.Core.Base;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.Project;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Messages;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Messages.ORiN3Objects;
using Design.ORiN3.Configurator.Model.ORiN3s;
using Design.ORiN3.Configurator.Model.ORiN3s.Messages;
using Design.ORiN3.RemoteEngine.V1;
using Design.ORiN3.RemoteEngineEx.V1;
using Microsoft.Extensions.Configuration;

namespace ORiN3.Configurator.Model.ORiN3s
{
    public class RemoteEngineHealthChecker : ObservableRecipientBase
        , IRemoteEngineConnectionStatus
        , IDisposable
        , IRecipient<RuntimeHostChangedMessage>
        , IRecipient<ChildrenInsertedMessage<IORiN3Data>>
    {
        private static readonly int _defaultIntervalMilliseconds = 5000;

        public RemoteEngineHealthChecker(IMessenger messenger, IProjectsVault projectsVault, IRemoteEngineGetter remoteEngineGetter, IConfiguration configuration)
            : base(messenger)
        {
            _projectsVault = projectsVault;
            _remoteEngineGetter = remoteEngineGetter;

            // This timeout limits each client connect attempt. It is 30000 ms when the
            // configuration key is missing.
            _timeoutMilliseconds = configuration.GetValue<int?>("Application:TimeoutMilliseconds:Default") ?? 30000;

            // Field initializers have already run at this point, so _cancellationTokenSource
            // exists. The task is stored so that Dispose can wait for the loop to finish.
            _healthCheckTask = Task.Run(async () =>
            {
                await HealthCheckAsync(_cancellationTokenSource.Token).ConfigureAwait(false);
            });
        }

        private readonly IProjectsVault _projectsVault;
        private readonly IRemoteEngineGetter _remoteEngineGetter;
        private readonly CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();
        private readonly Task _healthCheckTask;
        private readonly AsyncLock _lockObj = new();
        private readonly int _timeoutMilliseconds = 30000;

        private bool _disposedValue;
        private bool _requestedSetClient;
        private string _remoteEngineInstanceId = string.Empty;
        private CancellationTokenSource? _setRemoteEngineClientCancellationTokenSource;
        private IRemoteEngineEx? _remoteEngineClient;
        private bool _connected;

        private IRemoteEngineEx? RemoteEngineClient
        {
            get => _remoteEngineClient;
            set
            {
                // Assigning a new client disposes the previous one, so setting the property to
                // null closes the current connection.
                _remoteEngineClient?.Dispose();
                _remoteEngineClient = value;
            }
        }

        public bool Connected
        {
            get => _connected;
            private set
            {
                // A message is sent only when the value actually changes. SetOfflineStatus clears
                // Connected before Status, so a disconnect message still carries the last known
                // instance ID.
                if (_connected != value)
                {
                    _connected = value;
                    Messenger.Send(new RemoteEngineConnectionStatusChangedMessage(_connected, Status?.InstanceId ?? string.Empty));
                }
            }
        }

        public IRemoteEngineStatus? Status { get; private set; }

        private async Task HealthCheckAsync(CancellationToken token)
        {
            while (!token.IsCancellationRequested)
            {
                try
                {
                    using var l = await _lockObj.LockAsync(token).ConfigureAwait(false);
                    // The client is rebuilt at the start of a pass, while the async lock is held,
                    // when none exists yet or when a rebuild was requested.
                    SetRemoteEngineClientIfRequested();
                    if (RemoteEngineClient is not null)
                    {
                        var status = await RemoteEngineClient.GetStatusAsync(token).ConfigureAwait(false);
                        // Status is assigned before Connected so that the connect message carries
                        // the new instance ID.
                        Status = status;
                        Connected = true;
                        // _remoteEngineInstanceId starts empty, so the first status with a
                        // non-empty ID always sends an instance-changed message, and so does any
                        // later restart of the engine.
                        if (_remoteEngineInstanceId != Status.InstanceId)
                        {
                            _remoteEngineInstanceId = Status.InstanceId;
                            Messenger.Send(new RemoteEngineInstanceChangedMessage(_remoteEngineInstanceId));
                        }
                    }
                }
                catch (OperationCanceledException)
                {
                    break;
                }
                catch
                {
                    // Any other failure marks the engine offline but keeps the client, so the next
                    // pass retries with the same client.
                    SetOfflineStatus();
                }

                try
                {
                    // The delay fails only when the loop token is cancelled, and in that case the
                    // loop ends.
                    await Task.Delay(_defaultIntervalMilliseconds, token).ConfigureAwait(false);
                }
                catch
                {
                    break;
                }
            }
        }

        public void Receive(RuntimeHostChangedMessage message)
        {
            RequestToSetRemoteEngineClient();
        }

        public void Receive(ChildrenInsertedMessage<IORiN3Data> message)
        {
            RequestToSetRemoteEngineClient();
        }

        private void RequestToSetRemoteEngineClient()
        {
            // The pending attempt is cancelled before lock(this) is taken.
            // SetRemoteEngineClientIfRequested holds that lock while it blocks on the connect, so
            // cancelling first lets this call get the lock quickly instead of waiting up to the
            // full timeout.
            _setRemoteEngineClientCancellationTokenSource?.Cancel();
            lock (this)
            {
                _requestedSetClient = true;
            }
        }

        private void SetRemoteEngineClientIfRequested()
        {
            lock (this)
            {
                var all = _projectsVault.GetORiN3Objects().GetORiN3s();
                // When the project has no ORiN3 entry, nothing changes and any existing client is
                // kept.
                if (all.Any())
                {
                    if (RemoteEngineClient is null || _requestedSetClient)
                    {
                        // With more than one entry, Single throws outside the try. The exception
                        // reaches the loop's general catch, which marks the engine offline.
                        _ = all.Single();
                        // The old client is disposed and the state is cleared before connecting,
                        // so the checker reports offline for as long as the attempt runs.
                        RemoteEngineClient = null;
                        SetOfflineStatus();
                        try
                        {
                            _setRemoteEngineClientCancellationTokenSource = new CancellationTokenSource(_timeoutMilliseconds);
                            // The linked token ends the attempt on timeout, on a new rebuild
                            // request or on disposal. .Result blocks the polling thread until the
                            // attempt finishes.
                            var link = CancellationTokenSource.CreateLinkedTokenSource(_setRemoteEngineClientCancellationTokenSource.Token, _cancellationTokenSource.Token);
                            RemoteEngineClient = _remoteEngineGetter.GetAsync(link.Token).Result;
                            // The flag is cleared only after a successful connect. After a failure
                            // the client is still null, so the next pass tries again.
                            _requestedSetClient = false;
                            return;
                        }
                        catch
                        {
                            return;
                        }
                        finally
                        {
                            // This finally block runs for both returns. Nulling the field stops a
                            // later request from cancelling an attempt that has already finished.
                            _setRemoteEngineClientCancellationTokenSource?.Dispose();
                            _setRemoteEngineClientCancellationTokenSource = null;
                        }
                    }
                }
            }
        }

        private void SetOfflineStatus()
        {
            Connected = false;
            Status = null;
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!_disposedValue)
            {
                if (disposing)
                {
                    try
                    {
                        IsActive = false;
                        _cancellationTokenSource.Cancel();
                        // The loop must finish before the lock and the token source below are
                        // disposed, because the loop still uses both. Any exception from
                        // cancelling or waiting is ignored.
                        _healthCheckTask.Wait();
                    }
                    catch { }

                    RemoteEngineClient?.Dispose();
                    _lockObj.Dispose();
                    _cancellationTokenSource.Dispose();
                }
                _disposedValue = true;
            }
        }

        ~RemoteEngineHealthChecker()
        {
            Dispose(disposing: false);
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
    }
}
