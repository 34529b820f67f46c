/*
 * Links one configured ORiN3 object record (T) to the live provider object (S) that stands for it,
 * and holds that object only while attached. Create and the three attach paths store the object,
 * refresh the cached status and send attached messages through the messenger. Detach and delete
 * clear the object and send detached messages, and delete also sends a deleted message.
 * CreateAllAsync and DeleteAsync walk the record's child data and look up each child's container
 * in the shared container collection. They create a parent before its children and delete children
 * before their parent. Tag reads and writes convert between provider objects and typed strings
 * through the serializer pair, while subclasses supply the provider-specific steps.
 */
using CommunityToolkit.Mvvm.Messaging;
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;
using Design.ORiN3.Configurator.Model.ORiN3s.Containers;
using Design.ORiN3.Configurator.Model.ORiN3s.Messages;
using Design.ORiN3.Configurator.Model.ORiN3s.ValueSerialization;
using Design.ORiN3.Provider.V1;
using Design.ORiN3.Provider.V1.Base;
using Design.ORiN3.RemoteEngineEx;
using Message.Client.ORiN3.Provider;
using Galvolix.Logging;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace ORiN3.Configurator.Model.ORiN3s.Containers
{
    /// <summary>
    /// Base for every container kind: T is the setting-data type that identifies the object, and S
    /// is the provider object type returned by the subclass's create and attach steps.
    /// </summary>
    internal abstract class ORiN3Container<T, S> : INotifyAsyncDisposable, System.IAsyncDisposable, IORiN3ContainerAttachable<S>, IORiN3Container<S>, IORiN3Container
        where T : IORiN3ObjectData
        where S : IORiN3Object
    {
        /// <summary>
        /// Used only to resolve child containers by id during the recursive create and delete
        /// walks.
        /// </summary>
        private IORiN3Containers? _containers;
        private IId<T>? _id;
        private bool _disposed;
        /// <summary>
        /// A non-null value is exactly what Attached means. Create and attach set it; detach and
        /// NotifyDeleted clear it.
        /// </summary>
        private S? _object;
        protected readonly IMessenger _messenger;
        protected readonly T _data;
        protected readonly IObjectValueSerializer _objectValueSerializer;
        protected readonly IObjectValueDeserializer _objectValueDeserializer;

        /// <summary>
        /// Last status read from the provider object; it is reset to 0 whenever the object is
        /// detached or deleted.
        /// </summary>
        private int _lastStatus;

        protected ORiN3Container(IMessenger messenger, IORiN3Containers orin3Containers, IId<T> id, T data, IObjectValueSerializer objectValueSerializer, IObjectValueDeserializer objectValueDeserializer)
        {
            _messenger = messenger;
            _containers = orin3Containers;
            _id = id;
            _data = data;
            _objectValueSerializer = objectValueSerializer;
            _objectValueDeserializer = objectValueDeserializer;
        }

        public abstract bool CanCreate { get; }
        protected abstract Task<S> CreateCoreAsync(CancellationToken token);
        protected abstract string GetTagData();
        protected abstract Task DeleteCoreAsync(CancellationToken token);
        protected abstract Task<S> AttachCoreAsync(CancellationToken token);
        protected abstract Task DetachCoreAsync(CancellationToken token);
        public abstract Task RefreshCacheAsync(CancellationToken token);

        public IId<T> Id => _id!;
        public S Object
        {
            get
            {
                // Both checks throw the same error; the second one also narrows the nullable field
                // for the compiler.
                if (!Attached) throw new System.InvalidOperationException("Not attached.");
                return _object ?? throw new System.InvalidOperationException("Not attached.");
            }
        }
        /// <summary>
        /// Starts empty, and only subclasses can replace it.
        /// </summary>
        public IChild[] ChildrenCache { get; protected set; } = [];
        public bool Attached => _object is not null;
        protected int LastStatus
        {
            get
            {
                return _lastStatus;
            }
            private set
            {
                // Only a real change sends ObjectStatusChangedMessage. For example, polling 0, 1,
                // 1 sends one message, on the change to 1, and the repeated 1 sends nothing.
                if (_lastStatus != value)
                {
                    _lastStatus = value;
                    _messenger.Send(new ObjectStatusChangedMessage<T>(Id));
                }
            }
        }
        /// <summary>
        /// Defaults to an empty delegate so DisposeAsync can call it without a null check.
        /// </summary>
        public System.Action OnDisposed { get; set; } = () => { };

        /// <summary>
        /// Parses the subclass's tag text as an object dictionary and writes each entry back
        /// through SetTagAsync. Each value is turned into a typed string here and deserialized
        /// again inside SetTagAsync. Empty or unparseable tag text means no tags are set, and no
        /// error is raised.
        /// </summary>
        private async Task SetTagsAtCreationAsync(CancellationToken token)
        {
            var tags = GetTagData();
            if (string.IsNullOrEmpty(tags)) return;
            if (!_objectValueDeserializer.TryToObject(ORiN3ValueType.ObjectDictionary, tags, out var tagsObj)) return;
            if (tagsObj is not IEnumerable<KeyValuePair<string, object>> tagsObj2) return;

            foreach (var it in tagsObj2)
            {
                // An entry that cannot be serialized is skipped, and a failed SetTagAsync also
                // skips only that tag, so one bad tag never aborts the creation.
                if (!_objectValueSerializer.TryFromObject(it.Value, out var s)) continue;
                try
                {
                    await SetTagAsync(it.Key, s.Type, s.Value, token).ConfigureAwait(false);
                }
                catch { continue; }
            }
        }

        /// <summary>
        /// Creation order matters: the object must be stored before tags are set, because
        /// SetTagAsync goes through Object, which throws when nothing is attached. Status is read
        /// next, and the messages are sent only after both steps succeed.
        /// </summary>
        public async Task CreateAsync(CancellationToken token)
        {
            if (!CanCreate) throw new System.InvalidOperationException("Cannot create.");
            try
            {
                _object = await CreateCoreAsync(token).ConfigureAwait(false);

                await SetTagsAtCreationAsync(token).ConfigureAwait(false);
                await UpdateStatusAsync(token).ConfigureAwait(false);
                _messenger.Send(new ObjectAttachedMessage<T>(Id));
                _messenger.Send<ObjectAttachedChangedMessage>();
            }
            catch (System.Exception) when (token.IsCancellationRequested)
            {
                // TryAttachAsync returns default in this base class, so without an override a
                // half-created object with no reference is not deleted here. An override finding no
                // object of that name throws InvalidOperationException; the cancellation is reported
                // instead.
                try
                {
                    // ??= keeps the reference if CreateCoreAsync had already returned before a
                    // later step saw the cancellation.
                    _object ??= await TryAttachAsync(System.Threading.CancellationToken.None).ConfigureAwait(false);
                }
                catch (System.InvalidOperationException) { }
                // Cleanup runs with CancellationToken.None so it is not cancelled too.
                // DeleteOneAsync does nothing when no reference was recovered, and the original
                // exception is then rethrown.
                await DeleteOneAsync(System.Threading.CancellationToken.None).ConfigureAwait(false);
                throw;
            }
        }

        /// <summary>
        /// The base version yields once and returns null, so the cancellation cleanup in
        /// CreateAsync finds nothing to delete unless a subclass overrides this.
        /// </summary>
        protected virtual async Task<S?> TryAttachAsync(CancellationToken token)
        {
            await Task.Yield();
            return default;
        }

        /// <summary>
        /// The step CreateAllAsync runs for this node itself, so subclasses can change how their
        /// own node is created during a tree creation.
        /// </summary>
        protected virtual async Task CreateInCreateAllAsync(CancellationToken token)
        {
            await CreateAsync(token).ConfigureAwait(false);
        }

        public async Task CreateAllAsync(CancellationToken token)
        {
            await CreateAllAsync(_data, token).ConfigureAwait(false);
        }

        /// <summary>
        /// Creates this node first, so children are created under an existing parent. An error from
        /// this node propagates and stops the walk. Each child's error is logged and the loop goes
        /// on, so one failing branch does not stop its siblings. Child records of other types are
        /// skipped.
        /// </summary>
        private async Task CreateAllAsync(IORiN3ObjectData data, CancellationToken token)
        {
            await CreateInCreateAllAsync(token).ConfigureAwait(false);

            if (data is IORiN3ParentData data2)
            {
                foreach (var it in data2.GetChildren())
                {
                    try
                    {
                        switch (it)
                        {
                            case IORiN3RootObjectData data3:
                                await _containers!.GetORiN3RootObject(data3.Id).CreateAllAsync(token).ConfigureAwait(false);
                                break;
                            case IORiN3ControllerData data3:
                                await _containers!.GetORiN3Controller(data3.Id).CreateAllAsync(token).ConfigureAwait(false);
                                break;
                            case IORiN3ModuleData data4:
                                await _containers!.GetORiN3Module(data4.Id).CreateAllAsync(token).ConfigureAwait(false);
                                break;
                            case IORiN3EventData data6:
                                await _containers!.GetORiN3Event(data6.Id).CreateAllAsync(token).ConfigureAwait(false);
                                break;
                            case IORiN3FileData data7:
                                await _containers!.GetORiN3File(data7.Id).CreateAllAsync(token).ConfigureAwait(false);
                                break;
                            case IORiN3JobData data8:
                                await _containers!.GetORiN3Job(data8.Id).CreateAllAsync(token).ConfigureAwait(false);
                                break;
                            case IORiN3StreamData data9:
                                await _containers!.GetORiN3Stream(data9.Id).CreateAllAsync(token).ConfigureAwait(false);
                                break;
                            case IORiN3VariableData data10:
                                await _containers!.GetORiN3Variable(data10.Id).CreateAllAsync(token).ConfigureAwait(false);
                                break;
                            default: continue;
                        }
                    }
                    catch (System.Exception ex)
                    {
                        // The name comes from IDisplayData when the child implements it; otherwise
                        // the interpolation prints an empty name.
                        GalvolixLogger.LogError(ex, $"Failed to create an object. [Name={(it as IDisplayData)?.Name}, Detail={ex.Message}]");
                    }
                }
            }
        }

        /// <summary>
        /// Deletes only this node's provider object and does nothing when it is not attached. On
        /// success the container is reset and the delete messages are sent.
        /// </summary>
        private async Task DeleteOneAsync(CancellationToken token)
        {
            if (!Attached) return;

            try
            {
                await DeleteCoreAsync(token).ConfigureAwait(false);
            }
            catch (System.Exception ex)
            {
                // For a ProviderClientException with this result code, the object's status is
                // probed. If the probe fails, the object is taken as gone and the container is
                // reset. The original exception is rethrown in either case, so the caller still
                // sees a failure.
                if ((ex is ProviderClientException ex2) && ((int)ex2.ResultCode == 536870910))
                {
                    using var cts = new System.Threading.CancellationTokenSource();
                    // The probe gets its own 10000 ms (10 s) timeout, independent of the caller's
                    // token.
                    cts.CancelAfter(10000);
                    try
                    {
                        await Object.GetStatusAsync(cts.Token).ConfigureAwait(false);
                    }
                    catch { NotifyDeleted(); }
                    throw;
                }
                throw;
            }
            NotifyDeleted();
        }

        /// <summary>
        /// The status is reset while the reference still exists, which may send a status-changed
        /// message first. The detached, attached-changed and deleted messages follow in that order.
        /// </summary>
        private void NotifyDeleted()
        {
            LastStatus = 0;
            _object = default;
            _messenger.Send(new ObjectDetachedMessage<T>(Id));
            _messenger.Send<ObjectAttachedChangedMessage>();
            _messenger.Send(new ObjectDeletedMessage<T>(Id));
        }

        public async Task DeleteAsync(CancellationToken token)
        {
            await DeleteAsync(_data, token).ConfigureAwait(false);
        }

        /// <summary>
        /// Deletes children before the parent. Unlike CreateAllAsync, a child failure is not
        /// caught, so the walk stops there and this node is not deleted.
        /// </summary>
        private async Task DeleteAsync(IORiN3ObjectData data, CancellationToken token)
        {
            if (data is IORiN3ParentData data2)
            {
                foreach (var it in data2.GetChildren())
                {
                    switch (it)
                    {
                        case IORiN3RootObjectData data3:
                            await _containers!.GetORiN3RootObject(data3.Id).DeleteAsync(token).ConfigureAwait(false);
                            break;
                        case IORiN3ControllerData data3:
                            await _containers!.GetORiN3Controller(data3.Id).DeleteAsync(token).ConfigureAwait(false);
                            break;
                        case IORiN3ModuleData data4:
                            await _containers!.GetORiN3Module(data4.Id).DeleteAsync(token).ConfigureAwait(false);
                            break;
                        case IORiN3EventData data6:
                            await _containers!.GetORiN3Event(data6.Id).DeleteAsync(token).ConfigureAwait(false);
                            break;
                        case IORiN3FileData data7:
                            await _containers!.GetORiN3File(data7.Id).DeleteAsync(token).ConfigureAwait(false);
                            break;
                        case IORiN3JobData data8:
                            await _containers!.GetORiN3Job(data8.Id).DeleteAsync(token).ConfigureAwait(false);
                            break;
                        case IORiN3StreamData data9:
                            await _containers!.GetORiN3Stream(data9.Id).DeleteAsync(token).ConfigureAwait(false);
                            break;
                        case IORiN3VariableData data10:
                            await _containers!.GetORiN3Variable(data10.Id).DeleteAsync(token).ConfigureAwait(false);
                            break;
                        default: continue;
                    }
                }
            }
            await DeleteOneAsync(token).ConfigureAwait(false);
        }

        public async Task AttachAsync(CancellationToken token)
        {
            // A second attach is a no-op and sends no messages.
            if (Attached) return;
            _object = await AttachCoreAsync(token).ConfigureAwait(false);
            await UpdateStatusAsync(token).ConfigureAwait(false);
            _messenger.Send(new ObjectAttachedMessage<T>(Id));
            _messenger.Send<ObjectAttachedChangedMessage>();
        }

        /// <summary>
        /// Only root-object containers can attach by endpoint; any other container kind throws
        /// NotSupportedException.
        /// </summary>
        public async Task AttachAsync(string endPoint, CancellationToken token)
        {
            if (Attached) return;
            if (this is IORiN3RootObjectContainer data)
            {
                // The endpoint attach result is cast to S; the null-forgiving operators only
                // silence nullability warnings.
                _object = (S)(await data.AttachCoreAsync(endPoint, token).ConfigureAwait(false)!)!;
                await UpdateStatusAsync(token).ConfigureAwait(false);
                _messenger.Send(new ObjectAttachedMessage<T>(Id));
                _messenger.Send<ObjectAttachedChangedMessage>();
            }
            else
            {
                throw new System.NotSupportedException();
            }
        }

        public async Task DetachAsync(CancellationToken token)
        {
            if (!Attached) return;
            // If DetachCoreAsync throws, the reference stays set and the container still counts as
            // attached.
            await DetachCoreAsync(token).ConfigureAwait(false);
            LastStatus = 0;
            _object = default;
            _messenger.Send(new ObjectDetachedMessage<T>(Id));
            _messenger.Send<ObjectAttachedChangedMessage>();
        }

        public async Task<IEnumerable<string>> GetTagKeysAsync(CancellationToken token)
        {
            return await Object.GetTagKeysAsync(token).ConfigureAwait(false);
        }

        /// <summary>
        /// Lazy: each key costs one remote GetTagAsync call, made only as the consumer pulls the
        /// next item. A token given through WithCancellation reaches the calls via
        /// EnumeratorCancellation.
        /// </summary>
        public async IAsyncEnumerable<IORiN3Tag> GetTagsAsync([EnumeratorCancellation] CancellationToken token)
        {
            var keys = await GetTagKeysAsync(token).ConfigureAwait(false);

            foreach (var it in keys)
            {
                var value = await Object.GetTagAsync(it, token).ConfigureAwait(false);
                // Splits the provider value into its ORiN3 value type and string form for display.
                var valueKind = _objectValueSerializer.FromObject(value);
                yield return new ORiN3Tag(it, valueKind.Type, valueKind.Value);
            }
        }

        public async Task SetTagAsync(string key, ORiN3ValueType valueType, string value, CancellationToken token)
        {
            // Turns the typed string back into a provider object before sending it; this is the
            // reverse of the conversion in GetTagsAsync.
            await Object.SetTagAsync(key, _objectValueDeserializer.ToObject(valueType, value)!, token).ConfigureAwait(false);
        }

        public async Task RemoveTagAsync(string key, CancellationToken token)
        {
            await Object.RemoveTagAsync(key, token).ConfigureAwait(false);
        }

        /// <summary>
        /// Refreshes from the provider when attached. When not attached it returns the cached
        /// value, which is 0 after a detach or delete.
        /// </summary>
        public async Task<int> GetStatusAsync(CancellationToken token)
        {
            await UpdateStatusAsync(token).ConfigureAwait(false);
            return LastStatus;
        }

        protected async Task UpdateStatusAsync(CancellationToken token)
        {
            if (Attached)
            {
                var stat = await Object.GetStatusAsync(token).ConfigureAwait(false);
                LastStatus = stat;
            }
        }

        /// <summary>
        /// Disposes the provider object if it is IDisposable and ignores any error from that. It
        /// neither detaches nor sends messages, and a second call returns at once.
        /// </summary>
        public ValueTask DisposeAsync()
        {
            if (_disposed) return ValueTask.CompletedTask;
            try
            {
                if (Attached)
                {
                    if (Object is System.IDisposable iDisposable)
                    {
                        iDisposable.Dispose();
                    }
                }
            }
            catch { }
            // The callback runs before the flag is set, so if it throws, a later DisposeAsync call
            // runs it again.
            OnDisposed();
            _disposed = true;
            System.GC.SuppressFinalize(this);
            return ValueTask.CompletedTask;
        }

        /// <summary>
        /// Adopts a provider object the caller already holds, with no create or attach call to the
        /// provider.
        /// </summary>
        public async Task AttachAsync(S obj, CancellationToken token)
        {
            if (Attached) return;
            _object = obj;
            await UpdateStatusAsync(token).ConfigureAwait(false);
            _messenger.Send(new ObjectAttachedMessage<T>(Id));
            _messenger.Send<ObjectAttachedChangedMessage>();
        }

        /// <summary>
        /// Immutable tag entry yielded by GetTagsAsync, holding the key, value type and string
        /// value.
        /// </summary>
        private record ORiN3Tag(string Key, ORiN3ValueType ValueType, string Value) : IORiN3Tag;
    }
}
