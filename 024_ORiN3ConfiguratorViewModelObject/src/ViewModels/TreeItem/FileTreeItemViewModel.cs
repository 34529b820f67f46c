/*
 * Represents one ORiN3 file entry in an object explorer tree. It builds a grouped context menu and
 * keeps each item's enabled state in step with the file's container and with its position among
 * its parent's children. Init must run first, because it stores the parent lookup that Parent,
 * MyIndex and the refresh methods rely on. Messenger messages about name, comment, property,
 * collection and attachment changes go through OnReceived to the matching refresh method. Removal,
 * attaching and detaching are handed to injected services, and the editor opens as a docking panel
 * keyed by the root and file ids.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;

using Galvolix.CommonUtilities.Windows.Docking.Models.Data;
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
using Design.ORiN3.Provider.V1;

using ORiN3.Configurator.ViewModel.ObjectEditor.ViewModels;
using ORiN3.Configurator.ViewModel.ObjectExplorer.Messages;
using ORiN3.Configurator.ViewModel.ObjectExplorer.Properties;
using ORiN3.Configurator.ViewModel.ObjectExplorer.ViewModels.ContextMenu;

namespace ORiN3.Configurator.ViewModel.ObjectExplorer.ViewModels.TreeItem;

public class FileTreeItemViewModel
    : ORiN3TreeItemViewModel<IORiN3FileData>,
      IRecipient<FileNameChangedMessage>,
      IRecipient<FileCommentChangedMessage>,
      IRecipient<ObjectPropertyChangedMessage<IORiN3FileData>>,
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
    /// Looked up from the shared container store on every access, so it always reflects the current
    /// container for Id rather than one captured at Init.
    /// </summary>
    private IORiN3OpenerContainer<IFile> Container => _orin3Containers.GetORiN3File(Id);

    /// <summary>
    /// [NotNull] lets the compiler treat the field as set, but it is assigned only in Init, so
    /// reading Parent before Init invokes a null delegate and throws NullReferenceException.
    /// </summary>
    [NotNull]
    private Func<IORiN3ObjectsData, IORiN3FileRetainer>? _parentGetter;
    /// <summary>
    /// Resolves the owning retainer on each access from the vault's current ORiN3 objects.
    /// </summary>
    private IORiN3FileRetainer Parent => _parentGetter((IORiN3ObjectsData)_projectsVault.GetORiN3Objects());

    /// <summary>
    /// Counts the children before the first file whose Id matches, and non-file children count too.
    /// Example: for children [file A, variable V, file B], B's index is 2. If no child matches, the
    /// result equals the child count.
    /// </summary>
    private int MyIndex => Parent.GetChildren().TakeWhile(it => it is not IORiN3FileData e || !e.Id.Equals(Id)).Count();

    public FileTreeItemViewModel(IMessenger messenger
                               , IServiceProvider serviceProvider
                               , IProjectsVault projectsVault
                               , IORiN3ContainerDisposer orin3ContainerDisposer
                               , IDockingPanelControlService dockingPanelControlService
                               , IDockingDataCreator dockingDataCreator
                               , IORiN3ConfiguratorBusyDialogService busyDialogService
                               , IORiN3ConfiguratorMessageBoxService messageBoxService
                               , IAttachmentService attachmentService
                               , ICodeGeneratorProvider codeGeneratorProvider
                               , IDispatcherWrapper dispatcherWrapper
                               , IClipboardHelper clipboardHelper)
        : base(messenger, serviceProvider, projectsVault, orin3ContainerDisposer, busyDialogService, messageBoxService, dispatcherWrapper, clipboardHelper)
    {
        _dockingPanelControlService = dockingPanelControlService;
        _dockingDataCreator = dockingDataCreator;
        _attachmentService = attachmentService;
        _codeGeneratorProvider = codeGeneratorProvider;

        // Create and Delete start disabled; the RefreshStatus call in Init then sets their actual
        // state from the container.
        _removeContextMenu = new ContextMenuItemViewModel(Remove) { HeaderText = Resources.ContextMenuTitle_Remove, IsEnabled = true, InputGestureText = "Del" };
        _createContextMenu = new ContextMenuItemViewModel(Create) { HeaderText = Resources.ContextMenuTitle_Create, IsEnabled = false };
        _deleteContextMenu = new ContextMenuItemViewModel(Delete) { HeaderText = Resources.ContextMenuTitle_Delete, IsEnabled = false };
        _attachContextMenu = new ContextMenuItemViewModel(Attach) { HeaderText = Resources.ContextMenuTitle_Attach, IsEnabled = true };
        _detachContextMenu = new ContextMenuItemViewModel(Detach) { HeaderText = Resources.ContextMenuTitle_Detach, IsEnabled = true };

        // Separators split the menu into groups: show, remove, create/delete, attach/detach, then
        // move and code generation.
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
    /// Order matters. The parent getter must be stored before the refresh calls, because
    /// RefreshMovable reads Parent and MyIndex. The lambda passed to base.Init fetches this file's
    /// data by id from the objects data.
    /// </summary>
    public void Init(IId<IORiN3FileData> id, Func<IORiN3ObjectsData, IORiN3FileRetainer> parentGetter)
    {
        _parentGetter = parentGetter;
        base.Init(id, (i, o) => o.GetORiN3File(i));
        RefreshMovable();
        RefreshStatus();
    }

    protected override void ShowEditor()
    {
        // The root id comes from whichever recipient answers RequestRootObjectIdMessage. Both ids
        // are turned into strings and parsed back, so Guid.Parse throws if either string form is
        // not a Guid.
        var rootId = Messenger.Send(new RequestRootObjectIdMessage(this)).Response.ToString()!;
        var itemId = Id.ToString()!;
        var rootItemIdInfo = _dockingDataCreator.CreateDataIdInformation(typeof(IId<IORiN3RootObjectData>), Guid.Parse(rootId));
        var itemIdInfo = _dockingDataCreator.CreateDataIdInformation(typeof(IId<IORiN3FileData>), Guid.Parse(itemId));
        _dockingPanelControlService.Show<FileSettingPanelViewModel>([rootItemIdInfo, itemIdInfo]);
    }

    public override void Remove()
    {
        // Nothing is deleted unless the user answers Yes to the warning.
        if (_messageBoxService.ShowWarning(Resources.Message_RemoveObject, MessageBoxButton.YesNo) == MessageBoxResult.Yes)
        {
            // The deletion runs inside the busy dialog, which supplies the cancellation token. A
            // failure comes back as Abort, with the exception stored in the result parameters.
            var result = _busyDialogService.Show(async cancellationToken =>
            {
                await _orin3ContainerDisposer.DeleteAndRemoveData<IORiN3FileData, IORiN3FileRetainer>(Id, Parent, cancellationToken).ConfigureAwait(false);
            });
            if (result.Result == Prism.Services.Dialogs.ButtonResult.Abort)
            {
                var e = result.Parameters.GetData<Exception>()!;
                _messageBoxService.ShowError(Resources.Message_FailedToDelete, e);
            }
        }
    }

    private void Attach()
    {
        // Attaching needs the parent retainer as well as the data, while detaching needs only the
        // data.
        _attachmentService.Attach(Parent, Data);
    }

    private void Detach()
    {
        _attachmentService.Detach(Data);
    }

    protected override void Move(int relativeIndex)
    {
        // MyIndex is evaluated twice, both times before the move happens. Example: a file at index
        // 2 with relativeIndex -1 moves from 2 to 1.
        Parent.MoveORiN3FileData(MyIndex, MyIndex + relativeIndex);
    }

    protected override string GenerateCode(SupportedCodeLanguages language)
    {
        // Only C# and Python are handled; any other language throws NotSupportedException.
        return language switch
        {
            SupportedCodeLanguages.CSharp => _codeGeneratorProvider.CSharp.GenerateFileCode(Data),
            SupportedCodeLanguages.Python => _codeGeneratorProvider.Python.GenerateFileCode(Data),
            _ => throw new NotSupportedException()
        };
    }
    #region Receive messages

    /// <summary>
    /// Name and comment changes both lead to RefreshDisplayName, which is passed to OnReceived
    /// together with the message id.
    /// </summary>
    public void Receive(FileNameChangedMessage message)
    {
        OnReceived(message.Id, RefreshDisplayName);
    }

    public void Receive(FileCommentChangedMessage message)
    {
        OnReceived(message.Id, RefreshDisplayName);
    }

    public void Receive(ObjectPropertyChangedMessage<IORiN3FileData> message)
    {
        OnReceived(message.Id, RefreshIsUpdated);
    }

    /// <summary>
    /// This OnReceived overload gets no id, so the move-state refresh is not tied to one object's
    /// id.
    /// </summary>
    public void Receive(ObjectsCollectionChangedMessage e)
    {
        OnReceived(RefreshMovable);
    }

    private void RefreshMovable()
    {
        // The first child cannot move up and the last cannot move down. Example: with 3 children
        // and MyIndex 2, the count 3 equals 2 + 1, so move down is disabled. Non-file children
        // count in both the total and the index.
        _moveUpContextMenu.IsEnabled = MyIndex != 0;
        _moveDownContextMenu.IsEnabled = Parent.GetChildren().Count() != MyIndex + 1;
    }

    public void Receive(ObjectAttachedChangedMessage e)
    {
        OnReceived(RefreshStatus);
    }

    private void RefreshStatus()
    {
        // Create and Attach follow CanCreate, while Delete and Detach follow Attached, so each
        // pair is enabled or disabled together.
        _createContextMenu.IsEnabled = Container.CanCreate;
        _deleteContextMenu.IsEnabled = Container.Attached;
        _attachContextMenu.IsEnabled = Container.CanCreate;
        _detachContextMenu.IsEnabled = Container.Attached;

        Attached = Container.Attached;
        // Started is true only when the container is both attached and opened.
        Started = Container.Attached && Container.Opened;
    }

    #endregion
}
