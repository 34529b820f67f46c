/*
 * Binds one job entry from the project settings to a live provider job object under a root,
 * controller or module parent. The job is created through the parent's child-creation interface,
 * or found again in the parent's children cache by name and option. Attaching needs the parent to
 * be attached first. The container's open and close map to the job's start and stop, with or
 * without an argument dictionary. Jobs are leaves, so refreshing a cache on this container throws.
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

internal class ORiN3JobContainer : ORiN3OpenerContainer<IORiN3JobData, IJob>
{
    private readonly IORiN3Container _parent;
    private readonly Func<IChildCreator> _getChildCreator;
    private readonly Func<IParent> _getParent;

    /// <summary>
    /// Each public constructor takes a parent of a different kind, and all three pass lambdas that
    /// read parent.Object. Because the object is read only when the lambda runs, a parent attached
    /// after construction is still used.
    /// </summary>
    public ORiN3JobContainer(
        IMessenger messenger,
        IORiN3Containers orin3Containers,
        IORiN3Container<IRootObject> parent,
        IORiN3JobData data,
        IObjectValueSerializer objectValueSerializer,
        IObjectValueDeserializer objectValueDeserializer
        ) : this(messenger, orin3Containers, parent, () => parent.Object, () => parent.Object, data, objectValueSerializer, objectValueDeserializer) { }

    public ORiN3JobContainer(
        IMessenger messenger,
        IORiN3Containers orin3Containers,
        IORiN3Container<IController> parent,
        IORiN3JobData data,
        IObjectValueSerializer objectValueSerializer,
        IObjectValueDeserializer objectValueDeserializer
        ) : this(messenger, orin3Containers, parent, () => parent.Object, () => parent.Object, data, objectValueSerializer, objectValueDeserializer) { }

    public ORiN3JobContainer(
        IMessenger messenger,
        IORiN3Containers orin3Containers,
        IORiN3Container<IModule> parent,
        IORiN3JobData data,
        IObjectValueSerializer objectValueSerializer,
        IObjectValueDeserializer objectValueDeserializer
        ) : this(messenger, orin3Containers, parent, () => parent.Object, () => parent.Object, data, objectValueSerializer, objectValueDeserializer) { }


    /// <summary>
    /// The base container is keyed by data.Id.
    /// </summary>
    private ORiN3JobContainer(
        IMessenger messenger,
        IORiN3Containers orin3Containers,
        IORiN3Container parent,
        Func<IChildCreator> getChildCreator,
        Func<IParent> getParent,
        IORiN3JobData data,
        IObjectValueSerializer objectValueSerializer,
        IObjectValueDeserializer objectValueDeserializer
        ) : base(messenger, orin3Containers, data.Id, data, objectValueSerializer, objectValueDeserializer)
    {
        _parent = parent;
        _getChildCreator = getChildCreator;
        _getParent = getParent;
    }

    /// <summary>
    /// Creation is offered only when the parent has a live object and this job is not yet bound to
    /// one.
    /// </summary>
    public override bool CanCreate => _parent.Attached && !Attached;

    protected override async Task<IJob> CreateCoreAsync(CancellationToken token)
    {
        // Name, type and option are passed unchanged, so AttachCoreAsync can later find the job
        // again by name and option.
        return await _getChildCreator().CreateJobAsync(_data.Name, _data.Type, _data.Option, token).ConfigureAwait(false);
    }

    protected override async Task DeleteCoreAsync(CancellationToken token)
    {
        await Object.DeleteAsync(token).ConfigureAwait(false);
    }

    protected override async Task<IJob> AttachCoreAsync(CancellationToken token)
    {
        // The yield makes the method asynchronous even though the lookup is synchronous.
        await Task.Yield();
        // Type is not part of the match. First throws InvalidOperationException if no cached job
        // matches.
        return _parent.ChildrenCache.OfType<IJob>().First(it => it.Name == _data.Name && it.Option == _data.Option);
    }

    /// <summary>
    /// Detaching makes no provider call.
    /// </summary>
    protected override Task DetachCoreAsync(CancellationToken c)
    {
        return Task.CompletedTask;
    }

    protected override async Task<IJob?> TryAttachAsync(CancellationToken token)
    {
        if (Attached)
        {
            return Object!;
        }

        // The parent's cache is refreshed before the lookup, so a job that exists remotely but is
        // not yet cached can still be found.
        await _parent.RefreshCacheAsync(token).ConfigureAwait(false);
        return await AttachCoreAsync(token).ConfigureAwait(false);
    }

    protected override async Task OpenCoreAsync(CancellationToken token)
    {
        // For a job, opening means starting it.
        await Object.StartAsync(token).ConfigureAwait(false);
    }

    protected override async Task OpenCoreAsync(IDictionary<string, object> argument, CancellationToken token)
    {
        await Object.StartAsync(argument, token).ConfigureAwait(false);
    }

    protected override async Task CloseCoreAsync(CancellationToken token)
    {
        // For a job, closing means stopping it.
        await Object.StopAsync(token).ConfigureAwait(false);
    }

    protected override async Task CloseCoreAsync(IDictionary<string, object> argument, CancellationToken token)
    {
        await Object.StopAsync(argument, token).ConfigureAwait(false);
    }

    protected override string? GetTagData()
    {
        return _data.Tag;
    }

    /// <summary>
    /// A job has no children, so calling this is a usage error.
    /// </summary>
    public override Task RefreshCacheAsync(CancellationToken token)
    {
        throw new InvalidOperationException("Jobs do not have children.");
    }
}
