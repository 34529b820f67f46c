/*
 * View model for one job node in the object explorer tree. It builds the node's context menu,
 * opens the job's settings panel, and runs remove, attach, detach, reorder and code-generation
 * actions. Init must be called after construction: it stores the parent lookup and binds the id,
 * and then sets the initial menu states. The parent, the container and the position are looked up
 * again on every access, so they follow changes in the project. Messenger messages re-run the
 * matching refresh method through the base class's OnReceived.
 */
using System.Linq;
using CommunityToolkit.Mvvm.Messaging;
using Galvolix.CommonUtilities.Windows.Docking.Models.Data;
using Galvolix.CommonUtilities.Windows.Docking.Models.Data.Creator;
using Galvolix.CommonUtilities.Windows.Docking.ViewModels;
using Galvolix.CommonUtilities.Windows.Wpf.Windows;
using Design.ORiN3.Configurator;
using Design.ORiN3.Configurator.Core;
using Design.ORiN3.Configurator.Model.CodeGenerator;
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.Project;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Messages.ORiN3Objects;
using Design.ORiN3.Configurator.Model.ORiN3s.Containers;
using Design.ORiN3.Configurator.Model.ORiN3s.Messages;
using Design.ORiN3.Configurator.ViewModel.Attach;
using Design.ORiN3.Configurator.ViewModel.ObjectExplorer;
using ORiN3.Configurator.ViewModel.ObjectEditor.ViewModels;
using ORiN3.Configurator.ViewModel.ObjectExplorer.ViewModels.ContextMenu;
using ORiN3.Configurator.ViewModel.ObjectExplorer.Messages;
using ORiN3.Configurator.ViewModel.ObjectExplorer.Properties;
using Design.ORiN3.Provider.V1;
using Prism.Services.Dialogs;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;

namespace ORiN3.Configurator.ViewModel.ObjectExplorer.ViewModels.TreeItem;

public class JobTreeItemViewModel : ORiN3TreeItemViewModel<IORiN3JobData>,
                                       IRecipient<JobNameChangedMessage>,
                                       IRecipient<JobCommentChangedMessage>,
                                       IRecipient<ObjectPropertyChangedMessage<IORiN3JobData>>,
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
    /// Assigned only in Init. Parent, MyIndex, Move and RefreshMovable all call it, so Init has to
    /// run before any of them.
    /// </summary>
    [NotNull] private Func<IORiN3ObjectsData, IORiN3JobRetainer>? _parentGetter;

    /// <summary>
    /// Resolved from the containers on every access by Id. Create, delete, attach and detach states
    /// come from it.
    /// </summary>
    private IORiN3OpenerContainer<IJob> Container
        => _orin3Containers.GetORiN3Job(Id);

    /// <summary>
    /// The parent is re-fetched from the project's current ORiN3 objects each time, through the
    /// getter supplied to Init.
    /// </summary>
    private IORiN3JobRetainer Parent
        => _parentGetter((IORiN3ObjectsData)_projectsVault.GetORiN3Objects());

    /// <summary>
    /// Counts the children that come before the first job whose Id equals this one. For children
    /// [A, this, B], TakeWhile yields only A, so MyIndex is 1. If no match exists, the result
    /// equals the child count.
    /// </summary>
    private int MyIndex
        => Parent.GetChildren().TakeWhile(it => it is not IORiN3JobData e || !(e.Id.Equals(Id))).Count();

    public JobTreeItemViewModel(IMessenger messenger, IServiceProvider serviceProvider, IProjectsVault projectsVault
        , IORiN3ContainerDisposer orin3ContainerDisposer
        , IDockingPanelControlService dockingPanelControlService, IDockingDataCreator dockingDataCreator
        , IORiN3ConfiguratorBusyDialogService busyDialogService, IORiN3ConfiguratorMessageBoxService messageBoxService, IAttachmentService attachmentService
        , ICodeGeneratorProvider codeGeneratorProvider, IDispatcherWrapper dispatcherWrapper, IClipboardHelper clipboardHelper)
    : base(messenger, serviceProvider, projectsVault, orin3ContainerDisposer, busyDialogService, messageBoxService, dispatcherWrapper, clipboardHelper)
    {
        _dockingPanelControlService = dockingPanelControlService;
        _dockingDataCreator = dockingDataCreator;

        _attachmentService = attachmentService;
        _codeGeneratorProvider = codeGeneratorProvider;

        _removeContextMenu = new ContextMenuItemViewModel(Remove)
        {
            HeaderText = Resources.ContextMenuTitle_Remove,
            IsEnabled = true,
            InputGestureText = "Del"
        };

        // Create and Delete start disabled. RefreshStatus enables them once the container state is
        // known.
        _createContextMenu = new ContextMenuItemViewModel(Create)
        {
            HeaderText = Resources.ContextMenuTitle_Create,
            IsEnabled = false
        };
        _deleteContextMenu = new ContextMenuItemViewModel(Delete)
        {
            HeaderText = Resources.ContextMenuTitle_Delete,
            IsEnabled = false
        };
        _attachContextMenu = new ContextMenuItemViewModel(Attach)
        {
            HeaderText = Resources.ContextMenuTitle_Attach,
            IsEnabled = true
        };
        _detachContextMenu = new ContextMenuItemViewModel(Detach)
        {
            HeaderText = Resources.ContextMenuTitle_Detach,
            IsEnabled = true
        };

        // The separators split the menu into groups: show; remove; create and delete; attach and
        // detach; move and code generation. The show, move and generate-code items are declared
        // outside this class.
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

    public void Init(IId<IORiN3JobData> id, Func<IORiN3ObjectsData, IORiN3JobRetainer> parentGetter)
    {
        _parentGetter = parentGetter;

        // Passes the base class a lookup that picks this job out of the objects data by id.
        Init(id, (i, o) => o.GetORiN3Job(i));

        // Runs only after the parent getter and id are set, because both refresh methods read
        // Parent, MyIndex or Container.
        RefreshMovable();
        RefreshStatus();
    }

    protected override void ShowEditor()
    {
        // The root object id comes back from whoever answers the request message. It is turned
        // into a string and then parsed as a Guid, so the panel can locate this job under its
        // root.
        var rootObjectId = Messenger.Send(new RequestRootObjectIdMessage(this)).Response.ToString();
        var id = Id.ToString();

        _dockingPanelControlService.Show<JobSettingPanelViewModel>(
        [
            _dockingDataCreator.CreateDataIdInformation(typeof(IId<IORiN3RootObjectData>), Guid.Parse(rootObjectId)),
            _dockingDataCreator.CreateDataIdInformation(typeof(IId<IORiN3JobData>), Guid.Parse(id))
        ]);
    }

    public override void Remove()
    {
        // Nothing is removed unless the user answers Yes to the warning.
        var message = _messageBoxService.ShowWarning(Resources.Message_RemoveObject, MessageBoxButton.YesNo);

        if (message == MessageBoxResult.Yes)
        {
            // The deletion runs asynchronously inside the busy dialog, which receives a
            // cancellation token. The parent is passed so the job data can be removed from it.
            var removeResult = _busyDialogService.Show(async cancellationToken =>
            {
                await _orin3ContainerDisposer
                            .DeleteAndRemoveData(Id, Parent, cancellationToken)
                            .ConfigureAwait(false);
            });

            // もしエラーが発生したら
            if (removeResult.Result == ButtonResult.Abort)
            {
                // An Abort result carries the exception in its parameters, and that exception is
                // shown in an error box.
                var exception = removeResult.Parameters.GetData<Exception>();
                _messageBoxService.ShowError(Resources.Message_FailedToDelete, exception);
                return;
            }
        }
    }

    private void Attach()
    {
        // Attaching needs the parent as well as the job data. Detaching needs only the data.
        _attachmentService.Attach(Parent, Data);
    }

    private void Detach()
    {
        _attachmentService.Detach(Data);
    }

    protected override void Move(int relativeIndex)
    {
        // Moves from the current index to the current index plus the offset. For example, index 2
        // with an offset of -1 moves the job to index 1. Both reads of MyIndex happen before the
        // move.
        Parent.MoveORiN3JobData(MyIndex, MyIndex + relativeIndex);
    }

    protected override string GenerateCode(SupportedCodeLanguages language)
    {
        // Only C# and Python are handled. Any other language throws NotSupportedException.
        return language switch
        {
            SupportedCodeLanguages.CSharp => _codeGeneratorProvider.CSharp.GenerateJobCode(Data),
            SupportedCodeLanguages.Python => _codeGeneratorProvider.Python.GenerateJobCode(Data),
            _ => throw new NotSupportedException()
        };
    }

    /// <summary>
    /// A name change and a comment change both refresh the display name.
    /// </summary>
    public void Receive(JobNameChangedMessage message)
    {
        OnReceived(message.Id, RefreshDisplayName);
    }

    public void Receive(JobCommentChangedMessage message)
    {
        OnReceived(message.Id, RefreshDisplayName);
    }

    public void Receive(ObjectPropertyChangedMessage<IORiN3JobData> message)
    {
        // Property edits refresh the updated marker rather than the name.
        OnReceived(message.Id, RefreshIsUpdated);
    }

    public void Receive(ObjectsCollectionChangedMessage e)
    {
        // Adding, removing or reordering siblings can change this job's position, so the move
        // items are recomputed.
        OnReceived(RefreshMovable);
    }

    private void RefreshMovable()
    {
        // The first child cannot move up.
        _moveUpContextMenu.IsEnabled = MyIndex != 0;
        // The last child cannot move down. With 3 children and MyIndex 2, the check is 3 != 3, so
        // Move Down is disabled.
        _moveDownContextMenu.IsEnabled = Parent.GetChildren().Count() != MyIndex + 1;
    }

    public void Receive(ObjectAttachedChangedMessage e)
    {
        OnReceived(RefreshStatus);
    }

    private void RefreshStatus()
    {
        // Create and Attach follow CanCreate, while Delete and Detach follow Attached.
        _createContextMenu.IsEnabled = Container.CanCreate;
        _deleteContextMenu.IsEnabled = Container.Attached;

        _attachContextMenu.IsEnabled = Container.CanCreate;
        _detachContextMenu.IsEnabled = Container.Attached;

        // Copies the container's attached flag into the node's own state.
        Attached = Container.Attached;
    }
}
