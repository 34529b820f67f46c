/*
 * Base for the panels that each edit one ORiN3 object. It holds the object's id and its live
 * project data, keeps Name and Comment in step with that data and with the panel title, and
 * records each property edit in a per-panel undo history keyed by UndoServiceKey. A derived panel
 * sets UndoServiceKey first, then calls the protected Init under _initLock so the initial property
 * loads leave no history. The property and execute tabs are built lazily against
 * ORiN3ObjectContainer and are disposed, together with the undo history, when the panel closes.
 * Create and Delete run through ExecuteBehindBusyDialog, and messenger notifications either
 * refresh the status or remove the panel's dock state.
 */
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Text.Json;
using System.Windows;
using Galvolix.CommonUtilities.Windows.Docking.Models.Data;
using Galvolix.CommonUtilities.Windows.Docking.Models.Data.Project;
using Galvolix.CommonUtilities.Windows.Wpf.Docking.ViewModels.Bases;
using Galvolix.CommonUtilities.Windows.Wpf.Undo;
using Galvolix.CommonUtilities.Windows.Wpf.Windows;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Design.ORiN3.Configurator;
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Data.App.AppOption;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.Project;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Messages.ORiN3Objects;
using Design.ORiN3.Configurator.Model.ORiN3s.Containers;
using Design.ORiN3.Configurator.Model.ORiN3s.Messages;
using Design.ORiN3.Configurator.Model.ORiN3s.ValueSerialization;
using Design.ORiN3.Configurator.ViewModel.MainWindow.Messages;
using Design.ORiN3.Configurator.ViewModel.ObjectConfiguration;
using Design.ORiN3.Provider.V1.Base;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using ORiN3.Configurator.ViewModel.ObjectEditor.Properties;
using ORiN3.Configurator.ViewModel.ObjectEditor.ViewModels.Extensions;
using Prism.Services.Dialogs;

namespace ORiN3.Configurator.ViewModel.ObjectEditor.ViewModels;

public abstract partial class ORiN3SettingPanelViewModel<T> : DockItemPanelViewModelBase, IORiN3SettingView<T>,
    IRecipient<ObjectAttachedChangedMessage>, IRecipient<ChildrenRemovedMessage<T>> where T : IORiN3ObjectData, IDisplayData
{
    private readonly IConfiguration _configuration;
    private readonly ILogger<PropertyTabViewModel<T>> _logger;
    protected readonly IORiN3ConfiguratorBusyDialogService _busyDialogService;
    protected readonly IORiN3ConfiguratorMessageBoxService _messageBoxService;
    protected readonly IORiN3Containers _orin3Containers;
    protected readonly IObjectConfigurationDialogService _orin3ConfigurationDialogService;
    protected readonly IObjectValueSerializer _valueSerializer;
    protected readonly IObjectValueDeserializer _valueDeserializer;
    protected readonly IGlobalUndoService<string> _undoService;
    /// <summary>
    /// Held while a derived Init loads stored values, so the property-changed hooks do not push
    /// undo history during the load.
    /// </summary>
    protected readonly LockObject _initLock = new();
    protected readonly IMessenger _messenger;
    protected readonly IDispatcherWrapper _dispatcherWrapper;
    protected readonly IAppOptionVault _appOption;

    protected ORiN3SettingPanelViewModel(IMessenger messenger,
        IProjectsVault projectsVault,
        IORiN3ConfiguratorBusyDialogService busyDialogService,
        IORiN3ConfiguratorMessageBoxService messageBoxService,
        IORiN3Containers orin3Containers,
        IObjectConfigurationDialogService objectConfigurationDialogService,
        IObjectValueSerializer valueSerializer,
        IObjectValueDeserializer valueDeserializer,
        IGlobalUndoService<string> undoService,
        IDispatcherWrapper dispatcherWrapper,
        IConfiguration configuration,
        ILogger<PropertyTabViewModel<T>> propertyLogger,
        IAppOptionVault appOption) : base(messenger)
    {
        ProjectsVault = projectsVault;
        _messenger = messenger;
        _busyDialogService = busyDialogService;
        _messageBoxService = messageBoxService;
        _orin3Containers = orin3Containers;
        _orin3ConfigurationDialogService = objectConfigurationDialogService;
        _valueSerializer = valueSerializer;
        _valueDeserializer = valueDeserializer;
        _undoService = undoService;
        _dispatcherWrapper = dispatcherWrapper;
        _configuration = configuration;
        _logger = propertyLogger;
        _appOption = appOption;
    }


    protected abstract IORiN3Container<IORiN3Object> ORiN3ObjectContainer { get; }

    /// <summary>
    /// On for every panel unless it switches it off, as the remote engine panel does.
    /// </summary>
    protected bool UseUndoRedo { get; set; } = true;

    protected virtual string UndoServiceKey { get; set; } = string.Empty;


    /// <summary>
    /// True once the protected Init has stored an id.
    /// </summary>
    public bool Initialized => !ReferenceEquals(null, _id);


    [NotNull]
    private IId<T>? _id { get; set; }

    [NotNull]
    protected T? _data { get; private set; }

    /// <summary>
    /// Throws until Init has run, so any derived member that reads it, such as a container lookup,
    /// needs Init first.
    /// </summary>
    public IId<T> ORiN3ObjectId => _id ?? throw new NullReferenceException();
    protected IProjectsVault ProjectsVault { get; }

    private PropertyTabViewModel<T>? _propertyTabViewModel;

    /// <summary>
    /// Created on first read and reused afterwards. It captures _id and the container as they are
    /// at that moment, so it should first be read only after Init.
    /// </summary>
    public PropertyTabViewModel<T> PropertyTabViewModel =>
        _propertyTabViewModel ??= new PropertyTabViewModel<T>(_messenger, ORiN3ObjectContainer, _busyDialogService,
            _orin3ConfigurationDialogService, _valueSerializer, _valueDeserializer, _id, _dispatcherWrapper,
            _messageBoxService, _configuration, _logger, _appOption);

    private ExecuteTabViewModel<T>? _executeTabViewModel;

    public ExecuteTabViewModel<T> ExecuteTabViewModel =>
        _executeTabViewModel ??= new ExecuteTabViewModel<T>(_messenger, ORiN3ObjectContainer,
            _orin3ConfigurationDialogService, _valueSerializer, _valueDeserializer, _id, _dispatcherWrapper,
            _messageBoxService, _busyDialogService, _configuration);

    [ObservableProperty] protected string? _name;

    [ObservableProperty] protected string? _comment;

    partial void OnNameChanged(string? oldValue, string? newValue)
    {
        var data = _data;
        data.Name = newValue;
        // The panel title follows the name, so renaming the object also renames the panel.
        Title = newValue;
        AddHistory(nameof(Name), oldValue, newValue);
    }

    partial void OnCommentChanged(string? oldValue, string? newValue)
    {
        var data = _data;
        data.Comment = newValue;
        AddHistory(nameof(Comment), oldValue, newValue);
    }

    protected void Init(IId<T> id, Func<IId<T>, IORiN3ObjectsData, T> dataGetter)
    {
        _id = id;
        // The vault's objects must be an IORiN3ObjectsData, otherwise the cast throws.
        _data = dataGetter(_id, (IORiN3ObjectsData)ProjectsVault.GetORiN3Objects());
        // Setting these runs OnNameChanged and OnCommentChanged, which write the same values back
        // to the data and, outside the init lock, would also add history.
        Name = _data.Name;
        Comment = _data.Comment;

        // Uses the key as it is now, so a derived class must set UndoServiceKey before calling
        // this method.
        _undoService.Subscribe(UndoServiceKey, OnUndoRedoEnabledChanged);
    }

    protected override void OnClosedPanel()
    {
        base.OnClosedPanel();

        // A tab exists only if it was read, so only the tabs that were created get deactivated and
        // disposed.
        if (_propertyTabViewModel != null)
        {
            _propertyTabViewModel.IsActive = false;
            _propertyTabViewModel.Dispose();
        }

        if (_executeTabViewModel != null)
        {
            _executeTabViewModel.IsActive = false;
            _executeTabViewModel.Dispose();
        }

        // Drops this panel's undo history. The key must still be the one Init subscribed with.
        _undoService.RemoveUndoService(UndoServiceKey);
    }


    public override bool CanUndo => _undoService.CanUndo(UndoServiceKey);

    public override bool CanRedo => _undoService.CanRedo(UndoServiceKey);

    protected override void OnUndo()
    {
        _undoService.Undo(UndoServiceKey);
    }

    protected override void OnRedo()
    {
        _undoService.Redo(UndoServiceKey);
    }

    private void OnUndoRedoEnabledChanged(object? sender, UndoRedoChangedEventArgs e)
    {
        // Sends the current undo and redo availability on the messenger, tagged with this panel's
        // key.
        Messenger.Send(new UndoRedoEnabledChangedMessage<string>(UndoServiceKey, CanUndo, CanRedo));
    }

    protected void AddHistory<TValueType>(string propertyName, TValueType oldValue, TValueType newValue)
    {
        if (!UseUndoRedo || _initLock.Locked)
        {
            return;
        }

        // Looks the property up by name on the runtime type, so propertyName must name a public
        // property. If it does not, pi is null and the recorded action throws when it runs.
        var pi = GetType().GetProperty(propertyName);

        // Undo sets the old value back through the property setter and redo sets the new one, so
        // the property's change hooks run again and update the project data.
        _undoService.Add(UndoServiceKey,
            new Action[] { () => { pi!.SetValue(this, oldValue); } },
            new Action[] { () => { pi!.SetValue(this, newValue); } }
        );
    }

    /// <summary>
    /// Upper bound on the number of top-level keys a stored option may hold before the editor is
    /// opened.
    /// </summary>
    private static readonly int _maxKeyValuePairsListSize = 50;

    protected bool ShowOptionEditorDialog(
        string providerId,
        string providerVersion,
        string typeName,
        string prevOptionJson,
        out string optionJson)
    {
        // optionJson stays empty on every path that returns false.
        optionJson = string.Empty;
        var useDefaultOption = false;

        if (!string.IsNullOrWhiteSpace(prevOptionJson))
        {
            try
            {
                // Text that is not JSON throws here, and a JSON value that is not an object, such
                // as [1], throws from EnumerateObject. Both cases reach the catch below.
                var element = JsonSerializer.Deserialize<JsonElement>(prevOptionJson);
                // Counts top-level keys only. For example, {"a":1,"b":{"c":2}} counts 2, so an
                // object with 50 keys passes and one with 51 keys is refused with a warning.
                if (element.EnumerateObject().Count() > _maxKeyValuePairsListSize)
                {
                    _messageBoxService.ShowWarning(
                        string.Format(Resources.Message_NumberOfOptionKeysExceeded, _maxKeyValuePairsListSize));
                    return false;
                }
            }
            catch (Exception)
            {
                if (_messageBoxService.Show(Resources.Message_InvalidORiN3ObjectOption, MessageBoxButton.YesNo,
                        MessageBoxImage.Question) != MessageBoxResult.Yes)
                {
                    return false;
                }

                // On Yes, the stored text is still passed on, but with UseDefaultOption set.
                useDefaultOption = true;
            }
        }

        // A blank previous option skips the checks above and is passed unchanged with
        // UseDefaultOption false. ClassInfoId stays empty on every path.
        var parameter = new EditOptionParameter
        {
            ProviderId = providerId,
            ProviderVersion = providerVersion,
            TypeName = typeName,
            OptionJson = prevOptionJson,
            UseDefaultOption = useDefaultOption
        };

        if (!_orin3ConfigurationDialogService.ShowOptionEditorDialog(parameter, out var result))
        {
            return false;
        }

        optionJson = result.JsonString;
        return true;
    }

    private class EditOptionParameter : IEditOptionParameter
    {
        public string ProviderId { get; set; } = string.Empty;

        public string ProviderVersion { get; set; } = string.Empty;

        public string OptionJson { get; set; } = string.Empty;

        public string ClassInfoId { get; set; } = string.Empty;

        public string TypeName { get; set; } = string.Empty;

        public bool UseDefaultOption { get; set; }
    }

    protected class LockObject
    {
        /// <summary>
        /// A single flag rather than a count, so disposing any handle returned by Lock clears it,
        /// even while another Lock is still open.
        /// </summary>
        private bool _locked;

        public bool Locked => _locked;

        public IDisposable Lock()
        {
            _locked = true;
            return new Disposable(() => { _locked = false; });
        }

        private class Disposable : IDisposable
        {
            private readonly Action _disposeAction;

            public Disposable(Action disposeAction)
            {
                _disposeAction = disposeAction;
            }

            public void Dispose()
            {
                _disposeAction();
            }
        }
    }

    protected string EditTag(string tag)
    {
        // Returns the input unchanged on cancel, so callers can assign the result back
        // unconditionally.
        if (!_orin3ConfigurationDialogService.ShowTagEditorDialog(tag, out var result))
        {
            return tag;
        }

        return result;
    }

    protected string EditArgument(string argument)
    {
        if (!_orin3ConfigurationDialogService.ShowArgumentEditorDialog(argument, out var result))
        {
            return argument;
        }

        return result;
    }


    public void Receive(ObjectAttachedChangedMessage message)
    {
        // RefreshStatus is not called directly but handed to the OnReceived extension together
        // with the dispatcher wrapper.
        this.OnReceived(_dispatcherWrapper, () =>
        {
            RefreshStatus();
        });
    }

    public void Receive(ChildrenRemovedMessage<T> message)
    {
        // The removed id is passed to OnReceived along with the action that removes this panel.
        this.OnReceived(message.Id, _dispatcherWrapper, () =>
        {
            DeleteMe();
        });
    }

    /// <summary>
    /// Does nothing by default. Derived panels override it to copy container state into their
    /// command flags.
    /// </summary>
    protected virtual void RefreshStatus()
    {
    }

    /// <summary>
    /// Creates this panel's object on the provider.
    /// </summary>
    [RelayCommand]
    private void Create()
        => ExecuteBehindBusyDialog(token => ORiN3ObjectContainer.CreateAsync(token), Resources.Message_FailedToCreate);

    /// <summary>
    /// Deletes this panel's object (and the objects below it) from the provider; the project data stays.
    /// </summary>
    [RelayCommand]
    private void Delete()
        => ExecuteBehindBusyDialog(token => ORiN3ObjectContainer.DeleteAsync(token), Resources.Message_FailedToDelete);

    /// <summary>
    /// Runs a call on the provider behind the busy dialog; a failure is shown once, with its exception,
    /// and the panel's status is read again.
    /// </summary>
    protected void ExecuteBehindBusyDialog(Func<CancellationToken, Task> action, string failedMessage)
    {
        var result = _busyDialogService.Show(async cancellationToken => await action(cancellationToken).ConfigureAwait(false), false);
        // Abort marks a failed call, and the exception shown comes from the dialog result's
        // parameters.
        if (result.Result == ButtonResult.Abort)
        {
            _messageBoxService.ShowError(failedMessage, result.Parameters.GetData<Exception>());
        }
        // Runs whatever the outcome, so the status flags also catch up after a cancel or a
        // failure.
        RefreshStatus();
    }

    private void DeleteMe()
    {
        // Removes the dock state stored under this panel's Id from the project display state
        // vault. The result of the Try call is ignored.
        ProjectsVault.GetProjectDisplayStateVault().TryRemoveDockState(Id);
    }
}
