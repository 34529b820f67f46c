/*
 * Wraps one provider event described by saved project data and runs its lifecycle: creation
 * through the parent's child creator, attaching by matching name and option among the parent's
 * cached children, deletion, and handler subscription. The parent container may hold a root
 * object, a controller or a module. Each constructor passes that parent's Object through lambdas
 * that are evaluated at call time. One subscription key is kept in a field; detaching removes the
 * subscription, and the key goes back to -1. Events have no children, so refreshing this
 * container's cache throws.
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

internal class ORiN3EventContainer :
    ORiN3Container<IORiN3EventData, IEvent>,
    IORiN3EventContainer
{
    private readonly IORiN3Container _parent;
    private readonly System.Func<IChildCreator> _getChildCreator;
    private readonly System.Func<IParent> _getParent;
    /// <summary>
    /// -1 means no handler is subscribed; any other value is the key returned by the event's
    /// Subscribe.
    /// </summary>
    private int _subscriptionKey = -1;

    #region Constructors

    public ORiN3EventContainer(
        IMessenger messenger,
        IORiN3Containers orin3Containers,
        IORiN3Container<IRootObject> parent,
        IORiN3EventData data,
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

    public ORiN3EventContainer(
        IMessenger messenger,
        IORiN3Containers orin3Containers,
        IORiN3Container<IController> parent,
        IORiN3EventData data,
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

    public ORiN3EventContainer(
        IMessenger messenger,
        IORiN3Containers orin3Containers,
        IORiN3Container<IModule> parent,
        IORiN3EventData data,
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

    private ORiN3EventContainer(
        IMessenger messenger,
        IORiN3Containers orin3Containers,
        IORiN3Container parent,
        System.Func<IChildCreator> getChildCreator,
        System.Func<IParent> getParent,
        IORiN3EventData data,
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
        _getChildCreator = getChildCreator;
        _getParent = getParent;
    }

    #endregion

    public override bool CanCreate => _parent.Attached && !Attached;

    /// <summary>
    /// The parent's object is used as the child creator and must exist when this runs.
    /// </summary>
    protected override async Task<IEvent> CreateCoreAsync(CancellationToken token)
    {
        var evt = await _getChildCreator().CreateEventAsync(_data.Name, _data.Type, _data.Option, token).ConfigureAwait(false);
        return evt;
    }

    protected override async Task DeleteCoreAsync(CancellationToken token)
    {
        await Object.DeleteAsync(token).ConfigureAwait(false);
    }

    protected override async Task<IEvent> AttachCoreAsync(CancellationToken token)
    {
        await Task.Yield();
        // Needs the parent cache refreshed beforehand. Only name and option are compared. First
        // throws when no cached event matches, and picks the earliest one when several do.
        var evt = _parent.ChildrenCache
            .OfType<IEvent>()
            .First(it => it.Name == _data.Name
                         && it.Option == _data.Option);
        return evt;
    }

    protected override Task DetachCoreAsync(CancellationToken c)
    {
        // A subscription is dropped whenever the container detaches.
        Unsubscribe();
        return Task.CompletedTask;
    }

    /// <summary>
    /// The parent cache is refreshed before the lookup. No match throws instead of yielding null.
    /// </summary>
    protected override async Task<IEvent?> TryAttachAsync(CancellationToken token)
    {
        if (Attached)
        {
            return Object;
        }

        await _parent.RefreshCacheAsync(token).ConfigureAwait(false);
        var helper = await AttachCoreAsync(token).ConfigureAwait(false);
        return helper;
    }

    protected override string GetTagData()
    {
        return _data.Tag;
    }

    public override Task RefreshCacheAsync(CancellationToken token)
    {
        // Any path that asks an event container for its children ends in this exception.
        throw new System.InvalidOperationException("Events do not have children.");
    }

    public void Subscribe(System.Action<IDictionary<string, object>> handler)
    {
        // Object must be attached. Calling this again replaces the stored key with the new one.
        _subscriptionKey = Object.Subscribe(handler);
    }

    public void Unsubscribe()
    {
        // With no subscription this returns at once, so detaching without ever subscribing, or
        // unsubscribing twice, does nothing.
        if (_subscriptionKey == -1)
        {
            return;
        }
        Object.Unsubscribe(_subscriptionKey);
        // The reset makes a later Unsubscribe a no-op until Subscribe is called again.
        _subscriptionKey = -1;
    }
}
