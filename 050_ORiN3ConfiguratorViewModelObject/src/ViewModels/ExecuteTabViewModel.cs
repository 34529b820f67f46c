using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using Galvolix.CommonUtilities.Windows.Wpf.Windows;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Design.ORiN3.Configurator;
using Design.ORiN3.Configurator.Core.Base;
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;
using Design.ORiN3.Configurator.Model.ORiN3s.Containers;
using Design.ORiN3.Configurator.Model.ORiN3s.Messages;
using Design.ORiN3.Configurator.Model.ORiN3s.ValueSerialization;
using Design.ORiN3.Configurator.ViewModel.ObjectConfiguration;
using Design.ORiN3.Provider.V1.Base;
using Design.ORiN3.Provider.V1.Characteristic;
using Microsoft.Extensions.Configuration;
using ORiN3.Configurator.ViewModel.ObjectEditor.Properties;
using ORiN3.Configurator.ViewModel.ObjectEditor.ViewModels.Extensions;
using Prism.Services.Dialogs;

namespace ORiN3.Configurator.ViewModel.ObjectEditor.ViewModels;

public partial class ExecuteTabViewModel<T> : ObservableRecipientBase, IDisposable, IORiN3SettingView<T>,
    IRecipient<ObjectAttachedMessage<T>>,
    IRecipient<ObjectDetachedMessage<T>>
    where T : IORiN3ObjectData,
    Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.IDisplayData
{
    private readonly IORiN3Container<IORiN3Object> _orin3Container;
    private readonly IObjectConfigurationDialogService _objectConfigurationDialogService;
    private readonly IObjectValueSerializer _objectValueSerializer;
    private readonly IObjectValueDeserializer _objectValueDeserializer;
    private readonly IDispatcherWrapper _dispatcherWrapper;
    private readonly IORiN3ConfiguratorMessageBoxService _messageBoxService;
    private readonly IORiN3ConfiguratorBusyDialogService _busyDialogService;
    private readonly int _timeoutMilliseconds;

    /// <summary>
    /// Initializes a new instance of the <see cref="ExecuteTabViewModel{T}"/> class.
    /// </summary>
    /// <param name="messenger">The messenger used to receive and send messages between objects that don't reference each other.</param>
    /// <param name="orin3Container">The <see cref="IORiN3Container"/> for accessing ORiN3 objects created from <see cref="ORiN3.ProviderData"/> contained in this instance.</param>
    /// <param name="objectConfigurationDialogService">The <see cref="IObjectConfigurationDialogService"/> to use.</param>
    /// <param name="objectValueSerializer">The <see cref="IObjectValueSerializer"/> used to serialize objects.</param>
    /// <param name="objectValueDeserializer">The <see cref="IObjectValueDeserializer"/> used to deserialize the serialized object.</param>
    /// <param name="id">The <see cref="Id{T}"/> to uniquely identify ORiN3 object being edited by this instance.</param>
    /// <param name="dispatcherWrapper">The <see cref="IDispatcherWrapper"/> to invoke an action on a thread for running the dispatcher.</param>
    /// <param name="messageBoxService">The <see cref="IORiN3ConfiguratorMessageBoxService"/> for showing a <see cref="MessageBoxDialog"/> dialog with a specified message and icon information.</param>
    /// <param name="busyDialogService">The <see cref="IORiN3ConfiguratorBusyDialogService"/> for showing a dialog box that displays a spinning animation by executing a task.</param>
    /// <param name="configuration">The <see cref="IConfiguration"/> for key-value pair with hierarchical configuration data.</param>
    public ExecuteTabViewModel(
        IMessenger messenger,
        IORiN3Container<IORiN3Object> orin3Container,
        IObjectConfigurationDialogService objectConfigurationDialogService,
        IObjectValueSerializer objectValueSerializer,
        IObjectValueDeserializer objectValueDeserializer,
        IId<T> id,
        IDispatcherWrapper dispatcherWrapper,
        IORiN3ConfiguratorMessageBoxService messageBoxService,
        IORiN3ConfiguratorBusyDialogService busyDialogService,
        IConfiguration configuration) : base(messenger)
    {
        _orin3Container = orin3Container;
        _objectConfigurationDialogService = objectConfigurationDialogService;
        _objectValueSerializer = objectValueSerializer;
        _objectValueDeserializer = objectValueDeserializer;
        ORiN3ObjectId = id;
        _dispatcherWrapper = dispatcherWrapper;
        _messageBoxService = messageBoxService;

        // This subscription keeps the Add command's state in step with the parameter count. It is
        // removed again in Dispose.
        Parameters.CollectionChanged += OnParametersCollectionChanged;
        // This captures the container's attached state at construction time.
        AttachCanEdit = _orin3Container.Attached;

        // The configured key wins when present; if it is missing or empty the default is 300,000
        // ms, which is five minutes.
        _timeoutMilliseconds = configuration.GetValue<int?>("Application:TimeoutMilliseconds:Default") ?? 300_000;
        _busyDialogService = busyDialogService;
    }

    public void Receive(ObjectAttachedMessage<T> message) => this.OnReceived(message.Id, _dispatcherWrapper, () => AttachCanEdit = _orin3Container.Attached);

    public void Receive(ObjectDetachedMessage<T> message) => this.OnReceived(message.Id, _dispatcherWrapper, () => AttachCanEdit = false);

    /// <inheritdoc />
    public bool Initialized => true;

    /// <inheritdoc />
    public IId<T> ORiN3ObjectId { get; }

    /// <summary>
    /// Gets a set of <see cref="Parameter"/> objects in accordance with a specific object that can have data key and value.
    /// </summary>
    /// <value>
    /// A <see cref="ObservableCollection{T}"/> of <see cref="Parameter"/> objects.
    /// </value>
    public ObservableCollection<Parameter> Parameters { get; } = new ObservableCollection<Parameter>();

    /// <summary>
    /// Gets a collection of <see cref="Parameter"/> items after EXECUTE command was executed.
    /// </summary>
    /// <value>
    /// A <see cref="ObservableCollection{T}"/> of <see cref="Parameter"/>s.
    /// </value>
    public ObservableCollection<Parameter> Results { get; } = new ObservableCollection<Parameter>();

    /// <summary>
    /// Gets a collection of the field members of the ORiN3 value types.
    /// </summary>
    public IEnumerable<ORiN3ValueType> ORiN3ValueTypes { get; } = typeof(ORiN3ValueType).GetFields(BindingFlags.Static | BindingFlags.Public)
        .OrderBy(f => f.GetCustomAttribute<DisplayAttribute>()?.Order ?? int.MaxValue)
        .Select(f => (f?.GetValue(null) as ORiN3ValueType?) ?? default);

    /// <summary>
    /// Gets a value indicating whether <see cref="SelectedResult"/>, which indicates a <see cref="Parameter"/> selected from the command execution results, is not equal to <see langword="null"/>.
    /// </summary>
    /// <returns>
    /// <see langword="true"/> if <see cref="SelectedResult"/> is not equal to <see langword="null"/>; otherwise, <see langword="false"/>.
    /// </returns>
    public bool CanCopy => SelectedResult is not null;

    /// <summary>
    /// Gets or sets a value indicating whether a command has arguments.
    /// </summary>
    /// <value>
    /// <see langword="true"/> if the command has arguments; otherwise, <see langword="false"/>.
    /// </value>
    [ObservableProperty]
    [NotifyCanExecuteChangedFor(nameof(ExecuteCommand))]
    [NotifyCanExecuteChangedFor(nameof(AddParameterCommand))]
    [NotifyCanExecuteChangedFor(nameof(RemoveParameterCommand))]
    protected bool _withArgument;

    /// <summary>
    /// Gets or sets the command to execute.
    /// </summary>
    /// <value>
    /// String representing COMMAND.
    /// </value>
    [ObservableProperty]
    [NotifyCanExecuteChangedFor(nameof(ExecuteCommand))]
    protected string _command = string.Empty;

    /// <summary>
    /// Gets or sets a view model for a parameter of the EXECUTE command selected.
    /// </summary>
    /// <value>
    /// A <see cref="Parameter"/> object.
    /// </value>
    [ObservableProperty]
    [NotifyCanExecuteChangedFor(nameof(RemoveParameterCommand))]
    private Parameter _selected;

    /// <summary>
    /// Gets or sets a <see cref="Parameter"/> selected from the command execution results.
    /// </summary>
    /// <value>
    /// Returns a <see cref="Parameter"/> object if successful; <see langword="null"/> otherwise.
    /// </value>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(CanCopy))]
    private Parameter _selectedResult;

    private bool _disposed;

    [ObservableProperty]
    private bool _attachCanEdit;

    /// <summary>
    /// Checks if a command can be executed.
    /// </summary>
    /// <returns>
    /// <see langword="true"/> if the command can be executed; otherwise, <see langword="false"/>.
    /// </returns>
    private bool CanExecute()
    {
        // Nothing can run unless an object is attached to the container.
        if (_orin3Container.Attached)
        {
            if (!string.IsNullOrWhiteSpace(Command))
            {
                if (WithArgument)
                {
                    // When arguments are enabled, at least one parameter is required and none may
                    // be flagged in error. An empty list disables execution even though it would
                    // be valid input.
                    return Parameters.All(it => !it.HasError) && Parameters.Count > 0;
                }
                else
                {
                    return true;
                }
            }

            return false;
        }

        return false;
    }

    /// <summary>
    /// Checks if a parameter can be added.
    /// </summary>
    /// <returns>
    /// <see langword="true"/> if a parameter can be added; otherwise, <see langword="false"/>.
    /// </returns>
    private bool CanAdd() => WithArgument && Parameters.Count < 50;

    /// <summary>
    /// Checks if the selected parameter can be removed.
    /// </summary>
    /// <returns>
    /// <see langword="true"/> if a <see cref="Selected"/> parameter can be removed; otherwise, <see langword="false"/>.
    /// </returns>
    private bool CanRemove() => WithArgument && Selected is not null;

    /// <summary>
    /// Any add, remove or reset of Parameters is routed here.
    /// </summary>
    private void OnParametersCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => OnParametersChanged();

    [RelayCommand(CanExecute = nameof(CanExecute))]
    private void Execute()
    {
        // Previous results are cleared first, so a failed or aborted run leaves the list empty
        // rather than showing stale output.
        Results.Clear();

        // The attached object is read once before the dialog starts, and that same object is used
        // for the whole run.
        var obj = _orin3Container.Object;

        var result = _busyDialogService.Show(async token =>
        {
            IDictionary<string, object> results;

            if (WithArgument)
            {
                // Each parameter's text value is turned into a typed object by its chosen value
                // type. ToDictionary throws on a repeated key, so this path relies on CanExecute
                // having blocked any run while a parameter still has an error.
                // ConfigureAwait(true) resumes on the captured context, so the results below are
                // added on the thread that started the run.
                results = await ((IExecutable)obj).ExecuteAsync(Command, Parameters.ToDictionary(it => it.Key, it => _objectValueDeserializer.ToObject(it.ValueType, it.Value)), token)
                    .ConfigureAwait(true);
            }
            else
            {
                results = await ((IExecutable)obj).ExecuteAsync(Command, token).ConfigureAwait(true);
            }

            // Each returned value is serialized back into a type and text pair, so results display
            // and bind the same way as input parameters.
            var parameters = results
                .ToDictionary(it => it.Key, it => _objectValueSerializer.FromObject(it.Value))
                .Select(it => new Parameter(OnParameterPropertyChanged) { Key = it.Key, ValueType = it.Value.Type, Value = it.Value.Value });

            Results.AddRange(parameters);
        }, false, null);

        // On failure the busy dialog returns Abort and carries the thrown exception in its
        // parameters. That exception is shown to the user instead of being rethrown.
        if (result.Result == ButtonResult.Abort)
        {
            var e = result.Parameters.GetData<Exception>();
            _messageBoxService.ShowError(Resources.Message_FailedToExecuteCommand, e);
        }
    }

    /// <summary>
    /// Adds a new <see cref="Parameter"/>.
    /// </summary>
    [RelayCommand(CanExecute = nameof(CanAdd))]
    private void AddParameter()
    {
        // A new parameter starts with an empty key and is selected immediately, so the user can
        // edit it without clicking it first.
        Parameters.Add(new Parameter(OnParameterPropertyChanged) { Key = string.Empty });
        Selected = Parameters.Last();

        // A change in the parameter count can change whether execution is allowed, so the Execute
        // command's state is refreshed here.
        ExecuteCommand.NotifyCanExecuteChanged();
    }

    /// <summary>
    /// Removes the currently selected <see cref="Parameter"/>.
    /// </summary>
    [RelayCommand(CanExecute = nameof(CanRemove))]
    private void RemoveParameter()
    {
        var oldIndex = Parameters.IndexOf(Selected);

        Parameters.Remove(Selected);

        // Selection stays at the removed position where possible. For example, removing index 2 of
        // 5 items selects the item now at index 2. Removing the last item selects the new last
        // item, and emptying the list clears the selection.
        if (oldIndex < Parameters.Count)
        {
            Selected = Parameters[oldIndex];
        }
        else if (Parameters.Count > 0)
        {
            Selected = Parameters.Last();
        }
        else
        {
            Selected = null!;
        }

        // Duplicate flags must be recomputed because removing one of a pair of equal keys makes
        // the remaining one unique.
        CheckExistingParameters();

        ExecuteCommand.NotifyCanExecuteChanged();
    }

    /// <summary>
    /// Checks for duplicate parameters and update the error status of each parameter according to the result.
    /// </summary>
    private void CheckExistingParameters()
    {
        foreach (Parameter parameter in Parameters)
        {
            // Key comparison is ordinal and case-sensitive, so "Speed" and "speed" are not treated
            // as duplicates.
            var isDuplicated = Parameters.Except([parameter]).Any(x => x.Key == parameter.Key);
            parameter.HasError = string.IsNullOrWhiteSpace(parameter.Key)
                || isDuplicated
                || !_objectValueDeserializer.TryToObject(parameter.ValueType, parameter.Value, out _);
        }
    }

    [RelayCommand]
    private void EditORiN3ObjectArray()
    {
        // The selected value is replaced only when the editor dialog confirms. A cancelled dialog
        // leaves the value untouched.
        if (_objectConfigurationDialogService.ShowORiN3ObjectArrayEditorDialog(Selected.Value, out var newValue))
        {
            Selected.Value = newValue;
        }
    }

    /// <summary>
    /// Invoked when the parameter property (such as param name, type, value, etc.) of the command has changed.
    /// </summary>
    private void OnParameterPropertyChanged()
    {
        foreach (var it in Parameters)
        {
            // A parameter is in error when its key is blank or whitespace, when its key is not
            // unique among all parameters, or when its value cannot be converted to its selected
            // type. For example, two parameters keyed "speed" are both flagged.
            it.HasError = string.IsNullOrWhiteSpace(it.Key)
                || Parameters.Count(x => x.Key == it.Key) != 1
                || !_objectValueDeserializer.TryToObject(it.ValueType, it.Value, out _);
        }

        // The error flags above feed CanExecute, so the Execute command is re-evaluated after
        // every parameter edit.
        ExecuteCommand.NotifyCanExecuteChanged();
    }

    /// <summary>
    /// Invoked when the collection of a parameter for the command changes.
    /// </summary>
    private void OnParametersChanged() => AddParameterCommand.NotifyCanExecuteChanged();

    protected virtual void Dispose(bool disposing)
    {
        if (_disposed)
        {
            return;
        }

        // Managed handlers are touched only on an explicit Dispose, never from the finalizer.
        if (disposing)
        {
            if (Parameters is not null)
            {
                // Detaching the handler ensures collection changes after disposal no longer reach
                // this instance.
                Parameters.CollectionChanged -= OnParametersCollectionChanged;
            }
        }

        _disposed = true;
    }

    /// <summary>
    /// The finalizer passes false, so only the disposed flag is set.
    /// </summary>
    ~ExecuteTabViewModel() => Dispose(false);

    public void Dispose()
    {
        Dispose(true);
        // After an explicit Dispose, the finalizer has nothing left to do.
        GC.SuppressFinalize(this);
    }
}
