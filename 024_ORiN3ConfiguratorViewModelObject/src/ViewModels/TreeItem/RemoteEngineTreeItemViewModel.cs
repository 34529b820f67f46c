/*
 * This view model is the remote engine's node in the object explorer tree. It builds a fixed
 * context menu and adds one child node for each root object in the project's single ORiN3 store.
 * It keeps those children in step by receiving messenger messages that insert, remove or move
 * them, or that change the name, comment or update state; each handler passes the message id and
 * an action to the inherited OnReceived. Menu commands go to dialog services, the docking panel
 * service, or a busy dialog that restarts the engine. Connection status is copied into Attached.
 * It also answers root-object lookups for any node beneath it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Design.ORiN3.Configurator;
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.Project;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Messages.ORiN3Objects;
using Design.ORiN3.Configurator.Model.ORiN3s;
using Design.ORiN3.Configurator.Model.ORiN3s.Containers;
using Design.ORiN3.Configurator.Model.ORiN3s.Messages;
using Design.ORiN3.Configurator.ViewModel.AdvancedSetting;
using Design.ORiN3.Configurator.ViewModel.ObjectConfiguration;
using Design.ORiN3.Configurator.ViewModel.ObjectExplorer.Messages.ORiN3Objects;
using ORiN3.Configurator.ViewModel.ObjectExplorer.Messages;
using ORiN3.Configurator.ViewModel.ObjectExplorer.ViewModels.ContextMenu;
using Design.ORiN3.Configurator.ViewModel.RemoteEngineService;
using Microsoft.Extensions.DependencyInjection;
using ORiN3.Configurator.ViewModel.ObjectExplorer.Properties;
using System.Windows;
using Design.ORiN3.Configurator.ViewModel.ObjectExplorer;
using Galvolix.CommonUtilities.Windows.Docking.ViewModels;
using Galvolix.CommonUtilities.Windows.Docking.Models.Data;
using Galvolix.CommonUtilities.Windows.Docking.Models.Data.Creator;
using Galvolix.CommonUtilities.Windows.Wpf.Windows;
using ORiN3.Configurator.ViewModel.ObjectEditor.ViewModels;

namespace ORiN3.Configurator.ViewModel.ObjectExplorer.ViewModels.TreeItem
{
    /// <summary>
    /// RemoteEngineを表すツリーアイテム
    /// </summary>
    public class RemoteEngineTreeItemViewModel : ORiN3TreeItemViewModel<IORiN3Data>,
        IRecipient<RemoteEngineNameChangedMessage>,
        IRecipient<RemoteEngineCommentChangedMessage>,
        IRecipient<ObjectPropertyChangedMessage<IORiN3Data>>,
        IRecipient<ObjectCollectionChangedMessage<IORiN3Data>>,
        IRecipient<ChildrenInsertedMessage<IORiN3Data, IORiN3RootObjectData>>,
        IRecipient<ChildrenRemovedMessage<IORiN3Data, IORiN3RootObjectData>>,
        IRecipient<ChildrenMovedMessage<IORiN3Data, IORiN3RootObjectData>>,
        IRecipient<RequestRootObjectIdMessage>,
        IRecipient<RemoteEngineConnectionStatusChangedMessage>
    {
        /// <summary>
        /// A plain bool flag, not a thread monitor: it is set only while the ChildrenRemoved
        /// handler takes a child out, and double-click reads it to skip opening the editor during
        /// that time.
        /// </summary>
        private readonly LockObject _internalLock;
        private readonly IObjectConfigurationDialogService _objectConfigurationDialogService;
        private readonly IRemoteEngineDialogService _remoteEngineDialogService;
        private readonly IAdvancedSettingDialogService _advancedSettingDialogService;
        private readonly IDockingPanelControlService _dockingPanelControlService;
        private readonly IDockingDataCreator _dockingDataCreator;
        private readonly IRemoteEngineGetter _remoteEngineGetter;

        /// <inheritdoc />
        public RemoteEngineTreeItemViewModel(IMessenger messenger, IServiceProvider serviceProvider, IProjectsVault projectsVault, IORiN3ContainerDisposer orin3ContainerDisposer, IObjectConfigurationDialogService objectConfigurationDialogService, IRemoteEngineDialogService remoteEngineDialogService, IAdvancedSettingDialogService advancedSettingDialogService, IDockingPanelControlService dockingPanelControlService, IDockingDataCreator dockingDataCreator, IRemoteEngineGetter remoteEngineGetter, IORiN3ConfiguratorBusyDialogService busyDialogService, IORiN3ConfiguratorMessageBoxService messageBoxService, IRemoteEngineConnectionStatus remoteEngineConnectionStatus, IDispatcherWrapper dispatcherWrapper, IClipboardHelper clipboardHelper)
            : base(messenger, serviceProvider, projectsVault, orin3ContainerDisposer, busyDialogService, messageBoxService, dispatcherWrapper, clipboardHelper)
        {
            _internalLock = new LockObject();
            _objectConfigurationDialogService = objectConfigurationDialogService;
            _remoteEngineDialogService = remoteEngineDialogService;
            _advancedSettingDialogService = advancedSettingDialogService;
            _dockingPanelControlService = dockingPanelControlService;
            _dockingDataCreator = dockingDataCreator;
            _remoteEngineGetter = remoteEngineGetter;

            // Each menu item wraps one method of this class; the separators all come from the
            // shared ContextMenuSeparatorViewModel.Instance.
            var showMenuItem = new ContextMenuItemViewModel(ShowEditor) { HeaderText = Resources.ContextMenuTitle_Show };
            var separator1 = ContextMenuSeparatorViewModel.Instance;
            var addMenuItem = new ContextMenuItemViewModel(AddChild) { HeaderText = Resources.ContextMenuTitle_ProviderAddition };
            var separator2 = ContextMenuSeparatorViewModel.Instance;
            var showProviderConfigurationDialogMenuItem = new ContextMenuItemViewModel(ShowProviderConfigurationDialog) { HeaderText = Resources.ContextMenuTitle_ProviderInstallation };
            var showProviderProcessesDialogMenuItem = new ContextMenuItemViewModel(ShowProviderProcessesDialog) { HeaderText = Resources.ContextMenuTitle_ProviderProcesses };
            var showSystemLogDialogMenuItem = new ContextMenuItemViewModel(ShowSystemLogDialog) { HeaderText = Resources.ContextMenuTitle_SystemLog };
            var showRemoteEngineLogDialogMenuItem = new ContextMenuItemViewModel(ShowRemoteEngineLogDialog) { HeaderText = Resources.ContextMenuTitle_RemoteEngineLog };
            var showAuthoritySettingDialogMenuItem = new ContextMenuItemViewModel(ShowAuthoritySettingDialog) { HeaderText = Resources.ContextMenuTitle_AuthoritySetting };
            var showLicenseSettingDialogMenuItem = new ContextMenuItemViewModel(ShowLicenseSettingDialog) { HeaderText = Resources.ContextMenuTitle_LicenseSetting };
            var separator3 = ContextMenuSeparatorViewModel.Instance;
            var restartMenuItem = new ContextMenuItemViewModel(Restart) { HeaderText = Resources.ContextMenuTitle_Restart };

            // The order of these Add calls is the order shown in the menu; the same separator
            // object is added several times.
            ContextMenuItems.Add(showMenuItem);
            ContextMenuItems.Add(separator1);
            ContextMenuItems.Add(addMenuItem);
            ContextMenuItems.Add(separator2);
            ContextMenuItems.Add(showProviderConfigurationDialogMenuItem);
            ContextMenuItems.Add(showProviderProcessesDialogMenuItem);
            ContextMenuItems.Add(showSystemLogDialogMenuItem);
            ContextMenuItems.Add(showRemoteEngineLogDialogMenuItem);
            ContextMenuItems.Add(separator3);
            ContextMenuItems.Add(showAuthoritySettingDialogMenuItem);
            ContextMenuItems.Add(showLicenseSettingDialogMenuItem);
            ContextMenuItems.Add(separator3);
            ContextMenuItems.Add(restartMenuItem);

            // Only the starting value is taken here; later changes arrive through
            // RemoteEngineConnectionStatusChangedMessage.
            Attached = remoteEngineConnectionStatus.Connected;
        }

        /// <inheritdoc/>
        public void Init()
        {
            // Single throws InvalidOperationException unless the project holds exactly one ORiN3
            // entry, so an empty or duplicated store stops initialisation here.
            var orin3StoreId = _projectsVault.GetORiN3Objects().GetORiN3s().Single().Id;
            // The lambda is static and captures nothing; given an id and the objects data, it
            // returns the matching ORiN3 data.
            var dataGetter = new Func<IId<IORiN3Data>, IORiN3ObjectsData, IORiN3Data>(static (id, orin3ObjectsData) => orin3ObjectsData.GetORiN3(id));
            Init(orin3StoreId, dataGetter);

            // ルートオブジェクトを子として追加
            foreach (var data in Data.GetORiN3RootObjects())
            {
                // The loop reads Data only after the inherited Init has been given the store id
                // and getter. Each AddChild call also sends a SelectNodeMessage for the node it
                // creates.
                AddChild(data.Id);
            }
        }

        /// <inheritdoc />
        protected override void OnTreeItemDoubleClick(RoutedEventArgs e)
        {
            // While a child removal holds the flag, the double-click does not open the editor.
            if (!_internalLock.Locked)
            {
                ShowEditor();
            }

            // The event is marked handled whether or not the editor opened, which stops the routed
            // double-click from reaching other handlers.
            e.Handled = true;
        }

        /// <inheritdoc />
        protected override void ShowEditor()
        {
            // The panel is identified by this node's Id converted to a Guid through its string
            // form; Guid.Parse throws FormatException if that string is not a GUID.
            var dataIdInformations = new List<IDataIdInformation>
            {
                _dockingDataCreator.CreateDataIdInformation(typeof(IId<IORiN3Data>), Guid.Parse(Id.ToString()))
            };

            _dockingPanelControlService.Show<RemoteEngineSettingPanelViewModel>(dataIdInformations, settingPanel =>
            {
                // The callback hands the panel this node's Id so it can load the engine's
                // settings.
                settingPanel.Init(Id);
            });
        }

        /// <inheritdoc />
        protected override IId OnAddChild()
        {
            // On confirmation the new root object's id is returned; if the dialog is cancelled the
            // result is null.
            if (_objectConfigurationDialogService.ShowAddORiN3ProviderDialog(out var data))
            {
                // The new provider inherits the engine's Host before it is added to the engine
                // data.
                data.Host = Data.Host;
                Data.AddORiN3RootObjectData(data);

                return data.Id;
            }

            return null;
        }

        /// <summary>
        /// This wrapper and the three below forward straight to the remote engine dialog service
        /// with no arguments.
        /// </summary>
        private void ShowProviderConfigurationDialog()
        {
            _remoteEngineDialogService.ShowProviderConfigurationDialog();
        }

        private void ShowProviderProcessesDialog()
        {
            _remoteEngineDialogService.ShowProviderProcessesDialog();
        }

        private void ShowSystemLogDialog()
        {
            _remoteEngineDialogService.ShowSystemLogDialog();
        }

        private void ShowRemoteEngineLogDialog()
        {
            _remoteEngineDialogService.ShowRemoteEngineLogDialog();
        }

        private void ShowAuthoritySettingDialog()
        {
            try
            {
                // Reading Uri is used as a probe: if the getter throws, an error is shown and the
                // dialog is not opened; Uri is then read again for the call below.
                _ = Data.Uri;
            }
            catch
            {
                _messageBoxService.ShowError(Resources.Message_CannnotConnectToRemoteEngine);
                return;
            }

            _advancedSettingDialogService.ShowAuthoritySettingDialog(Data.Uri, Data.Certificate);
        }

        private void ShowLicenseSettingDialog()
        {
            try
            {
                // The same Uri probe as in the authority setting dialog, so a connection error
                // gives a message box instead of an exception.
                _ = Data.Uri;
            }
            catch
            {
                _messageBoxService.ShowError(Resources.Message_CannnotConnectToRemoteEngine);
                return;
            }

            _advancedSettingDialogService.ShowLicenseSettingDialog(Data.Uri, Data.Certificate);
        }

        private void Restart()
        {
            // The busy dialog runs the delegate with a cancellation token; the engine handle is
            // disposed by the using declaration once RestartAsync completes or throws.
            var result = _busyDialogService.Show(async cancellationToken =>
            {
                using var remoteEngine = await _remoteEngineGetter.GetAsync(cancellationToken).ConfigureAwait(false);
                await remoteEngine.RestartAsync(cancellationToken).ConfigureAwait(false);
            });

            // Abort is the result treated as failure; the exception is taken from the result
            // parameters and shown. Any other result shows nothing.
            if (result.Result == Prism.Services.Dialogs.ButtonResult.Abort)
            {
                var ex = result.Parameters.GetData<Exception>();
                _messageBoxService.ShowError(Resources.Message_FailedToRestartRemoteEngine, ex);
            }
        }

        /// <inheritdoc/>
        protected override void Move(int relativeIndex)
        {
            throw new NotImplementedException();
        }

        /// <inheritdoc/>
        public void Receive(RemoteEngineNameChangedMessage message)
        {
            // Name and comment changes both lead to a refresh of the display name.
            OnReceived(message.Id, RefreshDisplayName);
        }

        /// <inheritdoc/>
        public void Receive(RemoteEngineCommentChangedMessage message)
        {
            OnReceived(message.Id, RefreshDisplayName);
        }

        /// <inheritdoc/>
        public void Receive(ObjectPropertyChangedMessage<IORiN3Data> message)
        {
            // Property and collection changes only refresh the updated marker, not the name.
            OnReceived(message.Id, RefreshIsUpdated);
        }

        /// <inheritdoc/>
        public void Receive(ObjectCollectionChangedMessage<IORiN3Data> message)
        {
            OnReceived(message.Id, RefreshIsUpdated);
        }

        /// <inheritdoc/>
        public void Receive(ChildrenInsertedMessage<IORiN3Data, IORiN3RootObjectData> message)
        {
            // The inserted root object is appended to the end of Children through AddChild, which
            // also requests its selection.
            OnReceived(message.Id, () => AddChild(message.ChildId));
        }

        /// <inheritdoc/>
        public void Receive(ChildrenRemovedMessage<IORiN3Data, IORiN3RootObjectData> message)
        {
            OnReceived(message.Id, () =>
            {
                // The using block clears the flag on Dispose even if Single or Eliminate throws.
                using (_internalLock.Lock())
                {
                    // Single throws if no child, or more than one child, has ChildId.
                    var treeItem = Children.OfType<RootObjectTreeItemViewModel>().Single(it => it.Id == message.ChildId);
                    Children.Remove(treeItem);
                    // The node is eliminated only after it has left Children.
                    treeItem.Eliminate();
                }
            });
        }

        /// <inheritdoc/>
        public void Receive(ChildrenMovedMessage<IORiN3Data, IORiN3RootObjectData> message)
        {
            // The message's old and new indexes are applied to Children directly, with no lookup
            // by id.
            OnReceived(message.Id, () => Children.Move(message.OldIndex, message.NewIndex));
        }

        /// <inheritdoc/>
        public void Receive(RequestRootObjectIdMessage message)
        {
            // FindRootObject throws InvalidOperationException when the target is not under this
            // engine, so no reply is sent in that case.
            var rootId = FindRootObject(message.TreeItem);
            message.Reply(rootId);
        }

        private void AddChild(IId<IORiN3RootObjectData> rootId)
        {
            // GetRequiredService throws if RootObjectTreeItemViewModel is not registered. The
            // child's getter resolves this engine's data by this node's Id.
            var rootObject = _serviceProvider.GetRequiredService<RootObjectTreeItemViewModel>();
            rootObject.Init(rootId, orin3ObjectsData => orin3ObjectsData.GetORiN3(Id));
            Children.Add(rootObject);

            // The selection request is sent only after the node has been added to Children.
            Messenger.Send(new SelectNodeMessage(rootObject));
        }

        /// <summary>
        /// Direct children are checked first, then each subtree. For example, with a target that is
        /// a grandchild under the second root, the first loop finds nothing, Contains(first root)
        /// is false, Contains(second root) is true, and the second root's id is returned. Cast
        /// throws InvalidCastException if any child is another type.
        /// </summary>
        private IId<IORiN3RootObjectData> FindRootObject(ITreeItemViewModel target)
        {
            foreach (var treeItem in Children.Cast<RootObjectTreeItemViewModel>())
            {
                if (treeItem == target)
                {
                    return treeItem.Id;
                }
            }

            foreach (var treeItem in Children.Cast<RootObjectTreeItemViewModel>())
            {
                if (Contains(treeItem, target))
                {
                    return treeItem.Id;
                }
            }

            // This point is reached when the target is neither a child nor a descendant of any
            // child.
            throw new InvalidOperationException();
        }

        /// <summary>
        /// Matches are by reference. Each level's direct children are compared before recursing
        /// into them, depth first. A node with no children returns false, and the recursion goes as
        /// deep as the tree.
        /// </summary>
        private static bool Contains(ITreeItemViewModel parent, ITreeItemViewModel target)
        {
            foreach (var treeItem in parent.Children)
            {
                if (treeItem == target)
                {
                    return true;
                }
            }

            foreach (var child in parent.Children)
            {
                if (Contains(child, target))
                {
                    return true;
                }
            }

            return false;
        }

        /// <inheritdoc/>
        public void Receive(RemoteEngineConnectionStatusChangedMessage message)
        {
            // Unlike the constructor, this handler sets Attached through the dispatcher wrapper.
            _dispatcherWrapper.Invoke(() =>
            {
                Attached = message.Connected;
            });
        }

        /// <summary>
        /// Lock sets the flag and returns a handle whose Dispose clears it. Calls are not counted:
        /// if Lock is called twice and the inner handle is disposed first, Locked becomes false
        /// while the outer scope is still open.
        /// </summary>
        private class LockObject
        {
            private bool _locked;

            public bool Locked => _locked;

            public IDisposable Lock()
            {
                _locked = true;
                // Disposing a handle more than once just sets the flag to false again.
                return new Disposable(() => _locked = false);
            }

            private class Disposable : IDisposable
            {
                /// <summary>
                /// This holds the action supplied by Lock, which resets the owning flag when
                /// Dispose runs.
                /// </summary>
                private Action _disposeAction;

                public Disposable(Action disposeAction)
                {
                    _disposeAction = disposeAction;
                }

                /// <inheritdoc/>
                public void Dispose()
                {
                    _disposeAction.Invoke();
                }
            }
        }
    }
}
