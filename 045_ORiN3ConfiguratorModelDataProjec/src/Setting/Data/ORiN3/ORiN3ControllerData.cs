/*
 * Holds the settings of one ORiN3 controller and serves as a parent node for controllers, modules,
 * events, files, jobs, streams and variables beneath it. Each of the five text settings has a
 * setter that ignores unchanged values. Otherwise the setter stores the new value, updates the
 * diff key and sends two messages through the messenger. Lookups by id search a sequence from a
 * base helper with LINQ Single. Add, insert, move and remove calls pass the child and an id
 * selector to generic base methods.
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
    /// ORiN3Controllerを表現するデータクラスです。
    /// </summary>
    internal class ORiN3ControllerData :
        ORiN3ObjectParentBase<IORiN3ControllerData>,
        IORiN3ControllerData,
        IORiN3ControllerObtainer,
        IORiN3ControllerRetainer,
        IORiN3ModuleObtainer,
        IORiN3ModuleRetainer,
        IORiN3EventObtainer,
        IORiN3EventRetainer,
        IORiN3FileObtainer,
        IORiN3FileRetainer,
        IORiN3JobObtainer,
        IORiN3JobRetainer,
        IORiN3StreamObtainer,
        IORiN3StreamRetainer,
        IORiN3VariableObtainer,
        IORiN3VariableRetainer
    {
        /// <summary>
        /// JSON text given as Option to each controller built through the name-only constructor; it
        /// is static, so all such controllers start with the same string.
        /// </summary>
        private static readonly string _defaultOption = @"{ ""@Version"": ""1.1.0-beta.0"" }";

        /// <summary>
        /// Backing fields for the five settings. In this class they are written only by the
        /// constructor and by the matching property setters, which keeps the change messages in
        /// step with the stored values.
        /// </summary>
        private string _name;
        private string _comment;
        private string _type;
        private string _option;
        private string _tag;

        /// <summary>
        /// Creates a new controller with a fresh Guid, an empty comment, type and tag, and the
        /// default option; for example, name "C1" yields Name "C1", Type "" and Option equal to the
        /// default JSON.
        /// </summary>
        public ORiN3ControllerData(
            IMessenger messenger,
            IDiffKeyDataCreator diffKeyDataCreator,
            IDiffKeyDataUpdatable parentDiffKey,
            string name)
            : this(
                  messenger,
                  diffKeyDataCreator,
                  parentDiffKey,
                  Guid.NewGuid(),
                  name,
                  string.Empty,
                  string.Empty,
                  _defaultOption,
                  string.Empty)
        {
        }

        /// <summary>
        /// Builds a controller from a known id and known values and passes the Guid to the base
        /// wrapped in an ORiN3ControllerId.
        /// </summary>
        public ORiN3ControllerData(
            IMessenger messenger,
            IDiffKeyDataCreator diffKeyDataCreator,
            IDiffKeyDataUpdatable parentDiffKey,
            Guid controllerId,
            string name,
            string comment,
            string type,
            string option,
            string tag)
            : base(
                  messenger,
                  diffKeyDataCreator,
                  parentDiffKey,
                  new ORiN3ControllerId(controllerId))
        {
            // Values are stored directly rather than through the setters, so construction neither
            // updates the diff key nor sends any message, and arguments are kept exactly as given,
            // null included.
            this._name = name;
            this._comment = comment;
            this._type = type;
            this._option = option;
            this._tag = tag;
        }

        #region プロパティ

        /// <inheritdoc/>
        public string Name
        {
            get => this._name;
            set
            {
                // The old value is read first because the specific message below reports both the
                // previous and the new name.
                var oldValue = this.Name;
                // String equality compares by value, so assigning the same text, such as "Ctrl"
                // over "Ctrl", returns here and nothing is updated or sent; only a real change
                // reaches the lines below.
                if (oldValue == value) return;
                // The field is written before the diff key update and the messages, so any
                // receiver that reads Name back sees the new value.
                this._name = value;
                this._diffKey.Update();
                // The generic message carries only the id and suits listeners that react to any
                // property change; the specific message that follows carries this instance, the
                // id, the old value and the new value.
                this.Messenger.Send(new ObjectPropertyChangedMessage<IORiN3ControllerData>(this.Id));
                this.Messenger.Send(new ControllerNameChangedMessage(
                    this,
                    this.Id,
                    oldValue,
                    value));
            }
        }

        /// <inheritdoc/>
        public string Comment
        {
            get => this._comment;
            set
            {
                // Same sequence as Name: a change from "" to "note" sends the generic message and
                // then a ControllerCommentChangedMessage with old value "" and new value "note".
                var oldValue = this.Comment;
                if (oldValue == value) return;
                this._comment = value;
                this._diffKey.Update();
                this.Messenger.Send(new ObjectPropertyChangedMessage<IORiN3ControllerData>(this.Id));
                this.Messenger.Send(new ControllerCommentChangedMessage(
                    this,
                    this.Id,
                    oldValue,
                    value));
            }
        }

        /// <inheritdoc/>
        public string Type
        {
            get => this._type;
            set
            {
                // Type follows the same order of compare, store, diff key update and two messages,
                // so a listener for ControllerTypeChangedMessage receives it after the generic
                // property message.
                var oldValue = this.Type;
                if (oldValue == value) return;
                this._type = value;
                this._diffKey.Update();
                this.Messenger.Send(new ObjectPropertyChangedMessage<IORiN3ControllerData>(this.Id));
                this.Messenger.Send(new ControllerTypeChangedMessage(
                    this,
                    this.Id,
                    oldValue,
                    value));
            }
        }

        /// <inheritdoc/>
        public string Option
        {
            get => this._option;
            set
            {
                // The comparison is plain string equality, not a JSON comparison, so option text
                // that differs only in spacing still counts as a change and triggers both
                // messages.
                var oldValue = this.Option;
                if (oldValue == value) return;
                this._option = value;
                this._diffKey.Update();
                this.Messenger.Send(new ObjectPropertyChangedMessage<IORiN3ControllerData>(this.Id));
                this.Messenger.Send(new ControllerOptionChangedMessage(
                    this,
                    this.Id,
                    oldValue,
                    value));
            }
        }

        /// <summary>
        /// Tag has no inherited documentation but follows the same change sequence, ending with a
        /// ControllerTagChangedMessage.
        /// </summary>
        public string Tag
        {
            get => this._tag;
            set
            {
                var oldValue = this.Tag;
                if (oldValue == value) return;
                this._tag = value;
                this._diffKey.Update();
                this.Messenger.Send(new ObjectPropertyChangedMessage<IORiN3ControllerData>(this.Id));
                this.Messenger.Send(new ControllerTagChangedMessage(
                    this,
                    this.Id,
                    oldValue,
                    value));
            }
        }

        #endregion

        #region IDisplayData

        /// <summary>
        /// Reports enabled in every case, and the setter discards the value, so this controller
        /// cannot be turned off through this property.
        /// </summary>
        public bool IsEnabled
        {
            get => true;
            set { }
        }

        /// <summary>
        /// Mirrors Name; because the setter is empty, a rename must go through Name so that the
        /// diff key and change messages are triggered.
        /// </summary>
        public string ORiN3ObjectName
        {
            get => this.Name;
            set { }
        }

        #endregion

        #region IORiN3ParentData

        /// <summary>
        /// Exposes the base class's child collection directly, with no copy or filtering made here.
        /// </summary>
        public IEnumerable<IORiN3ObjectData> GetChildren() => this._children;

        #endregion

        #region IORiN3ControllerObtainer

        /// <summary>
        /// Delegates to GetDescendantControllers; the id lookup below searches the same sequence.
        /// </summary>
        public IEnumerable<IORiN3ControllerData> GetORiN3Controllers()
            => this.GetDescendantControllers();

        /// <summary>
        /// Single throws InvalidOperationException when no controller matches the id or when more
        /// than one does, so callers must pass an id present exactly once.
        /// </summary>
        public IORiN3ControllerData GetORiN3Controller(IId<IORiN3ControllerData> id)
            => this.GetORiN3Controllers().Single(it => it.Id == id);

        #endregion

        #region IORiN3ControllerRetainer

        /// <summary>
        /// The lambda d =&gt; d.Id supplies the child's key to the base helper; every retainer
        /// method in this class passes the same kind of selector.
        /// </summary>
        public void AddORiN3ControllerData(IORiN3ControllerData data)
            => this.AddData(data, d => d.Id);

        public void InsertORiN3ControllerData(int index, IORiN3ControllerData data)
            => this.InsertData(index, data, d => d.Id);

        /// <summary>
        /// The type argument is written out because neither the indexes nor the untyped lambda let
        /// the compiler infer which child kind is being moved.
        /// </summary>
        public void MoveORiN3ControllerData(int oldIndex, int newIndex)
            => this.MoveData<IORiN3ControllerData>(oldIndex, newIndex, d => d.Id);

        public void RemoveORiN3ControllerData(IId<IORiN3ControllerData> id)
            => this.RemoveData<IORiN3ControllerData>(id, d => d.Id);

        /// <summary>
        /// Explicit interface implementation, so this variant is reachable only through an
        /// IORiN3ControllerRetainer reference. Unlike AddORiN3ControllerData, it calls
        /// AddDataWithoutUpdatingDiffKey instead of AddData.
        /// </summary>
        void IORiN3ControllerRetainer.AddORiN3ControllerDataWithoutUpdatingDiffKey(
            IORiN3ControllerData data)
            => this.AddDataWithoutUpdatingDiffKey<IORiN3ControllerData>(data, d => d.Id);

        #endregion

        #region IORiN3ModuleObtainer

        public IEnumerable<IORiN3ModuleData> GetORiN3Modules()
            => this.GetDescendantModules();

        /// <summary>
        /// Like the controller lookup, modules are found with Single, so a missing or duplicated
        /// module id raises an exception instead of returning null.
        /// </summary>
        public IORiN3ModuleData GetORiN3Module(IId<IORiN3ModuleData> id)
            => this.GetORiN3Modules().Single(it => it.Id == id);

        #endregion

        #region IORiN3ModuleRetainer

        public void AddORiN3ModuleData(IORiN3ModuleData data)
            => this.AddData(data, d => d.Id);

        public void InsertORiN3ModuleData(int index, IORiN3ModuleData data)
            => this.InsertData(index, data, d => d.Id);

        public void MoveORiN3ModuleData(int oldIndex, int newIndex)
            => this.MoveData<IORiN3ModuleData>(oldIndex, newIndex, d => d.Id);

        public void RemoveORiN3ModuleData(IId<IORiN3ModuleData> id)
            => this.RemoveData<IORiN3ModuleData>(id, d => d.Id);

        void IORiN3ModuleRetainer.AddORiN3ModuleDataWithoutUpdatingDiffKey(
            IORiN3ModuleData data)
            => this.AddDataWithoutUpdatingDiffKey<IORiN3ModuleData>(data, d => d.Id);

        #endregion

        #region IORiN3EventObtainer

        /// <summary>
        /// Events, files, jobs, streams and variables repeat the module pattern: a base helper
        /// supplies the sequence, and the Get method for one id picks the match with Single.
        /// </summary>
        public IEnumerable<IORiN3EventData> GetORiN3Events()
            => this.GetDescendantEvents();

        public IORiN3EventData GetORiN3Event(IId<IORiN3EventData> id)
            => this.GetORiN3Events().Single(it => it.Id == id);

        #endregion

        #region IORiN3EventRetainer

        public void AddORiN3EventData(IORiN3EventData data)
            => this.AddData(data, d => d.Id);

        public void InsertORiN3EventData(int index, IORiN3EventData data)
            => this.InsertData(index, data, d => d.Id);

        public void MoveORiN3EventData(int oldIndex, int newIndex)
            => this.MoveData<IORiN3EventData>(oldIndex, newIndex, d => d.Id);

        public void RemoveORiN3EventData(IId<IORiN3EventData> id)
            => this.RemoveData<IORiN3EventData>(id, d => d.Id);

        void IORiN3EventRetainer.AddORiN3EventDataWithoutUpdatingDiffKey(
            IORiN3EventData data)
            => this.AddDataWithoutUpdatingDiffKey<IORiN3EventData>(data, d => d.Id);

        #endregion

        #region IORiN3FileObtainer

        public IEnumerable<IORiN3FileData> GetORiN3Files()
            => this.GetDescendantFiles();

        public IORiN3FileData GetORiN3File(IId<IORiN3FileData> id)
            => this.GetORiN3Files().Single(it => it.Id == id);

        #endregion

        #region IORiN3FileRetainer

        public void AddORiN3FileData(IORiN3FileData data)
            => this.AddData(data, d => d.Id);

        /// <summary>
        /// The index is passed unchanged to InsertData; no range check is made here.
        /// </summary>
        public void InsertORiN3FileData(int index, IORiN3FileData data)
            => this.InsertData(index, data, d => d.Id);

        public void MoveORiN3FileData(int oldIndex, int newIndex)
            => this.MoveData<IORiN3FileData>(oldIndex, newIndex, d => d.Id);

        public void RemoveORiN3FileData(IId<IORiN3FileData> id)
            => this.RemoveData<IORiN3FileData>(id, d => d.Id);

        void IORiN3FileRetainer.AddORiN3FileDataWithoutUpdatingDiffKey(
            IORiN3FileData data)
            => this.AddDataWithoutUpdatingDiffKey<IORiN3FileData>(data, d => d.Id);

        #endregion

        #region IORiN3JobObtainer

        public IEnumerable<IORiN3JobData> GetORiN3Jobs()
            => this.GetDescendantJobs();

        public IORiN3JobData GetORiN3Job(IId<IORiN3JobData> id)
            => this.GetORiN3Jobs().Single(it => it.Id == id);

        #endregion

        #region IORiN3JobRetainer

        public void AddORiN3JobData(IORiN3JobData data)
            => this.AddData(data, d => d.Id);

        public void InsertORiN3JobData(int index, IORiN3JobData data)
            => this.InsertData(index, data, d => d.Id);

        public void MoveORiN3JobData(int oldIndex, int newIndex)
            => this.MoveData<IORiN3JobData>(oldIndex, newIndex, d => d.Id);

        public void RemoveORiN3JobData(IId<IORiN3JobData> id)
            => this.RemoveData<IORiN3JobData>(id, d => d.Id);

        void IORiN3JobRetainer.AddORiN3JobDataWithoutUpdatingDiffKey(
            IORiN3JobData data)
            => this.AddDataWithoutUpdatingDiffKey<IORiN3JobData>(data, d => d.Id);

        #endregion

        #region IORiN3StreamObtainer

        public IEnumerable<IORiN3StreamData> GetORiN3Streams()
            => this.GetDescendantStreams();

        public IORiN3StreamData GetORiN3Stream(IId<IORiN3StreamData> id)
            => this.GetORiN3Streams().Single(it => it.Id == id);

        #endregion

        #region IORiN3StreamRetainer

        public void AddORiN3StreamData(IORiN3StreamData data)
            => this.AddData(data, d => d.Id);

        public void InsertORiN3StreamData(int index, IORiN3StreamData data)
            => this.InsertData(index, data, d => d.Id);

        public void MoveORiN3StreamData(int oldIndex, int newIndex)
            => this.MoveData<IORiN3StreamData>(oldIndex, newIndex, d => d.Id);

        public void RemoveORiN3StreamData(IId<IORiN3StreamData> id)
            => this.RemoveData<IORiN3StreamData>(id, d => d.Id);

        void IORiN3StreamRetainer.AddORiN3StreamDataWithoutUpdatingDiffKey(
            IORiN3StreamData data)
            => this.AddDataWithoutUpdatingDiffKey<IORiN3StreamData>(data, d => d.Id);

        #endregion

        #region IORiN3VariableObtainer

        public IEnumerable<IORiN3VariableData> GetORiN3Variables()
            => this.GetDescendantVariables();

        public IORiN3VariableData GetORiN3Variable(IId<IORiN3VariableData> id)
            => this.GetORiN3Variables().Single(it => it.Id == id);

        #endregion

        #region IORiN3VariableRetainer

        public void AddORiN3VariableData(IORiN3VariableData data)
            => this.AddData(data, d => d.Id);

        public void InsertORiN3VariableData(int index, IORiN3VariableData data)
            => this.InsertData(index, data, d => d.Id);

        public void MoveORiN3VariableData(int oldIndex, int newIndex)
            => this.MoveData<IORiN3VariableData>(oldIndex, newIndex, d => d.Id);

        public void RemoveORiN3VariableData(IId<IORiN3VariableData> id)
            => this.RemoveData<IORiN3VariableData>(id, d => d.Id);

        /// <summary>
        /// Last of the explicit add variants. Each of the seven child kinds has one, and none of
        /// them appears on the class's public surface.
        /// </summary>
        void IORiN3VariableRetainer.AddORiN3VariableDataWithoutUpdatingDiffKey(
            IORiN3VariableData data)
            => this.AddDataWithoutUpdatingDiffKey<IORiN3VariableData>(data, d => d.Id);

        #endregion
    }
}
