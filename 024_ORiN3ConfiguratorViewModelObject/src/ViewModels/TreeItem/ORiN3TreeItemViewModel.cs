/*
 * A generic base view model for one ORiN3 object node in the object explorer tree. It keeps the
 * node's id and its data record and builds context menu items: show, move up and down, and code
 * generation in C# or Python, which copies the code to the clipboard. Derived classes must call
 * Init before Id or Data is read, and they supply ShowEditor, Move and, where needed, GenerateCode
 * and OnAddChild. Adding a child checks capacity, asks the subclass to create the child, and
 * broadcasts a UserAddedTreeItemMessage. A node receiving that message opens its editor when the
 * message carries its own Id.
 */
using System;
using System.Windows;
using CommunityToolkit.Mvvm.Messaging;
using CommunityToolkit.Mvvm.Messaging.Messages;
using Design.ORiN3.Configurator;
using Design.ORiN3.Configurator.Model.CodeGenerator;
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Data.Project.Setting;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;
using Design.ORiN3.Configurator.Model.ORiN3s.Containers;
using Design.ORiN3.Configurator.ViewModel.ObjectExplorer;
using ORiN3.Configurator.ViewModel.ObjectExplorer.Properties;
using ORiN3.Configurator.ViewModel.ObjectExplorer.ViewModels.ContextMenu;
using GongSolutions.Wpf.DragDrop;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Messages;
using ORiN3.Configurator.ViewModel.ObjectExplorer.ViewModels.TreeItem;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.Project;
using Design.ORiN3.Configurator.ViewModel.ObjectExplorer.Messages.ORiN3Objects;
using System.Diagnostics.CodeAnalysis;

namespace ORiN3.Configurator.ViewModel.ObjectExplorer.ViewModels.TreeItem;

public abstract partial class
  ORiN3TreeItemViewModel<T>
    :
      TreeItemViewModelBase,
      IRecipient<ProjectDiffKeyResetMessage>,
      IRecipient<UserAddedTreeItemMessage>,
      IDragSource
        where T : IORiN3ObjectData, IDisplayData
{
    protected readonly IServiceProvider _serviceProvider;
    protected readonly IProjectsVault _projectsVault;
    protected readonly IORiN3Containers _orin3Containers;
    protected readonly IORiN3ContainerDisposer _orin3ContainerDisposer;
    protected readonly IORiN3ConfiguratorBusyDialogService _busyDialogService;
    protected readonly IORiN3ConfiguratorMessageBoxService _messageBoxService;
    protected readonly IORiN3ObjectsVault _orin3ObjectsVault;
    protected readonly IDispatcherWrapper _dispatcherWrapper;
    private readonly IClipboardHelper _clipboardHelper;
    protected readonly ContextMenuItemViewModel _showContextMenu;
    protected readonly ContextMenuItemViewModel _moveContextMenu;
    protected readonly ContextMenuItemViewModel _moveUpContextMenu;
    protected readonly ContextMenuItemViewModel _moveDownContextMenu;
    protected readonly ContextMenuItemViewModel _generateCodeContextMenu;
    private readonly ContextMenuItemViewModel _generateCSharpCodeContextMenu;
    private readonly ContextMenuItemViewModel _generatePythonCodeContextMenu;

    protected abstract void ShowEditor();
    protected abstract void Move(int relativeIndex);
    /// <summary>
    /// Code for the object in the given language; items without a code generation menu (the ORiN3 engine) have none.
    /// </summary>
    protected virtual string GenerateCode(SupportedCodeLanguages language) => throw new NotSupportedException();

    public ORiN3TreeItemViewModel(
        IMessenger messenger,
        IServiceProvider serviceProvider,
        IProjectsVault projectsVault,
        IORiN3ContainerDisposer orin3ContainerDisposer,
        IORiN3ConfiguratorBusyDialogService busyDialogService,
        IORiN3ConfiguratorMessageBoxService messageBoxService,
        IDispatcherWrapper dispatcherWrapper,
        IClipboardHelper clipboardHelper)
        :
        base(messenger)
    {
        _serviceProvider = serviceProvider;
        _projectsVault = projectsVault;
        // The ORiN3 objects vault is fetched once here, while Init fetches it again from the
        // projects vault when it loads Data.
        _orin3ObjectsVault = projectsVault.GetORiN3Objects();
        _orin3Containers = orin3ContainerDisposer.Containers;
        _orin3ContainerDisposer = orin3ContainerDisposer;
        _busyDialogService = busyDialogService;
        _messageBoxService = messageBoxService;
        _dispatcherWrapper = dispatcherWrapper;
        _clipboardHelper = clipboardHelper;

        _showContextMenu = new(ShowEditor) { HeaderText = Resources.ContextMenuTitle_Show, IsEnabled = true };
        _moveContextMenu = new() { HeaderText = Resources.ContextMenuTitle_Move, IsEnabled = true };
        _moveUpContextMenu = new(MoveUp) { HeaderText = Resources.ContextMenuTitle_Move_Up, IsEnabled = true };
        // Move-up is created enabled and move-down disabled, and no code in this class changes
        // either state.
        _moveDownContextMenu = new(MoveDown) { HeaderText = Resources.ContextMenuTitle_Move_Down, IsEnabled = false };
        _moveContextMenu.SubMenuItems.Add(_moveUpContextMenu);
        _moveContextMenu.SubMenuItems.Add(_moveDownContextMenu);

        // The parent code generation item has no action of its own, so only its two sub items run
        // code.
        _generateCodeContextMenu = new() { HeaderText = Resources.ContextMenuTitle_GenerateCode };

        _generateCSharpCodeContextMenu = new(GenerateCSharpCode) { HeaderText = Resources.ContextMenuTitle_GenerateCSharpCode };
        _generatePythonCodeContextMenu = new(GeneratePythonCode) { HeaderText = Resources.ContextMenuTitle_GeneratePythonCode };
        _generateCodeContextMenu.SubMenuItems.Add(_generateCSharpCodeContextMenu);
        _generateCodeContextMenu.SubMenuItems.Add(_generatePythonCodeContextMenu);
    }

    #region Property
    /// <summary>
    /// Id is assigned only in Init, so the NotNull annotation holds only after Init has run.
    /// </summary>
    public IId<T> Id { [return: NotNull] get; private set; }

    protected T Data { [return: NotNull] get; private set; }
    #endregion

    #region Operator
    /// <summary>
    /// The getter receives the id and the project's current ORiN3 objects and returns the record
    /// kept as Data. The display name, comment and updated flag are then derived from that record,
    /// so Init must run before any of them is read.
    /// </summary>
    protected void Init(IId<T> id, Func<IId<T>, IORiN3ObjectsData, T> dataGetter)
    {
        Id = id;
        Data = dataGetter.Invoke(Id, _projectsVault.GetORiN3Objects());

        RefreshDisplayName();
    }

    protected void RefreshIsUpdated()
    {
        // The updated flag mirrors the data's DiffKey, so it must be refreshed whenever that key
        // changes.
        IsUpdated = Data.DiffKey.IsUpdated;
    }
    #endregion

    #region Context menu handler
    protected void MoveUp()
    {
        // The relative index is passed as given, and its meaning is defined by the subclass's
        // Move.
        Move(-1);
    }

    protected void MoveDown()
    {
        Move(1);
    }

    private void GenerateCSharpCode()
    {
        // If the subclass does not override GenerateCode, the base version throws
        // NotSupportedException from this handler.
        SetClipboard(GenerateCode(SupportedCodeLanguages.CSharp));
    }

    private void GeneratePythonCode()
    {
        SetClipboard(GenerateCode(SupportedCodeLanguages.Python));
    }

    private void SetClipboard(string text)
    {
        // The confirmation box appears only when SetText reports success, and nothing is shown on
        // failure.
        if (_clipboardHelper.SetText(text))
        {
            _messageBoxService.Show(Resources.Message_SaveClipboard, MessageBoxButton.OK, MessageBoxImage.Information);
        }
    }
    #endregion

    #region Message handler
    #region IRecipient implementation
    /// <summary>
    /// Message handlers route their work through the dispatcher wrapper rather than running it
    /// directly on the receiving thread.
    /// </summary>
    protected void OnReceived(Action action)
    {
        _dispatcherWrapper
            .Invoke(action);
    }

    protected void OnReceived(IId<T> id, Action action)
    {
        // Ids are compared with Equals, so a message for another object returns here without
        // running the action.
        if (!Id.Equals(id))
        {
            return;
        }

        OnReceived(action);
    }
    #endregion
    #endregion

    #region

    protected void RefreshDisplayName()
    {
        DisplayName = Data.Name;
        DisplayComment = Data.Comment;

        RefreshIsUpdated();
    }

    /// <summary>
    /// The child is initialized before it is added to Children and then selected through a
    /// SelectNodeMessage, so it is never shown uninitialized.
    /// </summary>
    private void AddChild<S>(Func<S> createChild, Action<S> init)
      where S : ITreeItemViewModel
    {
        var child = createChild.Invoke();
        init.Invoke(child);

        Children.Add(child);

        Messenger.Send(new SelectNodeMessage(child));
    }

    #region IDrag/DropSource メソッド
    public virtual void StartDrag(IDragInfo dragInfo)
    { }

    /// <summary>
    /// Dragging is off by default, and only subclasses that override this can start a drag.
    /// </summary>
    public virtual bool CanStartDrag(IDragInfo dragInfo) => false;

    public virtual void Dropped(IDropInfo dropInfo)
    { }

    public virtual void DragDropOperationFinished(DragDropEffects operationResult, IDragInfo dragInfo)
    { }

    public virtual void DragCancelled()
    { }

    public virtual bool TryCatchOccurredException(Exception exception)
    {
        // Every exception is reported as handled.
        return true;
    }
    #endregion

    #region IRecipient メソッド
    /// <summary>
    /// プロジェクトを保存後による変更点を更新（元に戻す機能を使った時のみ、イベントを受信する）
    /// </summary>
    public void Receive(ProjectDiffKeyResetMessage message)
    {
        RefreshIsUpdated();
    }

    protected override void OnTreeItemDoubleClick(RoutedEventArgs e)
    {
        ShowEditor();
        // Marking the event handled stops the double-click from routing further up the tree.
        e.Handled = true;
    }

    protected void AddChild()
    {
        // When the vault is full, a warning is shown and no child is created.
        if (_orin3ObjectsVault.IsFull)
        {
            _messageBoxService
                .ShowWarning(Resources.Message_UpperLimit);
            return;
        }

        var newId = OnAddChild();
        // The default OnAddChild returns null, so no add message is sent unless a subclass creates
        // a child and returns its id.
        if (newId is not null)
        {
            Messenger.Send(new UserAddedTreeItemMessage(newId));
        }
    }

    protected virtual IId? OnAddChild()
    {
        return null;
    }

    public void Receive(UserAddedTreeItemMessage message)
    {
        // This compares references, not Equals as OnReceived does, so the editor opens only when
        // the message holds the same Id instance as this node.
        if ((object)message.Id == (object)Id)
        {
            ShowEditor();
        }
    }
    #endregion
    #endregion
}
