/*
 * Wraps one stream that belongs to a root, controller or module container: it creates the stream
 * through its parent, finds it among the parent's cached children, and opens, closes or deletes
 * it. The public constructors pass lambdas over parent.Object, so the creator is read when it is
 * called, not when this container is built. Attaching first refreshes the parent's cache, then
 * picks the stream by name and option.
 */
using CommunityToolkit.Mvvm.Messaging;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;
using Design.ORiN3.Configurator.Model.ORiN3s.Containers;
using Design.ORiN3.Configurator.Model.ORiN3s.ValueSerialization;
using Design.ORiN3.Provider.V1;
using Design.ORiN3.Provider.V1.Base;
using Design.ORiN3.Provider.V1.Characteristic;
using System.Diagnostics.CodeAnalysis;

namespace ORiN3.Configurator.Model.ORiN3s.Containers;

internal class ORiN3StreamContainer : ORiN3OpenerContainer<IORiN3StreamData, IStream>
{
    private readonly IORiN3Container _parent;
    /// <summary>
    /// Called on each create, so it uses whatever object the parent holds at that moment.
    /// </summary>
    private readonly Func<IChildCreator> _getChildCreator;
    private readonly Func<IParent> _getParent;
    public ORiN3StreamContainer(
        IMessenger messenger,
        IORiN3Containers orin3Containers,
        IORiN3Container<IRootObject> parent,
        IORiN3StreamData data,
        IObjectValueSerializer objectValueSerializer,
        IObjectValueDeserializer objectValueDeserializer)
        : this(messenger, orin3Containers, parent, () => parent.Object, () => parent.Object, data, objectValueSerializer, objectValueDeserializer)
    {
    }
    public ORiN3StreamContainer(
        IMessenger messenger,
        IORiN3Containers orin3Containers,
        IORiN3Container<IController> parent,
        IORiN3StreamData data,
        IObjectValueSerializer objectValueSerializer,
        IObjectValueDeserializer objectValueDeserializer)
        : this(messenger, orin3Containers, parent, () => parent.Object, () => parent.Object, data, objectValueSerializer, objectValueDeserializer)
    {
    }
    public ORiN3StreamContainer(
        IMessenger messenger,
        IORiN3Containers orin3Containers,
        IORiN3Container<IModule> parent,
        IORiN3StreamData data,
        IObjectValueSerializer objectValueSerializer,
        IObjectValueDeserializer objectValueDeserializer)
        : this(messenger, orin3Containers, parent, () => parent.Object, () => parent.Object, data, objectValueSerializer, objectValueDeserializer)
    {
    }

    /// <summary>
    /// The base receives data.Id as this container's identifier, alongside the data itself.
    /// </summary>
    private ORiN3StreamContainer(
        IMessenger messenger,
        IORiN3Containers orin3Containers,
        IORiN3Container parent,
        Func<IChildCreator> getChildCreator,
        Func<IParent> getParent,
        IORiN3StreamData data,
        IObjectValueSerializer objectValueSerializer,
        IObjectValueDeserializer objectValueDeserializer)
        : base(messenger, orin3Containers, data.Id, data, objectValueSerializer, objectValueDeserializer)
    {
        _parent = parent;
        _getChildCreator = getChildCreator;
        _getParent = getParent;
    }

    /// <summary>
    /// Creation needs a live parent and no stream yet; for example, parent attached and stream
    /// detached gives true, and both attached gives false.
    /// </summary>
    public override bool CanCreate => _parent.Attached && !Attached;

    protected override async Task<IStream> CreateCoreAsync(CancellationToken token) =>
        await _getChildCreator().CreateStreamAsync(_data.Name, _data.Type, _data.Option, token).ConfigureAwait(false);

    protected override async Task DeleteCoreAsync(CancellationToken token)
    {
        // Object is the attached stream, so deleting assumes a prior create or attach.
        await Object.DeleteAsync(token).ConfigureAwait(false);
    }

    protected override async Task<IStream> AttachCoreAsync(CancellationToken token)
    {
        // Yield makes the method complete asynchronously even though the lookup below is
        // synchronous.
        await Task.Yield();
        // Matching uses name and option only, not type; First throws InvalidOperationException
        // when no cached stream matches.
        return _parent
            .ChildrenCache
            .OfType<IStream>()
            .First(it => it.Name == _data.Name && it.Option == _data.Option);
    }

    protected override Task DetachCoreAsync(CancellationToken c)
    {
        // Nothing is held locally, so detaching needs no remote call.
        return Task.CompletedTask;
    }

    protected override async Task<IStream?> TryAttachAsync(CancellationToken token)
    {
        // An already attached stream is returned as is, skipping the refresh.
        if (Attached)
        { 
            return Object;
        }
        // The refresh runs before the lookup so that a stream created elsewhere appears in
        // ChildrenCache.
        await _parent.RefreshCacheAsync(token).ConfigureAwait(false);

        return await AttachCoreAsync(token).ConfigureAwait(false);
    }

    protected override async Task OpenCoreAsync(CancellationToken token)
    {
        await Object.OpenAsync(token).ConfigureAwait(false);
    }

    protected override async Task OpenCoreAsync(IDictionary<string, object> argument, CancellationToken token)
    {
        await Object.OpenAsync(argument, token).ConfigureAwait(false);
    }

    protected override async Task CloseCoreAsync(CancellationToken token)
    {
        await Object.CloseAsync(token).ConfigureAwait(false);
    }

    protected override async Task CloseCoreAsync(IDictionary<string, object> argument, CancellationToken token)
    {
        await Object.CloseAsync(argument, token).ConfigureAwait(false);
    }

    protected override string? GetTagData() => _data.Tag;

    public override Task RefreshCacheAsync(CancellationToken token)
    {
        // Streams have no children, so any call to refresh throws rather than doing nothing.
        throw new InvalidOperationException("Streams do not have children.");
    }
}
