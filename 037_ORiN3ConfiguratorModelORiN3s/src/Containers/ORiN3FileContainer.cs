/*
 * Binds one file entry from the project settings to a live provider file object under a root,
 * controller or module parent. The file is created through the parent's child-creation interface,
 * or found again in the parent's children cache by name and option. Attaching needs the parent to
 * be attached first. Open and close go straight to the file's own open and close calls, with or
 * without an argument dictionary. Files are leaves, so refreshing a cache on this container
 * throws.
 */
using CommunityToolkit.Mvvm.Messaging;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;
using Design.ORiN3.Configurator.Model.ORiN3s.Containers;
using Design.ORiN3.Configurator.Model.ORiN3s.ValueSerialization;
using Design.ORiN3.Provider.V1;
using Design.ORiN3.Provider.V1.Base;
using Design.ORiN3.Provider.V1.Characteristic;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace ORiN3.Configurator.Model.ORiN3s.Containers;

internal class ORiN3FileContainer : ORiN3OpenerContainer<IORiN3FileData, IFile>
{
    private readonly IORiN3Container _parent;
    private readonly Func<IChildCreator> _getChildCreator;
    private readonly Func<IParent> _getParent;

    /// <summary>
    /// Each public constructor takes a parent of a different kind, and all three pass lambdas that
    /// read parent.Object. Because the object is read only when the lambda runs, a parent attached
    /// after this container is built is still seen.
    /// </summary>
    public ORiN3FileContainer(
        IMessenger messenger,
        IORiN3Containers orin3Containers,
        IORiN3Container<IRootObject> parent,
        IORiN3FileData data,
        IObjectValueSerializer objectValueSerializer,
        IObjectValueDeserializer objectValueDeserializer
        ) : this(messenger, orin3Containers, parent, () => parent.Object, () => parent.Object, data, objectValueSerializer, objectValueDeserializer) { }

    public ORiN3FileContainer(
        IMessenger messenger,
        IORiN3Containers orin3Containers,
        IORiN3Container<IController> parent,
        IORiN3FileData data,
        IObjectValueSerializer objectValueSerializer,
        IObjectValueDeserializer objectValueDeserializer
        ) : this(messenger, orin3Containers, parent, () => parent.Object, () => parent.Object, data, objectValueSerializer, objectValueDeserializer) { }

    public ORiN3FileContainer(
        IMessenger messenger,
        IORiN3Containers orin3Containers,
        IORiN3Container<IModule> parent,
        IORiN3FileData data,
        IObjectValueSerializer objectValueSerializer,
        IObjectValueDeserializer objectValueDeserializer
        ) : this(messenger, orin3Containers, parent, () => parent.Object, () => parent.Object, data, objectValueSerializer, objectValueDeserializer) { }


    /// <summary>
    /// The base container gets data.Id as its identifier.
    /// </summary>
    private ORiN3FileContainer(
        IMessenger messenger,
        IORiN3Containers orin3Containers,
        IORiN3Container parent,
        Func<IChildCreator> getChildCreator,
        Func<IParent> getParent,
        IORiN3FileData data,
        IObjectValueSerializer objectValueSerializer,
        IObjectValueDeserializer objectValueDeserializer
        ) : base(messenger, orin3Containers, data.Id, data, objectValueSerializer, objectValueDeserializer)
    {
        _parent = parent;
        _getChildCreator = getChildCreator;
        _getParent = getParent;
    }

    /// <summary>
    /// Creation is offered only when the parent has a live object to create under and this file is
    /// not yet bound to one.
    /// </summary>
    public override bool CanCreate => _parent.Attached && !Attached;

    protected override async Task<IFile> CreateCoreAsync(CancellationToken token)
    {
        // Name, type and option from the saved data are passed as given, so the created file can
        // later be matched by name and option in AttachCoreAsync.
        return await _getChildCreator().CreateFileAsync(_data.Name, _data.Type, _data.Option, token).ConfigureAwait(false);
    }

    protected override async Task DeleteCoreAsync(CancellationToken token)
    {
        await Object.DeleteAsync(token).ConfigureAwait(false);
    }

    /// <summary>
    /// The yield keeps the method truly asynchronous even though the lookup itself is synchronous.
    /// </summary>
    protected override async Task<IFile> AttachCoreAsync(CancellationToken token)
    {
        await Task.Yield();
        // Only name and option are compared, not type. First throws InvalidOperationException when
        // no cached file matches, so an absent file fails here rather than yielding null.
        return _parent.ChildrenCache.OfType<IFile>().First(it => it.Name == _data.Name && it.Option == _data.Option);
    }

    /// <summary>
    /// No provider call is needed to detach.
    /// </summary>
    protected override Task DetachCoreAsync(CancellationToken c)
    {
        return Task.CompletedTask;
    }

    protected override async Task<IFile?> TryAttachAsync(CancellationToken token)
    {
        if (Attached)
        {
            return Object!;
        }

        // The parent's cache is refreshed first, so a file that exists remotely but is not yet
        // cached can still be found.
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

    protected override string? GetTagData()
    {
        return _data.Tag;
    }

    /// <summary>
    /// A file has no children, so any call here is a usage error.
    /// </summary>
    public override Task RefreshCacheAsync(CancellationToken token)
    {
        throw new InvalidOperationException("Files do not have children.");
    }
}
