/*
 * Backs one ORiN3 variable node in the object explorer tree. It builds the node's context menu,
 * reacts to messenger notifications by refreshing its name, updated flag, move entries and attach
 * state, and forwards user commands to the attachment service, container disposer, docking panel
 * and code generators. Init must be called after construction, because the parent getter it stores
 * is needed by Parent, MyIndex, RefreshMovable and the remove, attach and move commands. Parent is
 * looked up again from the projects vault on each access, so index and siblings are read from
 * current project data.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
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
using ORiN3.Configurator.ViewModel.ObjectExplorer.ViewModels.ContextMenu;
using GongSolutions.Wpf.DragDrop;
using Prism.Services.Dialogs;
using Galvolix.CommonUtilities.Windows.Wpf.Docking;
using Galvolix.CommonUtilities.Windows.Docking.Models.Data.Creator;
using Galvolix.CommonUtilities.Windows.Docking.ViewModels;
using Galvolix.CommonUtilities.Windows.Wpf.Windows;
using ORiN3.Configurator.ViewModel.ObjectEditor.ViewModels;

namespace ORiN3.Configurator.ViewModel.ObjectExplorer.ViewModels.TreeItem;

public class VariableTreeItemViewModel : ORiN3TreeItemViewModel<IORiN3VariableData>,
    IRecipient<VariableNameChangedMessage>,
    IRecipient<VariableCommentChangedMessage>,
    IRecipient<ObjectPropertyChangedMessage<IORiN3VariableData>>,
    IRecipient<ObjectsCollectionChangedMessage>,
    IRecipient<ObjectAttachedChangedMessage>,
    IDraggableTreeItemViewModel<IORiN3VariableData>
{
    private readonly IDockingPanelControlService _dockingPanelControlService;
    private readonly IDockingDataCreator _dockingDataCreator;
    private readonly IAttachmentService _attachmentService;
    private readonly ICodeGeneratorProvider _codeGeneratorProvider;
    /// <summary>
    /// Menu items are kept as fields so RefreshStatus can toggle their IsEnabled flags later.
    /// </summary>
    private readonly ContextMenuItemViewModel _removeContextMenu;
    private readonly ContextMenuItemViewModel _createContextMenu;
    private readonly ContextMenuItemViewModel _deleteContextMenu;
    private readonly ContextMenuItemViewModel _attachContextMenu;
    private readonly ContextMenuItemViewModel _detachContextMenu;

    /// <summary>
    /// The operation to get the parent ORiN3 object data.
    /// </summary>
    [NotNull]
    private Func<IORiN3ObjectsData, IORiN3VariableRetainer>? _parentGetter;
    /// <summary>
    /// Gets a reference to a wrapper that controls this ORiN3 variable.
    /// </summary>
    private IORiN3VariableContainer Container => _orin3Containers.GetORiN3Variable(Id);
    /// <summary>
    /// Gets the parent of a variable.
    /// </summary>
    private IORiN3VariableRetainer Parent => _parentGetter(_projectsVault.GetORiN3Objects());
    /// <summary>
    /// Gets the index of an ORiN3 variable object to be controlled.
    /// </summary>
    private int MyIndex => Parent.GetChildren().TakeWhile(it => (it is not IORiN3VariableData e
                                || !(e.Id.Equals(Id)))).Count();

    /// <summary>
    /// Stores the extra services and builds the menu; _showContextMenu, _moveContextMenu and
    /// _generateCodeContextMenu are inherited, while this class adds remove, create, delete, attach
    /// and detach.
    /// </summary>
    public VariableTreeItemViewModel(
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
        IClipboardHelper clipboardHelper) : base(messenger, serviceProvider, projectsVault, orin3ContainerDisposer, busyDialogService, messageBoxService, dispatcherWrapper, clipboardHelper)
    {
        _dockingPanelControlService = dockingPanelControlService;
        _dockingDataCreator = dockingDataCreator;
        _attachmentService = attachmentService;
        _codeGeneratorProvider = codeGeneratorProvider;

        _removeContextMenu = new(Remove)
        {
            HeaderText = Properties.Resources.ContextMenuTitle_Remove,
            IsEnabled = true,
            InputGestureText = "Del",
        };
        // Create and Delete start disabled; RefreshStatus, run at the end of Init, sets their real
        // state from the container.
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

        // The order of these calls is the menu order, with the shared separator splitting it into
        // show, remove, create and delete, attach and detach, and move and code generation.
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

    public void Init(IId<IORiN3VariableData> id, Func<IORiN3ObjectsData, IORiN3VariableRetainer> parentGetter)
    {
        // Stored before the refresh calls below, since RefreshMovable reaches Parent through this
        // getter.
        _parentGetter = parentGetter;
        // The lambda tells the base class how to find this variable's data by id in the objects
        // data.
        Init(id, (i, o) => o.GetORiN3Variable(i));

        RefreshMovable();

        RefreshStatus();
    }

    /// <summary>
    /// Opens the variable setting panel with two id entries: the root object id and this variable's
    /// own id.
    /// </summary>
    protected override void ShowEditor()
    {
        // The request carries this item so a recipient can answer with its root id; Response
        // throws if no recipient replied. Both ids become strings and are then parsed as Guid, so
        // their ToString output must be in Guid form.
        var rootObjectId = Messenger.Send(new RequestRootObjectIdMessage(this)).Response.ToString();
        var myDataId = Id.ToString();

        var rootIdInformation = _dockingDataCreator.CreateDataIdInformation(typeof(IId<IORiN3RootObjectData>), Guid.Parse(rootObjectId));
        var variableIdInformation = _dockingDataCreator.CreateDataIdInformation(typeof(IId<IORiN3VariableData>), Guid.Parse(myDataId));

        _dockingPanelControlService.Show<VariableSettingPanelViewModel>([
            rootIdInformation, variableIdInformation ]);
    }

    public override void Remove()
    {
        // On No, nothing is deleted.
        var result = _messageBoxService.ShowWarning(Properties.Resources.Message_RemoveObject, MessageBoxButton.YesNo);

        if (result == MessageBoxResult.Yes)
        {
            // The busy dialog reports a failure as Abort and carries the exception in its
            // parameters; that exception is then shown in an error box.
            var busyResult = _busyDialogService.Show(async (cancellationToken) =>
            {
                // Parent is read when the delegate runs and names the retainer the data is removed
                // from.
                await _orin3ContainerDisposer.DeleteAndRemoveData<IORiN3VariableData, IORiN3VariableRetainer>(
                    Id,
                    Parent,
                    cancellationToken).ConfigureAwait(false);
            });
            if (busyResult.Result == ButtonResult.Abort)
            {
                var exception = busyResult.Parameters.GetData<Exception>();
                _messageBoxService.ShowError(Properties.Resources.Message_FailedToDelete, exception);
            }
        }
    }


    /// <summary>
    /// Attach needs the parent retainer as well as the data, while Detach needs only the data.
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
    /// relativeIndex is an offset from the current position. For example, from index 2,
    /// relativeIndex -1 moves the variable to index 1. MyIndex counts every child before this
    /// variable, including children that are not variables.
    /// </summary>
    protected override void Move(int relativeIndex)
    {
        Parent.MoveORiN3VariableData(MyIndex, MyIndex + relativeIndex);
    }


    /// <summary>
    /// Picks the generator for the requested language; any other value throws
    /// NotSupportedException.
    /// </summary>
    protected override string GenerateCode(SupportedCodeLanguages language)
    {
        return language switch
        {
            SupportedCodeLanguages.CSharp => _codeGeneratorProvider.CSharp.GenerateVariableCode(Data),
            SupportedCodeLanguages.Python => _codeGeneratorProvider.Python.GenerateVariableCode(Data),
            _ => throw new NotSupportedException(),
        };
    }

    /// <summary>
    /// Name and comment changes both lead to the same display-name refresh and pass the message id
    /// to OnReceived.
    /// </summary>
    public void Receive(VariableNameChangedMessage message)
    {
        OnReceived(message.Id, RefreshDisplayName);
    }

    public void Receive(VariableCommentChangedMessage message)
    {
        OnReceived(message.Id, RefreshDisplayName);
    }

    /// <summary>
    /// A property change refreshes only the updated flag, not the name.
    /// </summary>
    public void Receive(ObjectPropertyChangedMessage<IORiN3VariableData> message)
    {
        OnReceived(message.Id, RefreshIsUpdated);
    }

    /// <summary>
    /// Handled without an id, because adding, removing or reordering siblings can change this
    /// item's index.
    /// </summary>
    public void Receive(ObjectsCollectionChangedMessage e)
    {
        OnReceived(RefreshMovable);
    }

    /// <summary>
    /// Up is off at index 0 and Down is off at the last child. For example, with 3 children and
    /// index 2, 3 == 2 + 1, so Down is disabled. The count covers all children, the same way
    /// MyIndex counts them.
    /// </summary>
    private void RefreshMovable()
    {
        _moveUpContextMenu.IsEnabled = MyIndex != 0;
        _moveDownContextMenu.IsEnabled = Parent.GetChildren().Count() != MyIndex + 1;
    }

    /// <summary>
    /// Attach changes are also handled without an id and re-read the container state.
    /// </summary>
    public void Receive(ObjectAttachedChangedMessage e)
    {
        OnReceived(RefreshStatus);
    }

    /// <summary>
    /// Create and Attach follow Container.CanCreate, Delete and Detach follow Container.Attached,
    /// and the Attached property takes the same value.
    /// </summary>
    private void RefreshStatus()
    {
        _createContextMenu.IsEnabled = Container.CanCreate;
        _deleteContextMenu.IsEnabled = Container.Attached;
        _attachContextMenu.IsEnabled = Container.CanCreate;
        _detachContextMenu.IsEnabled = Container.Attached;

        Attached = Container.Attached;
    }

    /// <summary>
    /// The drag payload is the source tree item itself, with scroll, copy or move effects allowed.
    /// </summary>
    public override void StartDrag(IDragInfo dragInfo)
    {
        dragInfo.Data = dragInfo.SourceItem;
        dragInfo.Effects = DragDropEffects.Scroll | DragDropEffects.Copy | DragDropEffects.Move;
    }

    /// <summary>
    /// Dragging is allowed for every variable item, with no state check.
    /// </summary>
    public override bool CanStartDrag(IDragInfo dragInfo)
    {
        return true;
    }
}
