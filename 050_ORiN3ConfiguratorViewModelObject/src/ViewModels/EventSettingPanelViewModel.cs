/*
 * Editor panel view model for a single ORiN3 event object. Init reads the event and root-object
 * ids from the dock state, loads Type, Option and Tag from the event data, and subscribes to the
 * event container if it is already attached. Changes to those three properties go back to the data
 * through generated change hooks and are recorded in undo history. Later attachment arrives as an
 * ObjectAttachedMessage, which also leads to Subscribe. Each container callback becomes a
 * timestamped, serialized EventRecord appended on the dispatcher to the bounded Events list, and
 * RefreshStatus ties create/delete availability to the container state.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Design.ORiN3.Configurator;
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Data.App.AppOption;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.Project;
using Design.ORiN3.Configurator.Model.ORiN3s.Containers;
using Design.ORiN3.Configurator.Model.ORiN3s.Messages;
using Design.ORiN3.Configurator.Model.ORiN3s.ValueSerialization;
using Design.ORiN3.Configurator.ViewModel.ObjectConfiguration;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using ORiN3.Configurator.ViewModel.ObjectEditor.ViewModels.Extensions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace ORiN3.Configurator.ViewModel.ObjectEditor.ViewModels
{
    public partial class EventSettingPanelViewModel : ORiN3SettingPanelViewModel<IORiN3EventData>, IRecipient<ObjectAttachedMessage<IORiN3EventData>>
    {
        public EventSettingPanelViewModel(
            IMessenger messenger,
            IProjectsVault projectsVault,
            IORiN3ConfiguratorBusyDialogService busyDialogService,
            IORiN3ConfiguratorMessageBoxService messageBoxService,
            IORiN3Containers orin3Containers,
            IObjectConfigurationDialogService objectConfigurationDialogService,
            IObjectValueSerializer valueSerializer,
            IObjectValueDeserializer valueDeserializer,
            Galvolix.CommonUtilities.Windows.Wpf.Undo.IGlobalUndoService<string> undoService,
            IDispatcherWrapper dispatcherWrapper,
            IConfiguration configuration,
            ILogger<PropertyTabViewModel<IORiN3EventData>> propertyLogger,
            IAppOptionVault appOption
            )
            : base(messenger, projectsVault, busyDialogService, messageBoxService, orin3Containers,
                  objectConfigurationDialogService, valueSerializer, valueDeserializer,
                  undoService,
                  dispatcherWrapper,
                  configuration, propertyLogger, appOption)
        {

        }

        /// <summary>
        /// Looked up by ORiN3ObjectId on every access, so each read reflects the container's
        /// current state instead of a cached reference.
        /// </summary>
        private IORiN3EventContainer Container => _orin3Containers.GetORiN3Event(ORiN3ObjectId);

        protected override Design.ORiN3.Configurator.Model.ORiN3s.Containers.IORiN3Container<Design.ORiN3.Provider.V1.Base.IORiN3Object> ORiN3ObjectContainer => Container;

        public ObservableCollection<EventRecord> Events { get; } = [];

        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(CanCopy))]
        private EventRecord? _selectedEvent;
        /// <summary>
        /// NotifyPropertyChangedFor on the selected event raises a change for this property
        /// whenever the selection changes, so bindings re-evaluate it.
        /// </summary>
        public bool CanCopy => SelectedEvent is not null;

        /// <summary>
        /// Set in Init; EditOption uses it to find the owning root object's provider id and
        /// version.
        /// </summary>
        private IId<IORiN3RootObjectData>? _rootObjectId;

        public override void Init(Galvolix.CommonUtilities.Windows.Docking.Models.Data.IDockState dockState)
        {
            base.Init(dockState);

            // The dock state must carry both an event id and a root object id; because of the
            // null-forgiving operator, a missing entry surfaces as an exception at the .Id access
            // below.
            var idInfo = dockState.DataIds.Where(x => x.Type == typeof(IId<IORiN3EventData>)).FirstOrDefault()!;
            var rootIdInfo = dockState.DataIds.Where(x => x.Type == typeof(IId<IORiN3RootObjectData>)).FirstOrDefault()!;
            var objectsVault = ProjectsVault.GetORiN3Objects();
            Init(objectsVault.CreateEventId(idInfo.Id), objectsVault.CreateRootObjectId(rootIdInfo.Id));
        }

        public void Init(IId<IORiN3EventData> id, IId<IORiN3RootObjectData> rootObjectId)
        {
            using (_initLock.Lock())
            {
                UndoServiceKey = id.ToString() ?? string.Empty;
                _rootObjectId = rootObjectId;
                // Must run before the assignments below, because they read _data.
                base.Init(id, (i, o) => o.GetORiN3Event(id));

                // Each assignment fires its OnXChanged hook, which writes the same value back to
                // _data and calls AddHistory.
                Type = _data.Type;
                Option = _data.Option;
                Tag = _data.Tag;

                RefreshStatus();
                // When the container is already attached, this subscribes immediately; otherwise
                // Receive calls Subscribe when the attach message arrives.
                if (Container.Attached)
                {
                    Subscribe();
                }
            }
        }

        [ObservableProperty]
        private string _type = string.Empty;

        /// <summary>
        /// Writes the new value through to the event data and records the old/new pair under the
        /// property name for undo; Option and Tag follow the same pattern.
        /// </summary>
        partial void OnTypeChanged(string oldValue, string newValue)
        {
            _data.Type = newValue;
            this.AddHistory("Type", oldValue, newValue);
        }

        [ObservableProperty]
        private string _option = string.Empty;

        partial void OnOptionChanged(string oldValue, string newValue)
        {
            _data.Option = newValue;
            this.AddHistory("Option", oldValue, newValue);
        }

        [ObservableProperty]
        private string _tag = string.Empty;

        partial void OnTagChanged(string oldValue, string newValue)
        {
            _data.Tag = newValue;
            this.AddHistory("Tag", oldValue, newValue);
        }

        [RelayCommand]
        private void EditOption()
        {
            // _rootObjectId is only set by Init, so this command depends on Init having run first.
            var rootObject = ProjectsVault.GetORiN3Objects().GetORiN3RootObject(_rootObjectId);
            // If the dialog returns false, Option is left unchanged. Otherwise the assignment goes
            // through OnOptionChanged and therefore into undo history.
            if (!ShowOptionEditorDialog(rootObject.ProviderId, rootObject.Version, Type, Option, out var appliedOption))
            {
                return;
            }
            Option = appliedOption;
        }

        [RelayCommand]
        private void EditTag()
        {
            Tag = EditTag(Tag);
        }

        [ObservableProperty]
        private bool _canCreate = true;

        [ObservableProperty]
        private bool _canDelete;

        public void Receive(ObjectAttachedMessage<IORiN3EventData> message)
        {
            // Hands the message id, dispatcher and Subscribe to the OnReceived extension.
            this.OnReceived(message.Id, _dispatcherWrapper, Subscribe);
        }

        protected override void RefreshStatus()
        {
            CanCreate = Container.CanCreate;
            // Delete is offered only while the container is attached, and detaching clears the
            // displayed events.
            CanDelete = Container.Attached;
            if (!Container.Attached)
            {
                Events.Clear();
            }
        }

        private void Subscribe()
        {
            // AddEvent receives a dictionary payload for each event the container reports.
            Container.Subscribe(AddEvent);

        }

        public record EventRecord(string DateTime, string Content);

        private void AddEvent(IDictionary<string, object?> dictionary)
        {
            // The timestamp is taken on receipt, in UTC or local time depending on the app option.
            var now = (_appOption.CurrentDateTimeKind == AppDateTimeKind.UTC ? DateTime.UtcNow : DateTime.Now).ToString(DisplayFormats.DateTimeFormat);
            // Serialization happens on the calling thread; only the collection change is
            // marshalled through the dispatcher.
            var content = _valueSerializer.FromObject(dictionary).Value;
            var record = new EventRecord(now, content);

            _dispatcherWrapper.Invoke(() =>
            {
                // ログが増えすぎるとメモリに負荷がかかるので1000件までとする
                if (1000 < Events.Count)
                {
                    // The oldest entry is dropped only once Count exceeds 1000. For example, at
                    // 1001 entries one is removed and the new one added, so the list stays at
                    // 1001.
                    Events.RemoveAt(0);
                }
                Events.Add(record);
            });
        }
    }
}
