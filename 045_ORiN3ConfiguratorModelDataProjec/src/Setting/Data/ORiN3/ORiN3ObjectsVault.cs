/*
 * Holds a project's top-level ORiN3 entries and builds every kind of ORiN3 object data the project
 * uses: ORiN3, root object, controller, module, variable, event, file, job and stream. Every
 * object it creates gets the messenger, the diff-key creator and this vault's one diff key, so
 * they all share a single diff key. Lookups walk the descendants of the stored entries through
 * extension methods on this vault. Adding an entry announces the insertion and then registers a
 * word root over the messenger. When the current project changes or is saved, the diff key is
 * recorded and a reset message is broadcast.
 */
using CommunityToolkit.Mvvm.Messaging;
using ORiN3.Configurator.Model.Data.Project.WordDB;
using ORiN3.Configurator.Model.Data.Project.WordDB.Messages;
using System;
using System.Collections.Generic;
using System.Linq;
using Design.ORiN3.Configurator.Core.Base;
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.Telemetry;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Messages;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Messages.ORiN3Objects;

namespace ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3
{
    internal partial class ORiN3ObjectsVault : ObservableRecipientBase,
        IRecipient<CurrentProjectChangedMessage>,
        IRecipient<CurrentProjectSavedMessage>,
        IORiN3ObjectsVault,
        IDisposable
    {
        //Fields
        private IDiffKeyDataCreator _diffKeyDataCreator;
        /// <summary>
        /// Limit compared against the total descendant count in IsFull; nothing else in this class
        /// reads it.
        /// </summary>
        private int _maxObjectCount;
        /// <summary>
        /// Created once in the constructor and never replaced, so every object from the Create
        /// methods holds this same instance.
        /// </summary>
        private readonly IDiffKeyDataUpdatable _diffKey;
        /// <summary>
        /// Top-level ORiN3 entries in the order they were added; a new entry's position here is the
        /// index sent in the insert message.
        /// </summary>
        private readonly List<IORiN3Data> _orin3s;

        //Constructor
        public ORiN3ObjectsVault(
            IMessenger messenger,
            IDiffKeyDataCreator diffKeyDataCreator,
            Guid id,
            IDiffKeyData diffKey,
            int maxObjectCount,
            DateTime createdDatetime) : base(messenger)
        {
            _diffKeyDataCreator = diffKeyDataCreator;
            _maxObjectCount = maxObjectCount;
            // The passed diff key only seeds a new updatable key from the creator; the vault keeps
            // the created key, not the argument.
            _diffKey = _diffKeyDataCreator.CreateDiffKey(diffKey);
            _orin3s = [];

            // Wraps the raw Guid in the vault's typed id; no other id for this vault exists.
            Id = new ORiN3ObjectsId(id);
            CreatedDateTime = createdDatetime;
        }
        
        //Properties
        public IId<IORiN3ObjectsData> Id { get; }
        public IDiffKeyData DiffKey => _diffKey;
        public DateTime CreatedDateTime { get; }
        /// <summary>
        /// Sums the descendant counts of every top-level entry. For example, with a limit of 10 and
        /// two entries whose GetDescendants yield 4 and 6 items, the sum is 10, and 10 &lt;= 10
        /// makes IsFull true. With no entries the sum is 0, so the vault is full only when the
        /// limit is 0 or below.
        /// </summary>
        public bool IsFull => _maxObjectCount <= _orin3s.Select(x => x.GetDescendants().Count()).Sum();

        //IRecipient
        public void Receive(CurrentProjectChangedMessage message)
        {
            // Changing the current project and saving it both reset the diff key in the same way.
            ResetDiffKey();
        }
        public void Receive(CurrentProjectSavedMessage message)
        {
            ResetDiffKey();
        }
        /// <summary>
        /// Records the shared diff key first and then sends ProjectDiffKeyResetMessage, so
        /// receivers of the message run after the record has been made.
        /// </summary>
        private void ResetDiffKey()
        {
            _diffKey.Record();
            Messenger.Send<ProjectDiffKeyResetMessage>();
        }

        //Methods
        public IORiN3Data CreateORiN3(string name)
        {
            // The returned object is not stored; it becomes a child only when passed to
            // AddORiN3Data.
            return new ORiN3Data(Messenger, _diffKeyDataCreator, _diffKey, name);
        }
        public IORiN3Data CreateORiN3(Guid orin3Id, string name, string comment, string host, int port, int manualPort, bool manualPortSpecified, ProtocolType protocol, string certificateFile, string certificatePassword)
        {
            return new ORiN3Data(Messenger, _diffKeyDataCreator, _diffKey, orin3Id, name, comment, host, port, manualPort, manualPortSpecified, protocol, certificateFile, certificatePassword);
        }
        /// <summary>
        /// Only wraps the Guid as a typed id; it does not check that an ORiN3 with this id exists.
        /// The other Create…Id methods work the same way for their kinds.
        /// </summary>
        public IId<IORiN3Data> CreateORiN3Id(Guid id)
        {
            return new ORiN3Id(id);
        }
        public IORiN3RootObjectData CreateRootObject(string name)
        {
            return new ORiN3RootObjectData(Messenger, _diffKeyDataCreator, _diffKey, name);
        }
        public IORiN3RootObjectData CreateRootObject(Guid rootObjectId, string name, bool isEnabled, string comment, string orin3ObjectName, string providerId, string version, string host, bool portAutoAllocationEnabled, int port, bool isThreadSafeMode, bool useRemoteEngineTelemetrySetting, string logLevel, ProtocolType protocol, bool specifyCertificate, string certificateFile, string certificatePassword, IEnumerable<ITelemetryEndpointData> telemetryEndpoints, IEnumerable<KeyValuePair<string, string>> extension)
        {
            return new ORiN3RootObjectData(Messenger, _diffKeyDataCreator, _diffKey, rootObjectId, name, comment, providerId, version, host, portAutoAllocationEnabled, port, isThreadSafeMode, useRemoteEngineTelemetrySetting, logLevel, protocol, specifyCertificate, certificateFile, certificatePassword, telemetryEndpoints, extension);
        }
        public IId<IORiN3RootObjectData> CreateRootObjectId(Guid id)
        {
            return new ORiN3RootObjectId(id);
        }
        public IORiN3ControllerData CreateController(string name)
        {
            return new ORiN3ControllerData(Messenger, _diffKeyDataCreator, _diffKey, name);
        }
        public IORiN3ControllerData CreateController(
            Guid controllerId,
            string name,
            bool isEnabled,
            string comment,
            string objectName,
            string type,
            string option,
            string tag)
        {
            return new ORiN3ControllerData(
                Messenger,
                _diffKeyDataCreator,
                _diffKey,
                controllerId,
                name, comment, type, option, tag);
        }
        public IId<IORiN3ControllerData> CreateControllerId(Guid id)
        {
            return new ORiN3ControllerId(id);
        }
        public IORiN3ModuleData CreateModule(string name)
        {
            return new ORiN3ModuleData(Messenger, _diffKeyDataCreator, _diffKey, name);
        }
        public IORiN3ModuleData CreateModule(
            Guid moduleId,
            string name,
            bool isEnabled,
            string comment,
            string objectName,
            string type,
            string option,
            string tag)
        {
            return new ORiN3ModuleData(
                Messenger,
                _diffKeyDataCreator,
                _diffKey,
                moduleId,
                name, comment, type, option, tag);
        }
        public IId<IORiN3ModuleData> CreateModuleId(Guid id)
        {
            return new ORiN3ModuleId(id);
        }
        public IORiN3VariableData CreateVariable(string name)
        {
            return new ORiN3VariableData(Messenger, _diffKeyDataCreator, _diffKey, name);
        }
        public IORiN3VariableData CreateVariable(
            Guid variableId,
            string name,
            bool isEnabled,
            string comment,
            string orin3ObjectName,
            string type,
            string option,
            ORiN3VariableValueType valueType,
            string tag)
        {
            return new ORiN3VariableData(
                Messenger,
                _diffKeyDataCreator,
                _diffKey,
                variableId,
                name, comment, type, option, valueType, tag);
        }
        public IId<IORiN3VariableData> CreateVariableId(Guid id)
        {
            return new ORiN3VariableId(id);
        }
        public IORiN3EventData CreateEvent(string name)
        {
            return new ORiN3EventData(Messenger, _diffKeyDataCreator, _diffKey, name);
        }
        public IORiN3EventData CreateEvent(
            Guid eventId,
            string name,
            bool isEnabled,
            string comment,
            string objectName,
            string type,
            string option,
            string tag)
        {
            return new ORiN3EventData(
                Messenger,
                _diffKeyDataCreator,
                _diffKey,
                eventId,
                name, comment, type,option,tag);
        }

        public IId<IORiN3EventData> CreateEventId(Guid id)
        {
            return new ORiN3EventId(id);
        }
        public IORiN3FileData CreateFile(string name)
        {
            return new ORiN3FileData(Messenger, _diffKeyDataCreator, _diffKey, name);
        }
        public IORiN3FileData CreateFile(
            Guid fileId,
            string name,
            bool isEnabled,
            string comment,
            string objectName,
            string type,
            string option,
            string tag)
        {
            return new ORiN3FileData(
                Messenger,
                _diffKeyDataCreator,
                _diffKey,
                fileId,
                name, comment, type, option, tag);
        }
        public IId<IORiN3FileData> CreateFileId(Guid id)
        {
            return new ORiN3FileId(id);
        }

        public IORiN3JobData CreateJob(string name)
        {
            return new ORiN3JobData(Messenger, _diffKeyDataCreator, _diffKey, name);
        }
        public IORiN3JobData CreateJob(
            Guid jobId,
            string name,
            bool isEnabled,
            string comment,
            string objectName,
            string type,
            string option,
            string tag)
        {
            return new ORiN3JobData(
                Messenger,
                _diffKeyDataCreator,
                _diffKey,
                jobId,
                name, comment, type, option, tag);
        }
        public IId<IORiN3JobData> CreateJobId(Guid id)
        {
            return new ORiN3JobId(id);
        }

        public IORiN3StreamData CreateStream(string name)
        {
            return new ORiN3StreamData(Messenger, _diffKeyDataCreator, _diffKey, name);
        }
        public IORiN3StreamData CreateStream(
            Guid streamId,
            string name,
            bool isEnabled,
            string comment,
            string objectName,
            string type,
            string option,
            string tag)
        {
            return new ORiN3StreamData(
                Messenger,
                _diffKeyDataCreator,
                _diffKey,
                streamId,
                name, comment, type, option, tag);
        }
        public IId<IORiN3StreamData> CreateStreamId(Guid id)
        {
            return new ORiN3StreamId(id);
        }

        /// <summary>
        /// Returns the live list typed as IEnumerable, not a copy, so entries added later show up
        /// through the same reference.
        /// </summary>
        public IEnumerable<IORiN3ObjectData> GetChildren()
        {
            return _orin3s;
        }
        /// <summary>
        /// Goes through the descendant extension on this vault, not only the top-level list, so the
        /// result comes from walking the children returned by GetChildren.
        /// </summary>
        public IEnumerable<IORiN3Data> GetORiN3s()
        {
            return this.GetDescendantORiN3s();
        }
        /// <summary>
        /// Single throws InvalidOperationException when no entry or more than one entry has the id,
        /// so callers must pass an id that is present exactly once.
        /// </summary>
        public IORiN3Data GetORiN3(IId<IORiN3Data> id)
        {
            return GetORiN3s().Single(it => it.Id.Equals(id));
        }

        public void AddORiN3Data(IORiN3Data data)
        {
            // The list is appended to before the message is built, so Count - 1 is the new entry's
            // index: the first add sends index 0, the third sends index 2.
            _orin3s.Add(data);
            Messenger.Send(new ChildrenInsertedMessage<IORiN3Data>(data.Id, _orin3s.Count - 1));

            // The type switcher dispatches the data to the branch visitor, which leaves the word
            // DB parameters (id, name, attribute, comment) in RetValue.
            var x = new ORiN3ObjectToWordDBParameterBranch();
            ORiN3ObjectTypeSwitcher.Execute(x, data);
            var param = x.RetValue;

            // Sent after ChildrenInsertedMessage, so the word root is registered only after the
            // insert has been announced.
            Messenger.Send(new AddWordRootMessage(
                param.Id,
                param.Name,
                param.Attribute,
                param.Comment
                ));
        }

        public IEnumerable<IORiN3RootObjectData> GetORiN3RootObjects()
        {
            return this.GetDescendantRootObjects();
        }
        /// <summary>
        /// Like the other typed lookups below, searches all descendants of that kind and uses
        /// Single, so a missing or duplicate id throws.
        /// </summary>
        public IORiN3RootObjectData GetORiN3RootObject(IId<IORiN3RootObjectData> id)
        {
            return GetORiN3RootObjects()
                .Single(it => it.Id.Equals(id));
        }

        public IEnumerable<IORiN3ControllerData> GetORiN3Controllers()
        {
            return this.GetDescendantControllers();
        }
        public IORiN3ControllerData GetORiN3Controller(IId<IORiN3ControllerData> id)
        {
            return GetORiN3Controllers()
                .Single(it => it.Id.Equals(id));
        }

        public IEnumerable<IORiN3ModuleData> GetORiN3Modules()
        {
            return this.GetDescendantModules();
        }
        public IORiN3ModuleData GetORiN3Module(IId<IORiN3ModuleData> id)
        {
            return GetORiN3Modules()
                .Single(it => it.Id.Equals(id));
        }

        public IEnumerable<IORiN3EventData> GetORiN3Events()
        {
            return this.GetDescendantEvents();
        }
        public IORiN3EventData GetORiN3Event(IId<IORiN3EventData> id)
        {
            return GetORiN3Events()
                .Single(it => it.Id.Equals(id));
        }

        public IEnumerable<IORiN3FileData> GetORiN3Files()
        {
            return this.GetDescendantFiles();
        }
        public IORiN3FileData GetORiN3File(IId<IORiN3FileData> id)
        {
            return GetORiN3Files()
                .Single(it => it.Id.Equals(id));
        }

        public IEnumerable<IORiN3JobData> GetORiN3Jobs()
        {
            return this.GetDescendantJobs();
        }
        public IORiN3JobData GetORiN3Job(IId<IORiN3JobData> id)
        {
            return GetORiN3Jobs()
                .Single(it => it.Id.Equals(id));
        }

        public IEnumerable<IORiN3StreamData> GetORiN3Streams()
        {
            return this.GetDescendantStreams();
        }
        public IORiN3StreamData GetORiN3Stream(IId<IORiN3StreamData> id)
        {
            return GetORiN3Streams()
                .Single(it => it.Id.Equals(id));
        }

        public IEnumerable<IORiN3VariableData> GetORiN3Variables()
        {
            return this.GetDescendantVariables();
        }
        public IORiN3VariableData GetORiN3Variable(IId<IORiN3VariableData> id)
        {
            return GetORiN3Variables()
                .Single(it => it.Id.Equals(id));
        }

        /// <summary>
        /// A second call returns at once because of _disposed.
        /// </summary>
        public void Dispose()
        {
            if (_disposed)
                return;

            // Deactivated before the root objects are removed, so the vault is no longer active
            // while the removals run.
            IsActive = false;
            foreach (var data in _orin3s)
            {
                // ToArray takes a snapshot so that removing a root object cannot change the
                // sequence the loop is still enumerating. The ORiN3 entries themselves stay in
                // _orin3s; only their root objects are removed.
                foreach (var item in data.GetORiN3RootObjects().ToArray())
                {
                    data.RemoveORiN3RootObjectData(item.Id);
                }
            }
            // Set only after all removals have finished, so an exception during removal leaves the
            // vault marked as not disposed.
            _disposed = true;
        }

        /// <summary>
        /// Guards Dispose against running its removal loop more than once.
        /// </summary>
        private bool _disposed = false;

        /// <summary>
        /// Explicit implementation of the retainer interface; it forwards straight to AddORiN3Data,
        /// so both the insert message and the word root message are still sent.
        /// </summary>
        void IORiN3Retainer.AddORiN3DataWithoutUpdatingDiffKey(IORiN3Data data)
        {
            AddORiN3Data(data);
        }
    }
}
