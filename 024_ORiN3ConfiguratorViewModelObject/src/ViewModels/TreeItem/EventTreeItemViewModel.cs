/*
 * View model for one event node in the object explorer tree. After construction, Init must supply
 * the event id and a function that finds the parent retainer in the current objects data. Parent,
 * Container and the node's position are looked up again on every access rather than cached. The
 * constructor builds the context menu. Messenger notifications about name, comment, property,
 * collection and attachment changes then keep the labels and enabled states current. Each menu
 * action hands its work to an injected service: the docking panel, the container disposer, the
 * attachment service or the code generators.
 */
using CommunityToolkit.Mvvm.Messaging;
using ORiN3.Configurator.ViewModel.ObjectExplorer.Messages;
using ORiN3.Configurator.ViewModel.ObjectExplorer.ViewModels.ContextMenu;
using Galvolix.CommonUtilities.Windows.Docking.Models.Data.Creator;
using Galvolix.CommonUtilities.Windows.Docking.ViewModels;
using Galvolix.CommonUtilities.Windows.Wpf.Windows;
using Design.ORiN3.Configurator;
using Design.ORiN3.Configurator.Model.CodeGenerator;
using Design.ORiN3.Configurator.Model.ORiN3s.Containers;
using Design.ORiN3.Configurator.ViewModel.Attach;
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.Project;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Messages.ORiN3Objects;
using Design.ORiN3.Configurator.Model.ORiN3s;
using Design.ORiN3.Configurator.Model.ORiN3s.Messages;
using ORiN3.Configurator.ViewModel.ObjectEditor.ViewModels;
using Design.ORiN3.Provider.V1;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace ORiN3.Configurator.ViewModel.ObjectExplorer.ViewModels.TreeItem
{
    public class EventTreeItemViewModel
        : ORiN3TreeItemViewModel<IORiN3EventData>,
            IRecipient<EventNameChangedMessage>,
            IRecipient<EventCommentChangedMessage>,
            IRecipient<ObjectPropertyChangedMessage<IORiN3EventData>>,
            IRecipient<ObjectsCollectionChangedMessage>,
            IRecipient<ObjectAttachedChangedMessage>
    {
        private readonly IDockingPanelControlService _dockingPanelControlService;
        private readonly IDockingDataCreator _dockingDataCreator;
        private readonly IAttachmentService _attachmentService;
        private readonly ICodeGeneratorProvider _codeGeneratorProvider;

        private readonly ContextMenuItemViewModel _removeContextMenu;
        private readonly ContextMenuItemViewModel _createContextMenu;
        private readonly ContextMenuItemViewModel _deleteContextMenu;
        private readonly ContextMenuItemViewModel _attachContextMenu;
        private readonly ContextMenuItemViewModel _detachContextMenu;

        /// <summary>
        /// Null until Init assigns it, so Parent, MyIndex, Move and RefreshMovable only work after
        /// Init has run.
        /// </summary>
        [NotNull]
        private Func<IORiN3ObjectsData, IORiN3EventRetainer>? _parentGetter;

        /// <summary>
        /// Resolved from the container store by Id on each access, so the flags read in
        /// RefreshStatus reflect the container's current state.
        /// </summary>
        private IORiN3Container<IEvent> Container => _orin3Containers.GetORiN3Event(Id);
        /// <summary>
        /// Applies the getter to the vault's current objects on every access, so it keeps working
        /// after the objects data is replaced.
        /// </summary>
        private IORiN3EventRetainer Parent => _parentGetter(_projectsVault.GetORiN3Objects());

        /// <summary>
        /// Gets the index of ORiN3TreeItemViewModel
        /// This method is depend on the cost of the Parent's TakeWhile method
        /// </summary>
        private int MyIndex => Parent.GetChildren().TakeWhile(it => it is not IORiN3EventData e || !e.Id.Equals(Id)).Count();

        public EventTreeItemViewModel(
            IMessenger messenger,
            IServiceProvider serviceProvider,
            IProjectsVault projectsVault,
            IORiN3ContainerDisposer orin3ContainerDisposer,
            IDockingPanelControlService dockingPanelControlService,
            IDockingDataCreator dockingDataCreator,
            IORiN3ConfiguratorBusyDialogService busyDialogService,
            IORiN3ConfiguratorMessageBoxService messageBoxService,
            IAttachmentService attachmentService,
            ICodeGeneratorProvider codeGeneratorProvider,
            IDispatcherWrapper dispatcherWrapper,
            IClipboardHelper clipboardHelper)
            : base(messenger, serviceProvider, projectsVault, orin3ContainerDisposer, busyDialogService, messageBoxService, dispatcherWrapper, clipboardHelper)
        {
            _dockingPanelControlService = dockingPanelControlService;
            _dockingDataCreator = dockingDataCreator;
            _attachmentService = attachmentService;
            _codeGeneratorProvider = codeGeneratorProvider;

            // Remove, Attach and Detach start enabled. Create and Delete start disabled until
            // RefreshStatus, called from Init, sets them from the container.
            _removeContextMenu = new(Remove)
            {
                HeaderText = Properties.Resources.ContextMenuTitle_Remove,
                IsEnabled = true,
                InputGestureText = "Del",
            };
            _createContextMenu = new(Create)
            {
                HeaderText = Properties.Resources.ContextMenuTitle_Create,
                IsEnabled = false,
            };
            _deleteContextMenu = new(Delete)
            {
                HeaderText = Properties.Resources.ContextMenuTitle_Delete,
                IsEnabled = false,
            };
            _attachContextMenu = new(Attach)
            {
                HeaderText = Properties.Resources.ContextMenuTitle_Attach,
                IsEnabled = true,
            };
            _detachContextMenu = new(Detach)
            {
                HeaderText = Properties.Resources.ContextMenuTitle_Detach,
                IsEnabled = true,
            };
            // Separators split the menu into groups. The show, move and generate-code entries are
            // base-class members added alongside this node's own items.
            ContextMenuItems.Add(_showContextMenu);
            ContextMenuItems.Add(ContextMenuSeparatorViewModel.Instance);
            ContextMenuItems.Add(_removeContextMenu);
            ContextMenuItems.Add(ContextMenuSeparatorViewModel.Instance);
            ContextMenuItems.Add(_createContextMenu);
            ContextMenuItems.Add(_deleteContextMenu);
            ContextMenuItems.Add(ContextMenuSeparatorViewModel.Instance);
            ContextMenuItems.Add(_attachContextMenu);
            ContextMenuItems.Add(_detachContextMenu);
            ContextMenuItems.Add(ContextMenuSeparatorViewModel.Instance);
            ContextMenuItems.Add(_moveContextMenu);
            ContextMenuItems.Add(_generateCodeContextMenu);
        }

        /// <summary>
        /// The getter is stored before the base Init and the refreshes run. RefreshMovable and
        /// RefreshStatus need Parent, Id and Container to be resolvable.
        /// </summary>
        public void Init(IId<IORiN3EventData> id, Func<IORiN3ObjectsData, IORiN3EventRetainer> parentGetter)
        {
            _parentGetter = parentGetter;

            Init(id, (i, o) => o.GetORiN3Event(i));

            RefreshMovable();
            RefreshStatus();
        }

        protected override void ShowEditor()
        {
            // Asks whichever recipient answers RequestRootObjectIdMessage for the owning project's
            // id. Guid.Parse throws a FormatException if either id's text is not a GUID.
            var projectId = Messenger.Send(new RequestRootObjectIdMessage(this)).Response.ToString()!;
            var eventId = Id.ToString()!;

            var projectIdInformation = _dockingDataCreator.CreateDataIdInformation(
                typeof(IId<IORiN3RootObjectData>),
                Guid.Parse(projectId));
            var eventIdInformation = _dockingDataCreator.CreateDataIdInformation(
                typeof(IId<IORiN3EventData>),
                Guid.Parse(eventId));

            // The editor panel receives both ids so it can locate the project and the event inside
            // it.
            _dockingPanelControlService.Show<EventSettingPanelViewModel>(
            [
                projectIdInformation,
                eventIdInformation
            ]);
        }

        /// <summary>
        /// Asks for confirmation first. Deletion runs inside the busy dialog with its cancellation
        /// token. An Abort result means the deletion failed, and the exception carried in the
        /// dialog parameters is shown.
        /// </summary>
        public override void Remove()
        {
            if (_messageBoxService.ShowWarning(Properties.Resources.Message_RemoveObject, MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            {
                var result = _busyDialogService.Show(async cancellationToken =>
                {
                    await _orin3ContainerDisposer.DeleteAndRemoveData(Id, Parent, cancellationToken).ConfigureAwait(false);
                });
                if (result.Result == Prism.Services.Dialogs.ButtonResult.Abort)
                {
                    var exception = result.Parameters.GetData<Exception>();
                    _messageBoxService.ShowError(Properties.Resources.Message_FailedToDelete, exception);
                }
            }
        }

        /// <summary>
        /// Passes the resolved parent along with the data so the attachment service can place this
        /// event under it.
        /// </summary>
        private void Attach()
        {
            _attachmentService.Attach(Parent, Data);
        }

        private void Detach()
        {
            _attachmentService.Detach(Data);
        }

        /// <summary>
        /// Both MyIndex reads happen before the move call, so they give the same index. For
        /// example, index 2 with relativeIndex -1 moves the item from 2 to 1.
        /// </summary>
        protected override void Move(int relativeIndex)
        {
            Parent.MoveORiN3EventData(MyIndex, MyIndex + relativeIndex);
        }

        /// <summary>
        /// Only C# and Python are handled. Any other language value throws NotSupportedException.
        /// </summary>
        protected override string GenerateCode(SupportedCodeLanguages language)
        {
            return language switch
            {
                SupportedCodeLanguages.CSharp => _codeGeneratorProvider.CSharp.GenerateEventCode(Data),
                SupportedCodeLanguages.Python => _codeGeneratorProvider.Python.GenerateEventCode(Data),
                _ => throw new NotSupportedException()
            };
        }

        /// <summary>
        /// A name change and a comment change both go through the base OnReceived with the
        /// message's id and refresh the display name.
        /// </summary>
        public void Receive(EventNameChangedMessage message)
        {
            OnReceived(message.Id, RefreshDisplayName);
        }

        public void Receive(EventCommentChangedMessage message)
        {
            OnReceived(message.Id, RefreshDisplayName);
        }

        /// <summary>
        /// A property change on event data refreshes the updated marker instead of the display
        /// name.
        /// </summary>
        public void Receive(ObjectPropertyChangedMessage<IORiN3EventData> message)
        {
            OnReceived(message.Id, RefreshIsUpdated);
        }

        /// <summary>
        /// This message carries no id, so every event node rechecks whether it can still move when
        /// the collection changes.
        /// </summary>
        public void Receive(ObjectsCollectionChangedMessage e)
        {
            OnReceived(RefreshMovable);
        }

        /// <summary>
        /// MyIndex counts all of the parent's children that come before this event, not only
        /// events. With 3 children and MyIndex 2, move up is enabled and move down is disabled
        /// because 3 equals 2 + 1.
        /// </summary>
        private void RefreshMovable()
        {
            _moveUpContextMenu.IsEnabled = MyIndex != 0;
            _moveDownContextMenu.IsEnabled = Parent.GetChildren().Count() != MyIndex + 1;
        }

        /// <summary>
        /// Attachment changes carry no id here, so each node re-reads its container status.
        /// </summary>
        public void Receive(ObjectAttachedChangedMessage e)
        {
            OnReceived(RefreshStatus);
        }

        /// <summary>
        /// Create and Attach share the container's CanCreate flag, while Delete and Detach share
        /// its Attached flag. Attached is also copied to the node so the tree can show it.
        /// </summary>
        private void RefreshStatus()
        {
            _createContextMenu.IsEnabled = Container.CanCreate;
            _deleteContextMenu.IsEnabled = Container.Attached;
            _attachContextMenu.IsEnabled = Container.CanCreate;
            _detachContextMenu.IsEnabled = Container.Attached;
            Attached = Container.Attached;
        }
    }
}
