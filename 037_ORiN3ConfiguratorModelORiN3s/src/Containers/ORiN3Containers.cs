/*
 * Keeps a flat registry of live ORiN3 containers that mirrors the project's ORiN3 object tree,
 * driven by messenger notifications. Each ChildrenInsertedMessage builds a container for the new
 * child data and hands it its parent's container, which is looked up in the same registry. Each
 * ChildrenRemovedMessage finds the child's container and disposes it synchronously. The typed
 * getters serve both outside callers and the insert handlers, so a parent's insert must be handled
 * before any of its children's; entries leave the list through the OnDisposed callback installed
 * in Add, and DisposeAll tears down everything still registered.
 */
using CommunityToolkit.Mvvm.Messaging;
using Design.ORiN3.Configurator.Core.Base;
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Data.Project;
using Design.ORiN3.Configurator.Model.Data.Project.Setting;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.Project;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Messages.ORiN3Objects;
using Design.ORiN3.Configurator.Model.ORiN3s;
using Design.ORiN3.Configurator.Model.ORiN3s.Containers;
using Design.ORiN3.Configurator.Model.ORiN3s.ValueSerialization;
using Design.ORiN3.GrpcChannelUtilities;
using Design.ORiN3.RemoteEngine.Client;
using System.Collections.Generic;
using System.Linq;

namespace ORiN3.Configurator.Model.ORiN3s.Containers;

/// <summary>
/// One IRecipient is declared per supported parent/child pairing, each once for insertion and once
/// for removal: the root object under IORiN3Data, seven child kinds under a root object, seven
/// under a controller and six under a module. A pairing not listed here reaches no handler in this
/// class, so no container is built or disposed for it.
/// </summary>
public class ORiN3Containers :
	ObservableRecipientBase, IORiN3Containers,
	IRecipient<ChildrenInsertedMessage<IORiN3Data, IORiN3RootObjectData>>,
	IRecipient<ChildrenInsertedMessage<IORiN3RootObjectData, IORiN3ControllerData>>,
	IRecipient<ChildrenInsertedMessage<IORiN3RootObjectData, IORiN3ModuleData>>,
	IRecipient<ChildrenInsertedMessage<IORiN3RootObjectData, IORiN3EventData>>,
	IRecipient<ChildrenInsertedMessage<IORiN3RootObjectData, IORiN3FileData>>,
	IRecipient<ChildrenInsertedMessage<IORiN3RootObjectData, IORiN3JobData>>,
	IRecipient<ChildrenInsertedMessage<IORiN3RootObjectData, IORiN3StreamData>>,
	IRecipient<ChildrenInsertedMessage<IORiN3RootObjectData, IORiN3VariableData>>,
	IRecipient<ChildrenInsertedMessage<IORiN3ControllerData, IORiN3ControllerData>>,
	IRecipient<ChildrenInsertedMessage<IORiN3ControllerData, IORiN3ModuleData>>,
	IRecipient<ChildrenInsertedMessage<IORiN3ControllerData, IORiN3EventData>>,
	IRecipient<ChildrenInsertedMessage<IORiN3ControllerData, IORiN3FileData>>,
	IRecipient<ChildrenInsertedMessage<IORiN3ControllerData, IORiN3JobData>>,
	IRecipient<ChildrenInsertedMessage<IORiN3ControllerData, IORiN3StreamData>>,
	IRecipient<ChildrenInsertedMessage<IORiN3ControllerData, IORiN3VariableData>>,
	IRecipient<ChildrenInsertedMessage<IORiN3ModuleData, IORiN3ModuleData>>,
	IRecipient<ChildrenInsertedMessage<IORiN3ModuleData, IORiN3EventData>>,
	IRecipient<ChildrenInsertedMessage<IORiN3ModuleData, IORiN3FileData>>,
	IRecipient<ChildrenInsertedMessage<IORiN3ModuleData, IORiN3JobData>>,
	IRecipient<ChildrenInsertedMessage<IORiN3ModuleData, IORiN3StreamData>>,
	IRecipient<ChildrenInsertedMessage<IORiN3ModuleData, IORiN3VariableData>>,
	IRecipient<ChildrenRemovedMessage<IORiN3Data, IORiN3RootObjectData>>,
	IRecipient<ChildrenRemovedMessage<IORiN3RootObjectData, IORiN3ControllerData>>,
	IRecipient<ChildrenRemovedMessage<IORiN3RootObjectData, IORiN3ModuleData>>,
	IRecipient<ChildrenRemovedMessage<IORiN3RootObjectData, IORiN3EventData>>,
	IRecipient<ChildrenRemovedMessage<IORiN3RootObjectData, IORiN3FileData>>,
	IRecipient<ChildrenRemovedMessage<IORiN3RootObjectData, IORiN3JobData>>,
	IRecipient<ChildrenRemovedMessage<IORiN3RootObjectData, IORiN3StreamData>>,
	IRecipient<ChildrenRemovedMessage<IORiN3RootObjectData, IORiN3VariableData>>,
	IRecipient<ChildrenRemovedMessage<IORiN3ControllerData, IORiN3ControllerData>>,
	IRecipient<ChildrenRemovedMessage<IORiN3ControllerData, IORiN3ModuleData>>,
	IRecipient<ChildrenRemovedMessage<IORiN3ControllerData, IORiN3EventData>>,
	IRecipient<ChildrenRemovedMessage<IORiN3ControllerData, IORiN3FileData>>,
	IRecipient<ChildrenRemovedMessage<IORiN3ControllerData, IORiN3JobData>>,
	IRecipient<ChildrenRemovedMessage<IORiN3ControllerData, IORiN3StreamData>>,
	IRecipient<ChildrenRemovedMessage<IORiN3ControllerData, IORiN3VariableData>>,
	IRecipient<ChildrenRemovedMessage<IORiN3ModuleData, IORiN3ModuleData>>,
	IRecipient<ChildrenRemovedMessage<IORiN3ModuleData, IORiN3EventData>>,
	IRecipient<ChildrenRemovedMessage<IORiN3ModuleData, IORiN3FileData>>,
	IRecipient<ChildrenRemovedMessage<IORiN3ModuleData, IORiN3JobData>>,
	IRecipient<ChildrenRemovedMessage<IORiN3ModuleData, IORiN3StreamData>>,
	IRecipient<ChildrenRemovedMessage<IORiN3ModuleData, IORiN3VariableData>>
{
	// The vault is read on every insert to resolve the child's data object from message.ChildId,
	// and it is also passed to each RemoteEngineGetter built for a root object.
	private readonly IProjectsVault _projectsVault;
	// The remote engine client provider and the gRPC channel pool are used only when building root
	// object containers; every other kind is given its parent container instead.
	private readonly IRemoteEngineClientProvider _remoteEngineClientProvider;
	private readonly IGrpcChannelPool _grpcChannelPool;
	private readonly IValueSerializer _valueSerializer;
	// The plain value serializer pair goes only to variable containers, while the object value
	// pair below is passed to every kind.
	private readonly IValueDeserializer _valueDeserializer;
	private readonly IObjectValueSerializer _objectValueSerializer;
	private readonly IObjectValueDeserializer _objectValueDeserializer;
	// Used only by root object containers.
	private readonly IProviderDataSelector _providerDataSelector;
	// Holds containers of every kind together in insertion order; the typed lookups tell them
	// apart by concrete class and Id. Entries are appended only in Add and taken out only by the
	// OnDisposed callback that Add installs.
	private readonly List<INotifyAsyncDisposable> _containers;

	// Only stores dependencies; the registry stays empty until the first insert message is
	// handled.
	public ORiN3Containers(
		IMessenger messenger,
		IProjectsVault projectsVault,
		IRemoteEngineClientProvider remoteEngineClientProvider,
		IGrpcChannelPool grpcChannelPool,
		IValueSerializer valueSerializer,
		IValueDeserializer valueDeserializer,
		IObjectValueSerializer objectValueSerializer,
		IObjectValueDeserializer objectValueDeserializer,
		IProviderDataSelector providerDataSelector)
		: base(messenger)
	{
		_projectsVault = projectsVault;
		_remoteEngineClientProvider = remoteEngineClientProvider;
		_grpcChannelPool = grpcChannelPool;
		_valueSerializer = valueSerializer;
		_valueDeserializer = valueDeserializer;
		_objectValueSerializer = objectValueSerializer;
		_objectValueDeserializer = objectValueDeserializer;
		_providerDataSelector = providerDataSelector;
		_containers = new List<INotifyAsyncDisposable>();
	}

	// Public getters return the container through an interface; the removal handlers call the
	// private Impl forms, which return the concrete class.
	public IORiN3Container<Design.ORiN3.Provider.V1.IRootObject> GetORiN3RootObject(IId<IORiN3RootObjectData> id)
	{
		return GetORiN3RootObjectImpl(id);
	}

	private ORiN3RootObjectContainer GetORiN3RootObjectImpl(IId<IORiN3RootObjectData> id)
	{
		// Scans a copy of the list for a container of this concrete type whose Id equals the
		// argument. Single throws InvalidOperationException when nothing matches (an id never
		// inserted, or one already disposed and unregistered) and also when two match. For
		// example, after the insert for root r, this returns r's container; once r's container is
		// disposed and its callback has run, the same call throws.
		var result = (from it in _containers.ToArray() where it is ORiN3RootObjectContainer c && c.Id.Equals(id) select it).Single();
		return (ORiN3RootObjectContainer)result;
	}

	public IORiN3OpenerContainer<Design.ORiN3.Provider.V1.IController> GetORiN3Controller(IId<IORiN3ControllerData> id)
	{
		return GetORiN3ControllerImpl(id);
	}

	private ORiN3ControllerContainer GetORiN3ControllerImpl(IId<IORiN3ControllerData> id)
	{
		// All controllers share the one list, so a controller nested under another controller is
		// found by this lookup exactly like one directly under a root object.
		var result = (from it in _containers.ToArray() where it is ORiN3ControllerContainer c && c.Id.Equals(id) select it).Single();
		return (ORiN3ControllerContainer)result;
	}

	public IORiN3ContainerAttachable<Design.ORiN3.Provider.V1.IModule> GetORiN3Module(IId<IORiN3ModuleData> id)
	{
		return GetORiN3ModuleImpl(id);
	}

	private ORiN3ModuleContainer GetORiN3ModuleImpl(IId<IORiN3ModuleData> id)
	{
		var result = (from it in _containers.ToArray() where it is ORiN3ModuleContainer c && c.Id.Equals(id) select it).Single();
		return (ORiN3ModuleContainer)result;
	}

	// Events and variables are returned through their own container interfaces rather than the
	// generic opener or attachable ones.
	public IORiN3EventContainer GetORiN3Event(IId<IORiN3EventData> id)
	{
		return GetORiN3EventImpl(id);
	}

	private ORiN3EventContainer GetORiN3EventImpl(IId<IORiN3EventData> id)
	{
		var result = (from it in _containers.ToArray() where it is ORiN3EventContainer c && c.Id.Equals(id) select it).Single();
		return (ORiN3EventContainer)result;
	}

	public IORiN3OpenerContainer<Design.ORiN3.Provider.V1.IFile> GetORiN3File(IId<IORiN3FileData> id)
	{
		return GetORiN3FileImpl(id);
	}

	private ORiN3FileContainer GetORiN3FileImpl(IId<IORiN3FileData> id)
	{
		var result = (from it in _containers.ToArray() where it is ORiN3FileContainer c && c.Id.Equals(id) select it).Single();
		return (ORiN3FileContainer)result;
	}

	public IORiN3OpenerContainer<Design.ORiN3.Provider.V1.IJob> GetORiN3Job(IId<IORiN3JobData> id)
	{
		return GetORiN3JobImpl(id);
	}

	private ORiN3JobContainer GetORiN3JobImpl(IId<IORiN3JobData> id)
	{
		var result = (from it in _containers.ToArray() where it is ORiN3JobContainer c && c.Id.Equals(id) select it).Single();
		return (ORiN3JobContainer)result;
	}

	public IORiN3OpenerContainer<Design.ORiN3.Provider.V1.IStream> GetORiN3Stream(IId<IORiN3StreamData> id)
	{
		return GetORiN3StreamImpl(id);
	}

	private ORiN3StreamContainer GetORiN3StreamImpl(IId<IORiN3StreamData> id)
	{
		var result = (from it in _containers.ToArray() where it is ORiN3StreamContainer c && c.Id.Equals(id) select it).Single();
		return (ORiN3StreamContainer)result;
	}

	public IORiN3VariableContainer GetORiN3Variable(IId<IORiN3VariableData> id)
	{
		return GetORiN3VariableImpl(id);
	}

	private ORiN3VariableContainer GetORiN3VariableImpl(IId<IORiN3VariableData> id)
	{
		var result = (from it in _containers.ToArray() where it is ORiN3VariableContainer c && c.Id.Equals(id) select it).Single();
		return (ORiN3VariableContainer)result;
	}

	// The root object's parent is the IORiN3Data node, which has no container, so nothing is
	// looked up here; the container is built from vault data and engine dependencies alone.
	public void Receive(ChildrenInsertedMessage<IORiN3Data, IORiN3RootObjectData> message)
	{
		// Each root object gets its own RemoteEngineGetter. All constructor arguments are
		// evaluated before Add runs, so if the vault lookup or the constructor throws, nothing is
		// registered.
		Add(new ORiN3RootObjectContainer(Messenger, this, new RemoteEngineGetter(_projectsVault, _remoteEngineClientProvider), _projectsVault.GetORiN3Objects().GetORiN3RootObject(message.ChildId), _grpcChannelPool, _objectValueSerializer, _objectValueDeserializer, _providerDataSelector));
	}

	// For child inserts, message.Id is the parent's id and message.ChildId the new child's. The
	// parent is resolved through the public getter, so if the root object's insert has not been
	// handled yet, Single throws and the child container is neither built nor registered.
	public void Receive(ChildrenInsertedMessage<IORiN3RootObjectData, IORiN3ControllerData> message)
	{
		Add(new ORiN3ControllerContainer(Messenger, this, GetORiN3RootObject(message.Id), _projectsVault.GetORiN3Objects().GetORiN3Controller(message.ChildId), _objectValueSerializer, _objectValueDeserializer));
	}

	public void Receive(ChildrenInsertedMessage<IORiN3RootObjectData, IORiN3ModuleData> message)
	{
		Add(new ORiN3ModuleContainer(Messenger, this, GetORiN3RootObject(message.Id), _projectsVault.GetORiN3Objects().GetORiN3Module(message.ChildId), _objectValueSerializer, _objectValueDeserializer));
	}

	public void Receive(ChildrenInsertedMessage<IORiN3RootObjectData, IORiN3EventData> message)
	{
		Add(new ORiN3EventContainer(Messenger, this, GetORiN3RootObject(message.Id), _projectsVault.GetORiN3Objects().GetORiN3Event(message.ChildId), _objectValueSerializer, _objectValueDeserializer));
	}

	public void Receive(ChildrenInsertedMessage<IORiN3RootObjectData, IORiN3FileData> message)
	{
		Add(new ORiN3FileContainer(Messenger, this, GetORiN3RootObject(message.Id), _projectsVault.GetORiN3Objects().GetORiN3File(message.ChildId), _objectValueSerializer, _objectValueDeserializer));
	}

	public void Receive(ChildrenInsertedMessage<IORiN3RootObjectData, IORiN3JobData> message)
	{
		Add(new ORiN3JobContainer(Messenger, this, GetORiN3RootObject(message.Id), _projectsVault.GetORiN3Objects().GetORiN3Job(message.ChildId), _objectValueSerializer, _objectValueDeserializer));
	}

	public void Receive(ChildrenInsertedMessage<IORiN3RootObjectData, IORiN3StreamData> message)
	{
		Add(new ORiN3StreamContainer(Messenger, this, GetORiN3RootObject(message.Id), _projectsVault.GetORiN3Objects().GetORiN3Stream(message.ChildId), _objectValueSerializer, _objectValueDeserializer));
	}

	public void Receive(ChildrenInsertedMessage<IORiN3RootObjectData, IORiN3VariableData> message)
	{
		// Variables are the only kind that also receive _valueSerializer and _valueDeserializer
		// alongside the object value pair.
		Add(new ORiN3VariableContainer(Messenger, this, GetORiN3RootObject(message.Id), _projectsVault.GetORiN3Objects().GetORiN3Variable(message.ChildId), _valueSerializer, _valueDeserializer, _objectValueSerializer, _objectValueDeserializer));
	}

	// A nested controller resolves its parent controller from the same registry, so any depth
	// works as long as each parent's insert message is handled first.
	public void Receive(ChildrenInsertedMessage<IORiN3ControllerData, IORiN3ControllerData> message)
	{
		Add(new ORiN3ControllerContainer(Messenger, this, GetORiN3Controller(message.Id), _projectsVault.GetORiN3Objects().GetORiN3Controller(message.ChildId), _objectValueSerializer, _objectValueDeserializer));
	}

	public void Receive(ChildrenInsertedMessage<IORiN3ControllerData, IORiN3ModuleData> message)
	{
		Add(new ORiN3ModuleContainer(Messenger, this, GetORiN3Controller(message.Id), _projectsVault.GetORiN3Objects().GetORiN3Module(message.ChildId), _objectValueSerializer, _objectValueDeserializer));
	}

	public void Receive(ChildrenInsertedMessage<IORiN3ControllerData, IORiN3EventData> message)
	{
		Add(new ORiN3EventContainer(Messenger, this, GetORiN3Controller(message.Id), _projectsVault.GetORiN3Objects().GetORiN3Event(message.ChildId), _objectValueSerializer, _objectValueDeserializer));
	}

	public void Receive(ChildrenInsertedMessage<IORiN3ControllerData, IORiN3FileData> message)
	{
		Add(new ORiN3FileContainer(Messenger, this, GetORiN3Controller(message.Id), _projectsVault.GetORiN3Objects().GetORiN3File(message.ChildId), _objectValueSerializer, _objectValueDeserializer));
	}

	public void Receive(ChildrenInsertedMessage<IORiN3ControllerData, IORiN3JobData> message)
	{
		Add(new ORiN3JobContainer(Messenger, this, GetORiN3Controller(message.Id), _projectsVault.GetORiN3Objects().GetORiN3Job(message.ChildId), _objectValueSerializer, _objectValueDeserializer));
	}

	public void Receive(ChildrenInsertedMessage<IORiN3ControllerData, IORiN3StreamData> message)
	{
		Add(new ORiN3StreamContainer(Messenger, this, GetORiN3Controller(message.Id), _projectsVault.GetORiN3Objects().GetORiN3Stream(message.ChildId), _objectValueSerializer, _objectValueDeserializer));
	}

	public void Receive(ChildrenInsertedMessage<IORiN3ControllerData, IORiN3VariableData> message)
	{
		Add(new ORiN3VariableContainer(Messenger, this, GetORiN3Controller(message.Id), _projectsVault.GetORiN3Objects().GetORiN3Variable(message.ChildId), _valueSerializer, _valueDeserializer, _objectValueSerializer, _objectValueDeserializer));
	}

	// Module children, including nested modules, receive their parent through the attachable
	// interface returned by GetORiN3Module rather than an opener container.
	public void Receive(ChildrenInsertedMessage<IORiN3ModuleData, IORiN3ModuleData> message)
	{
		Add(new ORiN3ModuleContainer(Messenger, this, GetORiN3Module(message.Id), _projectsVault.GetORiN3Objects().GetORiN3Module(message.ChildId), _objectValueSerializer, _objectValueDeserializer));
	}

	public void Receive(ChildrenInsertedMessage<IORiN3ModuleData, IORiN3EventData> message)
	{
		Add(new ORiN3EventContainer(Messenger, this, GetORiN3Module(message.Id), _projectsVault.GetORiN3Objects().GetORiN3Event(message.ChildId), _objectValueSerializer, _objectValueDeserializer));
	}

	public void Receive(ChildrenInsertedMessage<IORiN3ModuleData, IORiN3FileData> message)
	{
		Add(new ORiN3FileContainer(Messenger, this, GetORiN3Module(message.Id), _projectsVault.GetORiN3Objects().GetORiN3File(message.ChildId), _objectValueSerializer, _objectValueDeserializer));
	}

	public void Receive(ChildrenInsertedMessage<IORiN3ModuleData, IORiN3JobData> message)
	{
		Add(new ORiN3JobContainer(Messenger, this, GetORiN3Module(message.Id), _projectsVault.GetORiN3Objects().GetORiN3Job(message.ChildId), _objectValueSerializer, _objectValueDeserializer));
	}

	public void Receive(ChildrenInsertedMessage<IORiN3ModuleData, IORiN3StreamData> message)
	{
		Add(new ORiN3StreamContainer(Messenger, this, GetORiN3Module(message.Id), _projectsVault.GetORiN3Objects().GetORiN3Stream(message.ChildId), _objectValueSerializer, _objectValueDeserializer));
	}

	public void Receive(ChildrenInsertedMessage<IORiN3ModuleData, IORiN3VariableData> message)
	{
		Add(new ORiN3VariableContainer(Messenger, this, GetORiN3Module(message.Id), _projectsVault.GetORiN3Objects().GetORiN3Variable(message.ChildId), _valueSerializer, _valueDeserializer, _objectValueSerializer, _objectValueDeserializer));
	}

	// Removal handlers use only message.ChildId; because every Id is looked up across the whole
	// list, the parent id is not needed. If the child was never inserted, the lookup throws before
	// anything is disposed.
	public void Receive(ChildrenRemovedMessage<IORiN3Data, IORiN3RootObjectData> message)
	{
		// Only the root object's own container is disposed here; containers created under it stay
		// registered until their own removal messages arrive or DisposeAll runs.
		Remove(GetORiN3RootObjectImpl(message.ChildId));
	}

	public void Receive(ChildrenRemovedMessage<IORiN3RootObjectData, IORiN3ControllerData> message)
	{
		Remove(GetORiN3ControllerImpl(message.ChildId));
	}

	public void Receive(ChildrenRemovedMessage<IORiN3RootObjectData, IORiN3ModuleData> message)
	{
		Remove(GetORiN3ModuleImpl(message.ChildId));
	}

	public void Receive(ChildrenRemovedMessage<IORiN3RootObjectData, IORiN3EventData> message)
	{
		Remove(GetORiN3EventImpl(message.ChildId));
	}

	public void Receive(ChildrenRemovedMessage<IORiN3RootObjectData, IORiN3FileData> message)
	{
		Remove(GetORiN3FileImpl(message.ChildId));
	}

	public void Receive(ChildrenRemovedMessage<IORiN3RootObjectData, IORiN3JobData> message)
	{
		Remove(GetORiN3JobImpl(message.ChildId));
	}

	public void Receive(ChildrenRemovedMessage<IORiN3RootObjectData, IORiN3StreamData> message)
	{
		Remove(GetORiN3StreamImpl(message.ChildId));
	}

	public void Receive(ChildrenRemovedMessage<IORiN3RootObjectData, IORiN3VariableData> message)
	{
		Remove(GetORiN3VariableImpl(message.ChildId));
	}

	// Handling does not depend on the parent kind: a controller under a root object and one under
	// another controller both go through GetORiN3ControllerImpl.
	public void Receive(ChildrenRemovedMessage<IORiN3ControllerData, IORiN3ControllerData> message)
	{
		Remove(GetORiN3ControllerImpl(message.ChildId));
	}

	public void Receive(ChildrenRemovedMessage<IORiN3ControllerData, IORiN3ModuleData> message)
	{
		Remove(GetORiN3ModuleImpl(message.ChildId));
	}

	public void Receive(ChildrenRemovedMessage<IORiN3ControllerData, IORiN3EventData> message)
	{
		Remove(GetORiN3EventImpl(message.ChildId));
	}

	public void Receive(ChildrenRemovedMessage<IORiN3ControllerData, IORiN3FileData> message)
	{
		Remove(GetORiN3FileImpl(message.ChildId));
	}

	public void Receive(ChildrenRemovedMessage<IORiN3ControllerData, IORiN3JobData> message)
	{
		Remove(GetORiN3JobImpl(message.ChildId));
	}

	public void Receive(ChildrenRemovedMessage<IORiN3ControllerData, IORiN3StreamData> message)
	{
		Remove(GetORiN3StreamImpl(message.ChildId));
	}

	public void Receive(ChildrenRemovedMessage<IORiN3ControllerData, IORiN3VariableData> message)
	{
		Remove(GetORiN3VariableImpl(message.ChildId));
	}

	public void Receive(ChildrenRemovedMessage<IORiN3ModuleData, IORiN3ModuleData> message)
	{
		Remove(GetORiN3ModuleImpl(message.ChildId));
	}

	public void Receive(ChildrenRemovedMessage<IORiN3ModuleData, IORiN3EventData> message)
	{
		Remove(GetORiN3EventImpl(message.ChildId));
	}

	public void Receive(ChildrenRemovedMessage<IORiN3ModuleData, IORiN3FileData> message)
	{
		Remove(GetORiN3FileImpl(message.ChildId));
	}

	public void Receive(ChildrenRemovedMessage<IORiN3ModuleData, IORiN3JobData> message)
	{
		Remove(GetORiN3JobImpl(message.ChildId));
	}

	public void Receive(ChildrenRemovedMessage<IORiN3ModuleData, IORiN3StreamData> message)
	{
		Remove(GetORiN3StreamImpl(message.ChildId));
	}

	public void Receive(ChildrenRemovedMessage<IORiN3ModuleData, IORiN3VariableData> message)
	{
		// Returns only after the variable container's DisposeAsync has completed, because Remove
		// blocks on it.
		Remove(GetORiN3VariableImpl(message.ChildId));
	}

	// Disposes every registered container in list order. Parents are always added before their
	// children, so a parent is disposed before the children created under it.
	internal void DisposeAll()
	{
		// Iterates a copy because each dispose can run the OnDisposed callback, which removes from
		// _containers; enumerating the live List while it shrinks would throw
		// InvalidOperationException.
		foreach (var container in _containers.ToArray())
		{
			Remove(container);
		}
	}

	private void Add(INotifyAsyncDisposable container)
	{
		// The lambda captures this exact container, so List.Remove takes out that entry; a second
		// invocation finds nothing and simply returns false.
		container.OnDisposed = () =>
		{
			_containers.Remove(container);
		};
		// No duplicate check is made: a second insert with the same Id leaves two matching
		// entries, and every later lookup of that Id then throws from Single.
		_containers.Add(container);
	}

	// Static and never touches _containers; the entry leaves the registry only through the
	// OnDisposed callback set in Add.
	private static void Remove(INotifyAsyncDisposable container)
	{
		// AsTask().Wait() blocks the calling thread until disposal finishes. A failure surfaces as
		// an AggregateException thrown out of the Receive handler, or out of DisposeAll, which
		// then stops at that container and leaves the rest undisposed.
		container.DisposeAsync().AsTask().Wait();
	}
}
