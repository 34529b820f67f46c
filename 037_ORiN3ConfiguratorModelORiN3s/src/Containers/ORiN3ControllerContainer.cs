/*
 * Wraps one provider controller described by saved project data (name, type, option, tag) and runs
 * its lifecycle: creation through the parent's controller creator, attaching to an existing
 * controller found among the parent's cached children, connect and disconnect for open and close,
 * and deletion. The public constructors accept a parent container holding either a root object or
 * a controller. Each passes that parent's Object through lambdas, so the parent object is read
 * when a call runs, not when the container is built. The parent must be attached before this
 * container can be created. RefreshCacheAsync fills ChildrenCache with this controller's children
 * so that child containers can attach to them.
 */
using CommunityToolkit.Mvvm.Messaging;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;
using Design.ORiN3.Configurator.Model.ORiN3s.Containers;
using Design.ORiN3.Configurator.Model.ORiN3s.ValueSerialization;
using Design.ORiN3.Provider.V1;
using Design.ORiN3.Provider.V1.Base;
using Design.ORiN3.Provider.V1.Characteristic;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace ORiN3.Configurator.Model.ORiN3s.Containers;

internal class ORiN3ControllerContainer : ORiN3OpenerContainer<IORiN3ControllerData, IController>
{
    private readonly IORiN3Container _parent;
    private readonly System.Func<IControllerCreator> _getControllerCreator;
    private readonly System.Func<IParent> _getParent;

    /// <summary>
    /// Used when the controller sits directly under the root object, which serves as the controller
    /// creator.
    /// </summary>
    public ORiN3ControllerContainer(
        IMessenger messenger,
        IORiN3Containers orin3Containers,
        IORiN3Container<IRootObject> parent,
        IORiN3ControllerData data,
        IObjectValueSerializer objectValueSerializer,
        IObjectValueDeserializer objectValueDeserializer)
        : this(
            messenger,
            orin3Containers,
            parent,
            () => parent.Object,
            () => parent.Object,
            data,
            objectValueSerializer,
            objectValueDeserializer)
    { }

    /// <summary>
    /// Used when the controller is nested under another controller, which then serves as the
    /// controller creator.
    /// </summary>
    public ORiN3ControllerContainer(
        IMessenger messenger,
        IORiN3Containers orin3Containers,
        IORiN3Container<IController> parent,
        IORiN3ControllerData data,
        IObjectValueSerializer objectValueSerializer,
        IObjectValueDeserializer objectValueDeserializer)
        : this(
            messenger,
            orin3Containers,
            parent,
            () => parent.Object,
            () => parent.Object,
            data,
            objectValueSerializer,
            objectValueDeserializer)
    { }

    /// <summary>
    /// The base receives data.Id as the container's identifier.
    /// </summary>
    private ORiN3ControllerContainer(
        IMessenger messenger,
        IORiN3Containers orin3Containers,
        IORiN3Container parent,
        System.Func<IControllerCreator> getControllerCreator,
        System.Func<IParent> getParent,
        IORiN3ControllerData data,
        IObjectValueSerializer objectValueSerializer,
        IObjectValueDeserializer objectValueDeserializer)
        : base(
            messenger,
            orin3Containers,
            data.Id,
            data,
            objectValueSerializer,
            objectValueDeserializer)
    {
        _parent = parent;
        _getControllerCreator = getControllerCreator;
        _getParent = getParent;
    }

    /// <summary>
    /// True only when the parent is attached and this container is not. For example, an attached
    /// parent with this container already attached gives false.
    /// </summary>
    public override bool CanCreate => _parent.Attached && !Attached;

    protected override async Task<IController> CreateCoreAsync(CancellationToken token)
    {
        // The creator is fetched from the parent at this moment, so the parent must already hold
        // its object.
        var controller = await _getControllerCreator().CreateControllerAsync(_data.Name, _data.Type, _data.Option, token).ConfigureAwait(false);
        return controller;
    }

    protected override string GetTagData()
    {
        return _data.Tag;
    }

    /// <summary>
    /// During a bulk create, the controller is connected right after it is made.
    /// </summary>
    protected override async Task CreateInCreateAllAsync(CancellationToken token)
    {
        await CreateAsync(token).ConfigureAwait(false);
        await OpenAsync(token).ConfigureAwait(false);
    }

    protected override async Task DeleteCoreAsync(CancellationToken token)
    {
        await Object.DeleteAsync(token).ConfigureAwait(false);
    }

    protected override async Task<IController> AttachCoreAsync(CancellationToken token)
    {
        await Task.Yield();
        // The parent's cache must already be filled. A match needs both name and option, and type
        // is not compared. First throws InvalidOperationException when nothing matches; if several
        // match, the earliest cached one wins.
        var controller = _parent.ChildrenCache
            .OfType<IController>()
            .First(it => it.Name == _data.Name
                         && it.Option == _data.Option);
        return controller;
    }

    protected override Task DetachCoreAsync(CancellationToken c)
    {
        // Note: コントローラーはデタッチ時になにもしなくてよい
        return Task.CompletedTask;
    }

    /// <summary>
    /// An already-attached controller is returned as is. Otherwise the parent's cache is refreshed
    /// first, so the lookup sees current children. A missing match throws rather than returning
    /// null.
    /// </summary>
    protected override async Task<IController?> TryAttachAsync(CancellationToken token)
    {
        if (Attached)
        {
            return Object;
        }

        await _parent.RefreshCacheAsync(token).ConfigureAwait(false);
        var helper = await AttachCoreAsync(token).ConfigureAwait(false);
        return helper;
    }

    protected override async Task OpenCoreAsync(CancellationToken token)
    {
        // Note: コントローラーは引数なしで接続する
        await Object.ConnectAsync(token).ConfigureAwait(false);
    }

    protected override async Task OpenCoreAsync(IDictionary<string, object> argument, CancellationToken token)
    {
        await Object.ConnectAsync(argument, token).ConfigureAwait(false);
    }

    protected override async Task CloseCoreAsync(CancellationToken token)
    {
        await Object.DisconnectAsync(token).ConfigureAwait(false);
    }

    protected override async Task CloseCoreAsync(IDictionary<string, object> argument, CancellationToken token)
    {
        await Object.DisconnectAsync(argument, token).ConfigureAwait(false);
    }

    public override async Task RefreshCacheAsync(CancellationToken token)
    {
        // Child ids are fetched first. Then every child is requested concurrently, and
        // Task.WhenAll keeps the results in id order.
        var childrenIds = await Object.GetChildIdsAsync(token).ConfigureAwait(false);
        var children = await Task.WhenAll(childrenIds.Select(it => Object.GetChildAsync(it, token))).ConfigureAwait(false);
        // The whole cache is replaced. No child ids leaves it as an empty array.
        ChildrenCache = children;
    }
}
