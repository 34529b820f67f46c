/*
 * Keeps one explorer tree node in step with a module's data: it builds the node's context menu,
 * creates child nodes for nested modules, variables, events, files, jobs and streams, and answers
 * messenger messages by updating the node. Both the parent and the module's runtime container are
 * looked up again on every access, through the stored parent getter and the container registry, so
 * the node holds no copy of them. Init must run after construction and before any menu action,
 * because Parent, MyIndex and Container all depend on the id and getter it stores. Menu commands
 * edit the data model or hand work to services. Inserted, removed and moved messages are what
 * update the child nodes for later changes.
 */
using CommunityToolkit.Mvvm.Messaging;
using Design.ORiN3.Configurator.Model.CodeGenerator;
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Messages.ORiN3Objects;
using Design.ORiN3.Configurator.Model.ORiN3s.Containers;
using ORiN3.Configurator.ViewModel.ObjectExplorer.ViewModels.ContextMenu;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.Project;
using Design.ORiN3.Configurator.Model.ORiN3s.Messages;
using Design.ORiN3.Configurator.ViewModel.ObjectConfiguration;
using Galvolix.CommonUtilities.Windows.Docking.ViewModels;
using Galvolix.CommonUtilities.Windows.Wpf.Windows;
using Design.ORiN3.Configurator;
using ORiN3.Configurator.ViewModel.ObjectExplorer.Messages;
using ORiN3.Configurator.ViewModel.ObjectEditor.ViewModels;
using System.Windows;
using Design.ORiN3.Configurator.ViewModel.Attach;
using System.Diagnostics.CodeAnalysis;
using Galvolix.CommonUtilities.Windows.Docking.Models.Data.Creator;
using System;
using System.Linq;
using Prism.Services.Dialogs;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data;

namespace ORiN3.Configurator.ViewModel.ObjectExplorer.ViewModels.TreeItem;

/// <summary>
/// Each IRecipient interface ties one message type to a Receive overload below; the child messages
/// are listed once for each of the six child kinds.
/// </summary>
public class ModuleTreeItemViewModel :
    ORiN3TreeItemViewModel<IORiN3ModuleData>,
    IRecipient<ModuleNameChangedMessage>,
    IRecipient<ModuleCommentChangedMessage>,
    IRecipient<ObjectPropertyChangedMessage<IORiN3ModuleData>>,
    IRecipient<ObjectCollectionChangedMessage<IORiN3ModuleData>>,
    IRecipient<ChildrenInsertedMessage<IORiN3ModuleData, IORiN3ModuleData>>,
    IRecipient<ChildrenInsertedMessage<IORiN3ModuleData, IORiN3EventData>>,
    IRecipient<ChildrenInsertedMessage<IORiN3ModuleData, IORiN3FileData>>,
    IRecipient<ChildrenInsertedMessage<IORiN3ModuleData, IORiN3JobData>>,
    IRecipient<ChildrenInsertedMessage<IORiN3ModuleData, IORiN3StreamData>>,
    IRecipient<ChildrenInsertedMessage<IORiN3ModuleData, IORiN3VariableData>>,
    IRecipient<ChildrenRemovedMessage<IORiN3ModuleData, IORiN3ModuleData>>,
    IRecipient<ChildrenRemovedMessage<IORiN3ModuleData, IORiN3EventData>>,
    IRecipient<ChildrenRemovedMessage<IORiN3ModuleData, IORiN3FileData>>,
    IRecipient<ChildrenRemovedMessage<IORiN3ModuleData, IORiN3JobData>>,
    IRecipient<ChildrenRemovedMessage<IORiN3ModuleData, IORiN3StreamData>>,
    IRecipient<ChildrenRemovedMessage<IORiN3ModuleData, IORiN3VariableData>>,
    IRecipient<ChildrenMovedMessage<IORiN3ModuleData, IORiN3ModuleData>>,
    IRecipient<ChildrenMovedMessage<IORiN3ModuleData, IORiN3EventData>>,
    IRecipient<ChildrenMovedMessage<IORiN3ModuleData, IORiN3FileData>>,
    IRecipient<ChildrenMovedMessage<IORiN3ModuleData, IORiN3JobData>>,
    IRecipient<ChildrenMovedMessage<IORiN3ModuleData, IORiN3StreamData>>,
    IRecipient<ChildrenMovedMessage<IORiN3ModuleData, IORiN3VariableData>>,
    IRecipient<ObjectsCollectionChangedMessage>,
    IRecipient<ObjectAttachedChangedMessage>
{
    private readonly IObjectConfigurationDialogService _objectConfigurationDialogService;
    private readonly IDockingPanelControlService _dockingPanelControlService;
    private readonly IDockingDataCreator _dockingDataCreator;
    private readonly IAttachmentService _attachmentService;
    private readonly ICodeGeneratorProvider _codeGeneratorProvider;
    // Menu entries kept as fields so RefreshStatus can switch their IsEnabled after runtime state
    // changes.
    private readonly ContextMenuItemViewModel _addContextMenu;
    private readonly ContextMenuItemViewModel _removeContextMenu;
    private readonly ContextMenuItemViewModel _createContextMenu;
    private readonly ContextMenuItemViewModel _createAllContextMenu;
    private readonly ContextMenuItemViewModel _deleteContextMenu;
    private readonly ContextMenuItemViewModel _attachContextMenu;
    private readonly ContextMenuItemViewModel _attachAllContextMenu;
    private readonly ContextMenuItemViewModel _detachContextMenu;
    // Set only in Init; reading Parent before Init has run would invoke a null delegate.
    [NotNull] private Func<IORiN3ObjectsData, IORiN3ModuleRetainer> _parentGetter;
    // Fetched from the container registry by Id on each access, so CanCreate and Attached always
    // reflect the current container.
    private IORiN3Container<global::Design.ORiN3.Provider.V1.IModule> Container => _orin3Containers.GetORiN3Module(Id);
    // Resolved from the vault's current objects data on every read rather than cached, so it
    // follows changes to the project model.
    private IORiN3ModuleRetainer Parent => _parentGetter.Invoke(_projectsVault.GetORiN3Objects());
    // Position of this module in the parent's mixed child list, counting every child before the
    // first module whose Id matches. For children [variable, module B, this module, event] the
    // count is 2. If no module matches, the result equals the total child count.
    private int MyIndex => Parent.GetChildren().TakeWhile(it => it is not IORiN3ModuleData e || !e.Id.Equals(Id)).Count();

    // Services go to fields or to the base class; only the menu is built here, and data-dependent
    // state waits for Init.
    public ModuleTreeItemViewModel(IMessenger messenger, IServiceProvider serviceProvider, IProjectsVault projectsVault, IORiN3ContainerDisposer orin3ContainerDisposer, IObjectConfigurationDialogService objectConfigurationDialogService, IDockingPanelControlService dockingPanelControlService, IDockingDataCreator dockingDataCreator, IORiN3ConfiguratorBusyDialogService busyDialogService, IORiN3ConfiguratorMessageBoxService messageBoxService, IAttachmentService attachmentService, ICodeGeneratorProvider codeGeneratorProvider, IDispatcherWrapper dispatcherWrapper, IClipboardHelper clipboardHelper)
        : base(messenger, serviceProvider, projectsVault, orin3ContainerDisposer, busyDialogService, messageBoxService, dispatcherWrapper, clipboardHelper)
    {
        _objectConfigurationDialogService = objectConfigurationDialogService;
        _dockingPanelControlService = dockingPanelControlService;
        _dockingDataCreator = dockingDataCreator;
        _attachmentService = attachmentService;
        _codeGeneratorProvider = codeGeneratorProvider;
        // Add and Remove are always enabled. Create, CreateAll and Delete start disabled, and
        // Attach, AttachAll and Detach start enabled; RefreshStatus sets all six from the
        // container once Init runs.
        _addContextMenu = new ContextMenuItemViewModel(AddChild)
        {
            HeaderText = Properties.Resources.ContextMenuTitle_Add,
            IsEnabled = true,
        };
        _removeContextMenu = new ContextMenuItemViewModel(Remove)
        {
            HeaderText = Properties.Resources.ContextMenuTitle_Remove,
            IsEnabled = true,
            InputGestureText = "Del",
        };
        _createContextMenu = new ContextMenuItemViewModel(Create)
        {
            HeaderText = Properties.Resources.ContextMenuTitle_Create,
            IsEnabled = false,
        };
        _createAllContextMenu = new ContextMenuItemViewModel(CreateAll)
        {
            HeaderText = Properties.Resources.ContextMenuTitle_CreateAll,
            IsEnabled = false,
        };
        _deleteContextMenu = new ContextMenuItemViewModel(Delete)
        {
            HeaderText = Properties.Resources.ContextMenuTitle_Delete,
            IsEnabled = false,
        };
        _attachContextMenu = new ContextMenuItemViewModel(Attach)
        {
            HeaderText = Properties.Resources.ContextMenuTitle_Attach,
            IsEnabled = true,
        };
        _attachAllContextMenu = new ContextMenuItemViewModel(AttachAll)
        {
            HeaderText = Properties.Resources.ContextMenuTitle_AttachAll,
            IsEnabled = true,
        };
        _detachContextMenu = new ContextMenuItemViewModel(Detach)
        {
            HeaderText = Properties.Resources.ContextMenuTitle_Detach,
            IsEnabled = true,
        };
        // The show, move and generate-code entries are inherited; separators split the menu into
        // viewing, editing, runtime, attachment and ordering groups.
        ContextMenuItems.Add(_showContextMenu);
        ContextMenuItems.Add(ContextMenuSeparatorViewModel.Instance);
        ContextMenuItems.Add(_addContextMenu);
        ContextMenuItems.Add(_removeContextMenu);
        ContextMenuItems.Add(ContextMenuSeparatorViewModel.Instance);
        ContextMenuItems.Add(_createContextMenu);
        ContextMenuItems.Add(_createAllContextMenu);
        ContextMenuItems.Add(_deleteContextMenu);
        ContextMenuItems.Add(ContextMenuSeparatorViewModel.Instance);
        ContextMenuItems.Add(_attachContextMenu);
        ContextMenuItems.Add(_attachAllContextMenu);
        ContextMenuItems.Add(_detachContextMenu);
        ContextMenuItems.Add(ContextMenuSeparatorViewModel.Instance);
        ContextMenuItems.Add(_moveContextMenu);
        ContextMenuItems.Add(_generateCodeContextMenu);
    }

    // parentGetter must return the retainer that holds this module, since Remove, Move, Attach and
    // RefreshMovable all work on it.
    public void Init(IId<IORiN3ModuleData> id, Func<IORiN3ObjectsData, IORiN3ModuleRetainer> parentGetter)
    {
        // Must be stored before RefreshMovable runs below, because that reads Parent.
        _parentGetter = parentGetter;
        // The lambda tells the base class how to find this module's data in the objects data from
        // its id; RefreshStatus needs the Id set here to locate the container.
        Init(id, (i, o) => o.GetORiN3Module(i));
        RefreshMovable();
        RefreshStatus();
        // Child nodes are added in GetChildren order, so Children starts with the same order as
        // the data. The moved-message handlers rely on that when they apply data indices.
        foreach (IORiN3ObjectData objectData in Data.GetChildren())
        {
            AddChild(objectData);
        }
    }

    // Opens the module settings panel, identified by the root object id and this module's id.
    protected override void ShowEditor()
    {
        // The root id comes back through a request message and is converted to text. Both ids must
        // print as GUID text, or Guid.Parse below throws FormatException.
        string rootObjectId = Messenger.Send(new RequestRootObjectIdMessage(this)).Response.ToString();
        string myId = Id.ToString();
        _dockingPanelControlService.Show<ModuleSettingPanelViewModel>([_dockingDataCreator.CreateDataIdInformation(typeof(IId<IORiN3RootObjectData>), Guid.Parse(rootObjectId)), _dockingDataCreator.CreateDataIdInformation(typeof(IId<IORiN3ModuleData>), Guid.Parse(myId))]);
    }

    // Returns the id of the new child, or null when the dialog is not confirmed (false or null) or
    // returns a type none of the cases match. Only the data is changed here; this method builds no
    // tree item.
    protected override IId? OnAddChild()
    {
        if (_objectConfigurationDialogService.ShowAddORiN3ObjectDialog(Id, out IORiN3ObjectData? objectData) is true)
        {
            switch (objectData)
            {
                case IORiN3ModuleData it:
                    Data.AddORiN3ModuleData(it);
                    return it.Id;
                case IORiN3VariableData it:
                    Data.AddORiN3VariableData(it);
                    return it.Id;
                case IORiN3EventData it:
                    Data.AddORiN3EventData(it);
                    return it.Id;
                case IORiN3FileData it:
                    Data.AddORiN3FileData(it);
                    return it.Id;
                case IORiN3JobData it:
                    Data.AddORiN3JobData(it);
                    return it.Id;
                case IORiN3StreamData it:
                    Data.AddORiN3StreamData(it);
                    return it.Id;
            }
        }
        // Reached on cancel, on a null object, or on an unmatched object type.
        return null;
    }

    // Asks first, then deletes the runtime object and removes its data from Parent inside a busy
    // dialog that can be cancelled.
    public override void Remove()
    {
        if (_messageBoxService.ShowWarning(Properties.Resources.Message_RemoveObject, MessageBoxButton.YesNo) is MessageBoxResult.Yes)
        {
            // ConfigureAwait(false) lets the deletion continue off the UI thread; the busy dialog
            // waits for it and returns its result.
            IDialogResult result = _busyDialogService.Show(async cancellationToken => await _orin3ContainerDisposer.DeleteAndRemoveData(Id, Parent, cancellationToken).ConfigureAwait(false), false, null);
            // Only Abort counts as failure; the exception is read from the dialog parameters and
            // shown. Any other result ends without a message.
            if (result.Result is ButtonResult.Abort)
            {
                Exception? exception = result.Parameters.GetData<Exception>();
                _messageBoxService.ShowError(Properties.Resources.Message_FailedToDelete, exception);
            }
        }
    }

    // Attach and AttachAll differ only in the last flag passed to the attachment service.
    private void Attach()
    {
        _attachmentService.Attach(Parent, Data, false);
    }

    private void AttachAll()
    {
        _attachmentService.Attach(Parent, Data, true);
    }

    // Needs only the module data, not the parent.
    private void Detach()
    {
        _attachmentService.Detach(Data);
    }

    // relativeIndex is added to the position in the parent's mixed list, so -1 from index 2 moves
    // the module to index 1. The move menu entries are enabled by RefreshMovable.
    protected override void Move(int relativeIndex)
    {
        Parent.MoveORiN3ModuleData(MyIndex, MyIndex + relativeIndex);
    }

    // Only C# and Python are handled; any other language throws NotSupportedException.
    protected override string GenerateCode(SupportedCodeLanguages language)
    {
        return language switch
        {
            SupportedCodeLanguages.CSharp => _codeGeneratorProvider.CSharp.GenerateModuleCode(Data),
            SupportedCodeLanguages.Python => _codeGeneratorProvider.Python.GenerateModuleCode(Data),
            _ => throw new NotSupportedException(),
        };
    }

    // A name or comment change on this module's id only recomputes the display name.
    public void Receive(ModuleNameChangedMessage message)
    {
        OnReceived(message.Id, RefreshDisplayName);
    }

    public void Receive(ModuleCommentChangedMessage message)
    {
        OnReceived(message.Id, RefreshDisplayName);
    }

    // Property and collection edits only refresh the updated flag, not the children.
    public void Receive(ObjectPropertyChangedMessage<IORiN3ModuleData> message)
    {
        OnReceived(message.Id, RefreshIsUpdated);
    }

    public void Receive(ObjectCollectionChangedMessage<IORiN3ModuleData> message)
    {
        OnReceived(message.Id, RefreshIsUpdated);
    }

    // The getter passed to the new child resolves this module by its own Id, so the child finds
    // its parent again from current data, just as _parentGetter does here.
    public void Receive(ChildrenInsertedMessage<IORiN3ModuleData, IORiN3ModuleData> message)
    {
        OnReceived(message.Id, () => AddModule(message.ChildId, o => o.GetORiN3Module(Id)));
    }

    public void Receive(ChildrenInsertedMessage<IORiN3ModuleData, IORiN3VariableData> message)
    {
        OnReceived(message.Id, () => AddVariable(message.ChildId, o => o.GetORiN3Module(Id)));
    }

    public void Receive(ChildrenInsertedMessage<IORiN3ModuleData, IORiN3EventData> message)
    {
        OnReceived(message.Id, () => AddEvent(message.ChildId, o => o.GetORiN3Module(Id)));
    }

    public void Receive(ChildrenInsertedMessage<IORiN3ModuleData, IORiN3FileData> message)
    {
        OnReceived(message.Id, () => AddFile(message.ChildId, o => o.GetORiN3Module(Id)));
    }

    public void Receive(ChildrenInsertedMessage<IORiN3ModuleData, IORiN3JobData> message)
    {
        OnReceived(message.Id, () => AddJob(message.ChildId, o => o.GetORiN3Module(Id)));
    }

    public void Receive(ChildrenInsertedMessage<IORiN3ModuleData, IORiN3StreamData> message)
    {
        OnReceived(message.Id, () => AddStream(message.ChildId, o => o.GetORiN3Module(Id)));
    }

    // Single finds the child node of the given kind whose Id equals ChildId. It throws
    // InvalidOperationException if no node of that kind has the id, or if more than one does.
    public void Receive(ChildrenRemovedMessage<IORiN3ModuleData, IORiN3ModuleData> message)
    {
        OnReceived(message.Id, () => RemoveChild(Children.OfType<ModuleTreeItemViewModel>().Single(it => it.Id == message.ChildId)));
    }

    public void Receive(ChildrenRemovedMessage<IORiN3ModuleData, IORiN3VariableData> message)
    {
        OnReceived(message.Id, () => RemoveChild(Children.OfType<VariableTreeItemViewModel>().Single(it => it.Id == message.ChildId)));
    }

    public void Receive(ChildrenRemovedMessage<IORiN3ModuleData, IORiN3EventData> message)
    {
        OnReceived(message.Id, () => RemoveChild(Children.OfType<EventTreeItemViewModel>().Single(it => it.Id == message.ChildId)));
    }

    public void Receive(ChildrenRemovedMessage<IORiN3ModuleData, IORiN3FileData> message)
    {
        OnReceived(message.Id, () => RemoveChild(Children.OfType<FileTreeItemViewModel>().Single(it => it.Id == message.ChildId)));
    }

    public void Receive(ChildrenRemovedMessage<IORiN3ModuleData, IORiN3JobData> message)
    {
        OnReceived(message.Id, () => RemoveChild(Children.OfType<JobTreeItemViewModel>().Single(it => it.Id == message.ChildId)));
    }

    public void Receive(ChildrenRemovedMessage<IORiN3ModuleData, IORiN3StreamData> message)
    {
        OnReceived(message.Id, () => RemoveChild(Children.OfType<StreamTreeItemViewModel>().Single(it => it.Id == message.ChildId)));
    }

    // OldIndex and NewIndex are applied straight to Children, so they are taken as positions in
    // the same mixed order as the module's data children.
    public void Receive(ChildrenMovedMessage<IORiN3ModuleData, IORiN3ModuleData> message)
    {
        OnReceived(message.Id, () => Children.Move(message.OldIndex, message.NewIndex));
    }

    public void Receive(ChildrenMovedMessage<IORiN3ModuleData, IORiN3VariableData> message)
    {
        OnReceived(message.Id, () => Children.Move(message.OldIndex, message.NewIndex));
    }

    public void Receive(ChildrenMovedMessage<IORiN3ModuleData, IORiN3EventData> message)
    {
        OnReceived(message.Id, () => Children.Move(message.OldIndex, message.NewIndex));
    }

    public void Receive(ChildrenMovedMessage<IORiN3ModuleData, IORiN3FileData> message)
    {
        OnReceived(message.Id, () => Children.Move(message.OldIndex, message.NewIndex));
    }

    public void Receive(ChildrenMovedMessage<IORiN3ModuleData, IORiN3JobData> message)
    {
        OnReceived(message.Id, () => Children.Move(message.OldIndex, message.NewIndex));
    }

    public void Receive(ChildrenMovedMessage<IORiN3ModuleData, IORiN3StreamData> message)
    {
        OnReceived(message.Id, () => Children.Move(message.OldIndex, message.NewIndex));
    }

    // The message carries no id, so every such message recomputes both move entries.
    public void Receive(ObjectsCollectionChangedMessage _)
    {
        OnReceived(RefreshMovable);
    }

    // Move up is disabled for the first child and move down for the last. With 4 children and
    // MyIndex 3, 4 equals 3 + 1, so move down is disabled.
    private void RefreshMovable()
    {
        _moveUpContextMenu.IsEnabled = MyIndex != 0;
        _moveDownContextMenu.IsEnabled = Parent.GetChildren().Count() != MyIndex + 1;
    }

    // The message carries no id, so every such message re-reads this module's container.
    public void Receive(ObjectAttachedChangedMessage _)
    {
        OnReceived(RefreshStatus);
    }

    // Enables the runtime menu entries from the container's current state and mirrors Attached
    // onto the node.
    private void RefreshStatus()
    {
        // Create, CreateAll, Attach and AttachAll depend on CanCreate.
        _createContextMenu.IsEnabled = Container.CanCreate;
        _createAllContextMenu.IsEnabled = Container.CanCreate;
        // Delete and Detach need an attached container.
        _deleteContextMenu.IsEnabled = Container.Attached;
        _attachContextMenu.IsEnabled = Container.CanCreate;
        _attachAllContextMenu.IsEnabled = Container.CanCreate;
        _detachContextMenu.IsEnabled = Container.Attached;
        Attached = Container.Attached;
    }

    // Creates the child node for one existing data object during Init; object types not listed are
    // skipped.
    private void AddChild(IORiN3ObjectData objectData)
    {
        // Each case gives the child a getter that resolves this module by Id as its parent.
        switch (objectData)
        {
            case IORiN3ModuleData it:
                AddModule(it.Id, o => o.GetORiN3Module(Id));
                break;
            case IORiN3VariableData it:
                AddVariable(it.Id, o => o.GetORiN3Module(Id));
                break;
            case IORiN3EventData it:
                AddEvent(it.Id, o => o.GetORiN3Module(Id));
                break;
            case IORiN3FileData it:
                AddFile(it.Id, o => o.GetORiN3Module(Id));
                break;
            case IORiN3JobData it:
                AddJob(it.Id, o => o.GetORiN3Module(Id));
                break;
            case IORiN3StreamData it:
                AddStream(it.Id, o => o.GetORiN3Module(Id));
                break;
        }
    }
}
