/*
 * Backs the settings panel for one module object. It loads the module's Type, Option and Tag from
 * project data, writes each edit straight back to that data, and records the edit for undo through
 * the base class. Init(IDockState) reads the module id and its root object id from the dock state
 * and hands them to Init(id, rootObjectId). That second Init must run before any command or status
 * read, because the container lookup and the option editor both depend on the ids it stores.
 * RefreshStatus copies the live container's state into CanCreate and CanDelete.
 */
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using Galvolix.CommonUtilities.Windows.Docking.Models.Data;
using Galvolix.CommonUtilities.Windows.Docking.Models.Data.Project;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.DependencyInjection;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Design.ORiN3.Configurator;
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Data.App.AppOption;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.Project;
using Design.ORiN3.Configurator.Model.ORiN3s.Containers;
using Design.ORiN3.Configurator.Model.ORiN3s.ValueSerialization;
using Design.ORiN3.Configurator.ViewModel.ObjectConfiguration;
using Design.ORiN3.Provider.V1;
using Design.ORiN3.Provider.V1.Base;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;

namespace ORiN3.Configurator.ViewModel.ObjectEditor.ViewModels;

public partial class ModuleSettingPanelViewModel : ORiN3SettingPanelViewModel<IORiN3ModuleData>
{
    public ModuleSettingPanelViewModel(IMessenger messenger,
        IProjectsVault projectsVault,
        IORiN3ConfiguratorBusyDialogService busyDialogService,
        IORiN3ConfiguratorMessageBoxService messageBoxService,
        IORiN3Containers orin3Containers,
        IObjectConfigurationDialogService objectConfigurationDialogService,
        IObjectValueSerializer valueSerializer,
        IObjectValueDeserializer valueDeserializer,
        Galvolix.CommonUtilities.Windows.Wpf.Undo.IGlobalUndoService<string> undoService,
        Design.ORiN3.Configurator.IDispatcherWrapper dispatcherWrapper,
        IConfiguration configuration,
        ILogger<PropertyTabViewModel<IORiN3ModuleData>> propertyLogger,
        IAppOptionVault appOption)
        : base(messenger,
            projectsVault,
            busyDialogService,
            messageBoxService,
            orin3Containers,
            objectConfigurationDialogService,
            valueSerializer,
            valueDeserializer,
            undoService,
            dispatcherWrapper,
            configuration,
            propertyLogger,
            appOption)
    {
    }

    /// <summary>
    /// Looked up again on every read from the current ORiN3ObjectId, so it throws until Init has
    /// set the id.
    /// </summary>
    private IORiN3Container<IModule> Container => _orin3Containers.GetORiN3Module(ORiN3ObjectId);
    protected override IORiN3Container<IORiN3Object> ORiN3ObjectContainer => Container;

    [ObservableProperty] private bool _canDelete;

    /// <summary>
    /// Set only by Init. EditOption relies on it to find the root object whose provider id and
    /// version the option editor needs.
    /// </summary>
    private IId<IORiN3RootObjectData>? _rootObjectId;

    public override void Init(IDockState dockState)
    {
        base.Init(dockState);
        // Takes the first data id of each wanted type and ignores any other entries in the dock
        // state.
        var idInfo = dockState.DataIds.Where(x => x.Type == typeof(IId<IORiN3ModuleData>)).FirstOrDefault();
        var rootObjectIdInfo = dockState.DataIds.Where(x => x.Type == typeof(IId<IORiN3RootObjectData>)).FirstOrDefault();
        var objects = ProjectsVault.GetORiN3Objects();
        Init(objects.CreateModuleId(idInfo.Id), objects.CreateRootObjectId(rootObjectIdInfo.Id));
    }

    public void Init(IId<IORiN3ModuleData> id, IId<IORiN3RootObjectData> rootObjectId)
    {
        // Holding the init lock makes AddHistory skip, so copying the stored values into the
        // properties below adds no undo entries.
        using (_initLock.Lock())
        {
            // Must be set before base.Init, because base.Init subscribes to the undo service under
            // this key.
            UndoServiceKey = id.ToString() ?? string.Empty;
            _rootObjectId = rootObjectId;
            base.Init(id, (i, o) => o.GetORiN3Module(id));

            Type = _data.Type;
            Option = _data.Option;
            Tag = _data.Tag;

            RefreshStatus();
        }
    }

    [ObservableProperty] private string _type = string.Empty;
    [ObservableProperty] private string _option = string.Empty;
    [ObservableProperty] private string _tag = string.Empty;
    [ObservableProperty] private bool _canCreate = true;

    partial void OnTypeChanged(string oldValue, string newValue)
    {
        // The edit goes into the shared project data at once, and AddHistory then records the old
        // and new values so undo can set the property back.
        _data.Type = newValue;
        AddHistory(nameof(Type), oldValue, newValue);
    }

    partial void OnOptionChanged(string oldValue, string newValue)
    {
        _data.Option = newValue;
        AddHistory(nameof(Option), oldValue, newValue);
    }

    partial void OnTagChanged(string oldValue, string newValue)
    {
        _data.Tag = newValue;
        AddHistory(nameof(Tag), oldValue, newValue);
    }

    [RelayCommand]
    private void EditOption()
    {
        var rootObject = ProjectsVault.GetORiN3Objects().GetORiN3RootObject(_rootObjectId!);
        // If the dialog is cancelled or refuses the stored option, Option is left as it was.
        if (!ShowOptionEditorDialog(rootObject.ProviderId, rootObject.Version, Type, Option, out var option))
        {
            return;
        }

        Option = option;
    }

    [RelayCommand]
    private void EditTag()
    {
        // A cancelled dialog returns the same tag. The generated setter skips equal values, so no
        // change hook runs and no history entry is added.
        Tag = EditTag(Tag);
    }

    protected override void RefreshStatus()
    {
        // CanDelete mirrors whether the container is currently attached.
        CanCreate = Container.CanCreate;
        CanDelete = Container.Attached;
    }
}
