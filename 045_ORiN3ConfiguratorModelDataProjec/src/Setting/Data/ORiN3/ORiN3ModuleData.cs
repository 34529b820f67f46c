/*
 * Represents one module node with five editable text properties and a child list that can hold
 * modules, events, files, jobs, streams and variables. Each property setter returns early on an
 * unchanged value; otherwise it stores the value, updates the diff key, and sends a generic change
 * message followed by a property-specific message carrying the old and new values. Child add,
 * insert, move and remove calls go to base-class helpers that are given a selector for each
 * child's Id. Lookups by Id go through GetDescendant extension methods on this node. The retainer
 * interface methods add children without updating the diff key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CommunityToolkit.Mvvm.Messaging;
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Messages.ORiN3Objects;

namespace ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3
{
    /// <summary>
    /// The base class is parameterized with IORiN3ModuleData, the same type used to type this
    /// node's Id and its ObjectPropertyChangedMessage.
    /// </summary>
    class ORiN3ModuleData : ORiN3ObjectParentBase<IORiN3ModuleData>, IORiN3ModuleData
    {
        private string _name;
        private string _comment;
        private string _type;
        private string _option;
        private string _tag;

        /// <summary>
        /// Used as the Option value by the name-only constructor.
        /// </summary>
        private static readonly string _defaultOption =
@"{ ""@Version"": ""1.1.0-beta.0"" }";

        /// <summary>
        /// Creates a new module with a fresh Guid, empty comment, type and tag, and the default
        /// option.
        /// </summary>
        public ORiN3ModuleData(IMessenger messenger, IDiffKeyDataCreator diffKeyDataCreator, IDiffKeyDataUpdatable parentDiffKey, string name)
            : this(messenger, diffKeyDataCreator, parentDiffKey, Guid.NewGuid(), name, string.Empty, string.Empty, _defaultOption, string.Empty)
        {
        }

        /// <summary>
        /// The fields are assigned directly rather than through the setters, so building an object
        /// updates no diff key and sends no messages.
        /// </summary>
        public ORiN3ModuleData(IMessenger messenger, IDiffKeyDataCreator diffKeyDataCreator, IDiffKeyDataUpdatable parentDiffKey, Guid moduleId, string name, string comment, string type, string option, string tag)
            : base(messenger, diffKeyDataCreator, parentDiffKey, new ORiN3ModuleId(moduleId))
        {
            _name = name;
            _comment = comment;
            _type = type;
            _option = option;
            _tag = tag;
        }

        public string Name
        {
            get => _name;
            set
            {
                // The old value is read first so the specific message can report both values; ==
                // on strings is an ordinal comparison, so "abc" to "ABC" counts as a change.
                var old = Name;
                if (old == value)
                    return;

                // The field is written before any message is sent, so a receiver that reads Name
                // sees the new value.
                _name = value;
                _diffKey.Update();
                // Two messages go out in a fixed order: the generic per-object notice first, then
                // the rename message with old and new names.
                Messenger.Send(new ObjectPropertyChangedMessage<IORiN3ModuleData>(Id));
                Messenger.Send(new ModuleNameChangedMessage(this, Id, old, value));
            }
        }

        public string Comment
        {
            get => _comment;
            set
            {
                // Same check, store, diff-key update and two-message sequence as Name, ending with
                // ModuleCommentChangedMessage.
                var old = Comment;
                if (old == value)
                    return;

                _comment = value;
                _diffKey.Update();
                Messenger.Send(new ObjectPropertyChangedMessage<IORiN3ModuleData>(Id));
                Messenger.Send(new ModuleCommentChangedMessage(this, Id, old, value));
            }
        }

        public string Type
        {
            get => _type;
            set
            {
                // Same sequence as Name, ending with ModuleTypeChangedMessage.
                var old = Type;
                if (old == value)
                    return;

                _type = value;
                _diffKey.Update();
                Messenger.Send(new ObjectPropertyChangedMessage<IORiN3ModuleData>(Id));
                Messenger.Send(new ModuleTypeChangedMessage(this, Id, old, value));
            }
        }

        public string Option
        {
            get => _option;
            set
            {
                // Same sequence as Name, ending with ModuleOptionChangedMessage.
                var old = Option;
                if (old == value)
                    return;

                _option = value;
                _diffKey.Update();
                Messenger.Send(new ObjectPropertyChangedMessage<IORiN3ModuleData>(Id));
                Messenger.Send(new ModuleOptionChangedMessage(this, Id, old, value));
            }
        }

        public string Tag
        {
            get => _tag;
            set
            {
                // Same sequence as Name, ending with ModuleTagChangedMessage.
                var old = Tag;
                if (old == value)
                    return;

                _tag = value;
                _diffKey.Update();
                Messenger.Send(new ObjectPropertyChangedMessage<IORiN3ModuleData>(Id));
                Messenger.Send(new ModuleTagChangedMessage(this, Id, old, value));
            }
        }

        /// <summary>
        /// A module always reports itself as enabled; assignments are discarded.
        /// </summary>
        public bool IsEnabled { get => true; set { } }
        /// <summary>
        /// Mirrors Name; assigning here has no effect, so renaming must go through Name.
        /// </summary>
        public string ORiN3ObjectName { get => Name; set { } }

        /// <summary>
        /// Returns the base class's child collection itself, with children of every kind mixed
        /// together.
        /// </summary>
        public IEnumerable<IORiN3ObjectData> GetChildren()
            => _children;

        public IEnumerable<IORiN3ModuleData> GetORiN3Modules()
            => this.GetDescendantModules();

        /// <summary>
        /// Single throws InvalidOperationException when no module or more than one matches; the Id
        /// is compared with == on the interface type, which compares references, so the caller must
        /// pass the Id instance the module holds.
        /// </summary>
        public IORiN3ModuleData GetORiN3Module(IId<IORiN3ModuleData> id)
            => GetORiN3Modules().Single(it => it.Id == id);

        /// <summary>
        /// The selector gives the base helper the child's Id; the diff key is updated there, unlike
        /// the retainer variant further down.
        /// </summary>
        public void AddORiN3ModuleData(IORiN3ModuleData data)
            => AddData(data, d => d.Id);

        /// <summary>
        /// The index is a position in the shared child list handled by the base InsertData.
        /// </summary>
        public void InsertORiN3ModuleData(int index, IORiN3ModuleData data)
            => InsertData(index, data, d => d.Id);

        /// <summary>
        /// Both indexes refer to positions in the child list; the type argument tells the base
        /// MoveData which child type it is working with.
        /// </summary>
        public void MoveORiN3ModuleData(int oldIndex, int newIndex)
            => MoveData<IORiN3ModuleData>(oldIndex, newIndex, d => d.Id);

        /// <summary>
        /// Removal is by Id through the base helper; the child object is not needed.
        /// </summary>
        public void RemoveORiN3ModuleData(IId<IORiN3ModuleData> id)
            => RemoveData(id, d => d.Id);

        public IEnumerable<IORiN3EventData> GetORiN3Events()
            => this.GetDescendantEvents();

        /// <summary>
        /// Same Single lookup as GetORiN3Module, with the same throwing and reference-comparison
        /// rules.
        /// </summary>
        public IORiN3EventData GetORiN3Event(IId<IORiN3EventData> id)
            => GetORiN3Events().Single(it => it.Id == id);

        public void AddORiN3EventData(IORiN3EventData data)
            => AddData(data, d => d.Id);

        public void InsertORiN3EventData(int index, IORiN3EventData data)
            => InsertData(index, data, d => d.Id);

        public void MoveORiN3EventData(int oldIndex, int newIndex)
            => MoveData<IORiN3EventData>(oldIndex, newIndex, d => d.Id);

        public void RemoveORiN3EventData(IId<IORiN3EventData> id)
            => RemoveData(id, d => d.Id);

        public IEnumerable<IORiN3FileData> GetORiN3Files()
            => this.GetDescendantFiles();

        /// <summary>
        /// Same Single lookup as GetORiN3Module, applied to files.
        /// </summary>
        public IORiN3FileData GetORiN3File(IId<IORiN3FileData> id)
            => GetORiN3Files().Single(it => it.Id == id);

        public void AddORiN3FileData(IORiN3FileData data)
            => AddData(data, d => d.Id);

        public void InsertORiN3FileData(int index, IORiN3FileData data)
            => InsertData(index, data, d => d.Id);

        public void MoveORiN3FileData(int oldIndex, int newIndex)
            => MoveData<IORiN3FileData>(oldIndex, newIndex, d => d.Id);

        public void RemoveORiN3FileData(IId<IORiN3FileData> id)
            => RemoveData(id, d => d.Id);

        public IEnumerable<IORiN3JobData> GetORiN3Jobs()
            => this.GetDescendantJobs();

        /// <summary>
        /// Same Single lookup as GetORiN3Module, applied to jobs.
        /// </summary>
        public IORiN3JobData GetORiN3Job(IId<IORiN3JobData> id)
            => GetORiN3Jobs().Single(it => it.Id == id);

        public void AddORiN3JobData(IORiN3JobData data)
            => AddData(data, d => d.Id);

        public void InsertORiN3JobData(int index, IORiN3JobData data)
            => InsertData(index, data, d => d.Id);

        public void MoveORiN3JobData(int oldIndex, int newIndex)
            => MoveData<IORiN3JobData>(oldIndex, newIndex, d => d.Id);

        public void RemoveORiN3JobData(IId<IORiN3JobData> id)
            => RemoveData(id, d => d.Id);

        public IEnumerable<IORiN3StreamData> GetORiN3Streams()
            => this.GetDescendantStreams();

        /// <summary>
        /// Same Single lookup as GetORiN3Module, applied to streams.
        /// </summary>
        public IORiN3StreamData GetORiN3Stream(IId<IORiN3StreamData> id)
            => GetORiN3Streams().Single(it => it.Id == id);

        public void AddORiN3StreamData(IORiN3StreamData data)
            => AddData(data, d => d.Id);

        public void InsertORiN3StreamData(int index, IORiN3StreamData data)
            => InsertData(index, data, d => d.Id);

        public void MoveORiN3StreamData(int oldIndex, int newIndex)
            => MoveData<IORiN3StreamData>(oldIndex, newIndex, d => d.Id);

        public void RemoveORiN3StreamData(IId<IORiN3StreamData> id)
            => RemoveData(id, d => d.Id);

        public IEnumerable<IORiN3VariableData> GetORiN3Variables()
            => this.GetDescendantVariables();

        /// <summary>
        /// Same Single lookup as GetORiN3Module, applied to variables.
        /// </summary>
        public IORiN3VariableData GetORiN3Variable(IId<IORiN3VariableData> id)
            => GetORiN3Variables().Single(it => it.Id == id);

        public void AddORiN3VariableData(IORiN3VariableData data)
            => AddData(data, d => d.Id);

        public void InsertORiN3VariableData(int index, IORiN3VariableData data)
            => InsertData(index, data, d => d.Id);

        public void MoveORiN3VariableData(int oldIndex, int newIndex)
            => MoveData<IORiN3VariableData>(oldIndex, newIndex, d => d.Id);

        public void RemoveORiN3VariableData(IId<IORiN3VariableData> id)
            => RemoveData(id, d => d.Id);

        /// <summary>
        /// Explicit implementation, reachable only through IORiN3ModuleRetainer; it adds the child
        /// but leaves the diff key as it was, unlike AddORiN3ModuleData.
        /// </summary>
        void IORiN3ModuleRetainer.AddORiN3ModuleDataWithoutUpdatingDiffKey(IORiN3ModuleData data)
            => AddDataWithoutUpdatingDiffKey(data, d => d.Id);

        /// <summary>
        /// Same as the module variant: adds an event child without updating the diff key.
        /// </summary>
        void IORiN3EventRetainer.AddORiN3EventDataWithoutUpdatingDiffKey(IORiN3EventData data)
            => AddDataWithoutUpdatingDiffKey(data, d => d.Id);

        void IORiN3FileRetainer.AddORiN3FileDataWithoutUpdatingDiffKey(IORiN3FileData data)
            => AddDataWithoutUpdatingDiffKey(data, d => d.Id);

        void IORiN3JobRetainer.AddORiN3JobDataWithoutUpdatingDiffKey(IORiN3JobData data)
            => AddDataWithoutUpdatingDiffKey(data, d => d.Id);

        void IORiN3StreamRetainer.AddORiN3StreamDataWithoutUpdatingDiffKey(IORiN3StreamData data)
            => AddDataWithoutUpdatingDiffKey(data, d => d.Id);

        /// <summary>
        /// The last retainer method: adds a variable child without updating the diff key.
        /// </summary>
        void IORiN3VariableRetainer.AddORiN3VariableDataWithoutUpdatingDiffKey(IORiN3VariableData data)
            => AddDataWithoutUpdatingDiffKey(data, d => d.Id);
    }
}
