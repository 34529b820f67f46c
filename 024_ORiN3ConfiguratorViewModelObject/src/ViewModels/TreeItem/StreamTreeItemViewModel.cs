/*
 * A tree-item view model for one stream object in the object explorer. It builds the stream's
 * context menu and reacts to messenger messages about the stream's name, comment, properties, the
 * object collection and attach state. It finds its parent, container and position by Id on each
 * access instead of caching them. Init must run after construction, because the parent lookup it
 * stores is what Parent, MyIndex, Move, Remove and Attach rely on.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Galvolix.CommonUtilities.Windows.Docking.Models.Data.Creator;
using Galvolix.CommonUtilities.Windows.Docking.ViewModels;
using Galvolix.CommonUtilities.Windows.Wpf.Windows;
using CommunityToolkit.Mvvm.Messaging;
using Design.ORiN3.Configurator;
using Design.ORiN3.Configurator.Model.CodeGenerator;
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.Project;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Messages.ORiN3Objects;
using Design.ORiN3.Configurator.Model.ORiN3s.Containers;
using Design.ORiN3.Configurator.Model.ORiN3s.Messages;
using Design.ORiN3.Configurator.ViewModel.Attach;
using Design.ORiN3.Configurator.ViewModel.ObjectExplorer;
using ORiN3.Configurator.ViewModel.ObjectExplorer.Messages;
using ORiN3.Configurator.ViewModel.ObjectExplorer.Properties;
using ORiN3.Configurator.ViewModel.ObjectExplorer.ViewModels.ContextMenu;
using ORiN3.Configurator.ViewModel.ObjectEditor.ViewModels;
using Prism.Services.Dialogs;

namespace ORiN3.Configurator.ViewModel.ObjectExplorer.ViewModels.TreeItem
{
    public class StreamTreeItemViewModel :
        ORiN3TreeItemViewModel<IORiN3StreamData>,
        IRecipient<StreamNameChangedMessage>,
        IRecipient<StreamCommentChangedMessage>,
        IRecipient<ObjectPropertyChangedMessage<IORiN3StreamData>>,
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
        /// Assigned only in Init; until then every member that reads Parent cannot work.
        /// </summary>
        [NotNull]
        private Func<IORiN3ObjectsData, IORiN3StreamRetainer> _parentGetter;

        private IORiN3OpenerContainer<Design.ORiN3.Provider.V1.IStream> Container
        {
            // Resolved from the base container store by Id on every read, so the status flags
            // always come from the container's current state.
            get { return _orin3Containers.GetORiN3Stream(Id); }
        }

        // ReSharper disable once InconsistentNaming
        private IORiN3StreamRetainer Parent
        {
            // Runs the stored getter against the vault's current objects on every read, so the
            // parent is never a stale reference.
            get { return _parentGetter.Invoke(_projectsVault.GetORiN3Objects()); }
        }

        private int MyIndex
        {
            get
            {
                // Counts the children before the first stream whose Id matches this one, including
                // children that are not streams. For children [stream A, variable X, this stream]
                // the count stops at 2. If no match is found, the result equals the total child
                // count.
                return Parent.GetChildren().TakeWhile(it => it is not IORiN3StreamData e || !e.Id.Equals(Id)).Count();
            }
        }

        public StreamTreeItemViewModel(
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
            // Remove is enabled from the start. Create and Delete start disabled until
            // RefreshStatus sets them from the container.
            _removeContextMenu = new ContextMenuItemViewModel(Remove)
            {
                HeaderText = Resources.ContextMenuTitle_Remove, IsEnabled = true, InputGestureText = "Del"
            };
            _createContextMenu = new ContextMenuItemViewModel(Create)
            {
                HeaderText = Resources.ContextMenuTitle_Create, IsEnabled = false
            };
            _deleteContextMenu = new ContextMenuItemViewModel(Delete)
            {
                HeaderText = Resources.ContextMenuTitle_Delete, IsEnabled = false
            };
            _attachContextMenu = new ContextMenuItemViewModel(Attach)
            {
                HeaderText = Resources.ContextMenuTitle_Attach, IsEnabled = true
            };
            _detachContextMenu = new ContextMenuItemViewModel(Detach)
            {
                HeaderText = Resources.ContextMenuTitle_Detach, IsEnabled = true
            };

            // The show, move and generate-code entries are base members. This item only fixes
            // their position between its own entries and the separators.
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

        public void Init(IId<IORiN3StreamData> id, Func<IORiN3ObjectsData, IORiN3StreamRetainer> parentGetter)
        {
            _parentGetter = parentGetter;
            // Hands the base class a lookup that resolves this stream's data from the objects by
            // Id.
            Init(id, (i, o) => o.GetORiN3Stream(i));
            // Must come after _parentGetter is set, because both refresh methods read Parent or
            // Container.
            RefreshMovable();
            RefreshStatus();
        }

        protected override void ShowEditor()
        {
            // Rootオブジェクトおよび自身のObjectIdを取得する
            var rootObjectId = Messenger.Send(new RequestRootObjectIdMessage(this)).Response.ToString();
            var controllerId = Id.ToString();

            // Dockingに子ウィンドウ作成を指示する情報を用意する
            var rootDataId = _dockingDataCreator.CreateDataIdInformation(typeof(IId<IORiN3RootObjectData>), Guid.Parse(rootObjectId));
            var dataId = _dockingDataCreator.CreateDataIdInformation(typeof(IId<IORiN3StreamData>), Guid.Parse(controllerId));

            // パネル描画を依頼
            _dockingPanelControlService.Show<StreamSettingPanelViewModel>([rootDataId, dataId]);
        }

        public override void Remove()
        {
            // 再確認
            var dialogResult = _messageBoxService.ShowWarning(Resources.Message_RemoveObject, MessageBoxButton.YesNo);
            // Closing the dialog or answering No leaves the object untouched.
            if (dialogResult != MessageBoxResult.Yes)
            {
                return;
            }

            // ノード先の削除
            // 削除に失敗した場合は、メッセージダイアログを表示する
            var result = _busyDialogService.Show(
                async cancellationToken => await _orin3ContainerDisposer.DeleteAndRemoveData(Id, Parent, cancellationToken).ConfigureAwait(false));

            // Abort signals a failed delete, and the exception travels back in the dialog result
            // parameters.
            if (result.Result == ButtonResult.Abort)
            {
                // 何らかの理由で削除に失敗した
                var data = result.Parameters.GetData<Exception>();
                _messageBoxService.ShowError(Resources.Message_FailedToDelete, data);
            }
        }

        private void Attach()
        {
            _attachmentService.Attach(Parent, Data);
        }

        private void Detach()
        {
            _attachmentService.Detach(Data);
        }

        protected override void Move(int relativeIndex)
        {
            // Both arguments are computed before the call, so the move uses the index from before
            // it happens. With MyIndex 2 and relativeIndex -1, the stream moves from 2 to 1.
            Parent.MoveORiN3StreamData(MyIndex, MyIndex + relativeIndex);
        }

        protected override string GenerateCode(SupportedCodeLanguages language)
        {
            // Only C# and Python are handled. Any other language throws NotSupportedException.
            return language switch
            {
                SupportedCodeLanguages.CSharp => _codeGeneratorProvider.CSharp.GenerateStreamCode(Data),
                SupportedCodeLanguages.Python => _codeGeneratorProvider.Python.GenerateStreamCode(Data),
                _ => throw new NotSupportedException(),
            };
        }

        public void Receive(StreamNameChangedMessage message)
        {
            OnReceived(message.Id, RefreshDisplayName);
        }

        public void Receive(StreamCommentChangedMessage message)
        {
            // A comment change triggers the same display-name refresh as a name change.
            OnReceived(message.Id, RefreshDisplayName);
        }

        public void Receive(ObjectPropertyChangedMessage<IORiN3StreamData> message)
        {
            OnReceived(message.Id, RefreshIsUpdated);
        }

        public void Receive(ObjectsCollectionChangedMessage e)
        {
            // The collection message carries no Id, so every stream item recomputes its move
            // state.
            OnReceived(RefreshMovable);
        }

        private void RefreshMovable()
        {
            _moveUpContextMenu.IsEnabled = MyIndex != 0;
            // Down is disabled for the last child. With 3 children and MyIndex 2, 3 equals 2 + 1,
            // so Down becomes disabled.
            _moveDownContextMenu.IsEnabled = Parent.GetChildren().Count() != MyIndex + 1;
        }

        public void Receive(ObjectAttachedChangedMessage e)
        {
            // The attach message carries no Id, so every stream item re-reads its container state.
            OnReceived(RefreshStatus);
        }

        private void RefreshStatus()
        {
            // Create and Attach both follow CanCreate, while Delete and Detach both follow
            // Attached.
            _createContextMenu.IsEnabled = Container.CanCreate;
            _deleteContextMenu.IsEnabled = Container.Attached;
            _attachContextMenu.IsEnabled = Container.CanCreate;
            _detachContextMenu.IsEnabled = Container.Attached;
            Attached = Container.Attached;
            // The item counts as started only while the container is both attached and opened.
            Started = Container.Attached && Container.Opened;
        }
    }
}
