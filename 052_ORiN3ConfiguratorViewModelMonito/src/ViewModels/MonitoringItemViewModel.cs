/*
 * Represents one monitored item row and keeps it tied to a project variable by looking up its name
 * in the word database. A name change, either from a monitoring-target message or a word-database
 * update, runs NameChangedCore. That method withdraws the old variable, clears the shown details,
 * and resolves the name to exactly one variable and its root object. On success it announces the
 * new variable and fills in type, value type, comment and display name. VariableId carries the
 * resolved variable between these steps and the messages they send.
 */
using System.Diagnostics.CodeAnalysis;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using ORiN3.Configurator.ViewModel.Monitor.Messages;
using Design.ORiN3.Configurator.Core.Base;
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Data.Project.Monitoring.Data;
using Design.ORiN3.Configurator.Model.Data.Project.Monitoring.Messages;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.Project;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Messages.ORiN3Objects;
using Design.ORiN3.Configurator.Model.Data.Project.WordDB;

namespace ORiN3.Configurator.ViewModel.Monitor.ViewModels;

public partial class MonitoringItemViewModel
    : ObservableRecipientBase,
        IMonitoringItemViewModel,
        IRecipient<VariableValueTypeChangedMessage>,
        IRecipient<MonitoringTargetNameChangedMessage>,
        IRecipient<WordDBUpdatedMessage>
{
    [ObservableProperty]
    MonitoringStatus _status;

    [ObservableProperty]
    bool _hasError;

    [ObservableProperty]
    bool _updated;

    [ObservableProperty]
    DateTime? _updateTime;

    readonly IProjectsVault _projectsVault;
    readonly IWordDBService _wordDBService;
    readonly IMonitoringTarget _monitoringTarget;

    [ObservableProperty]
    string _name = string.Empty;

    [ObservableProperty]
    string _value = string.Empty;

    [ObservableProperty]
    string _type = string.Empty;

    [ObservableProperty]
    string _valueType = string.Empty;

    [ObservableProperty]
    string _comment = string.Empty;

    [ObservableProperty]
    string _displayName = string.Empty;

    /// <summary>
    /// The generated Name setter runs OnNameChanged only when the value differs from the empty
    /// initial name, so a non-empty target name is written back to the target here.
    /// </summary>
    public MonitoringItemViewModel(IMessenger messenger, IProjectsVault projectsVault, IWordDBService wordDBService, IMonitoringTarget monitoringTarget)
        : base(messenger)
    {
        _projectsVault = projectsVault;
        _wordDBService = wordDBService;
        _monitoringTarget = monitoringTarget;
        Name = monitoringTarget.Name;
    }

    public IMonitoringTargetId Id => _monitoringTarget.Id;

    /// <summary>
    /// Null until NameChangedCore first runs. After that it holds either the resolved variable's id
    /// or a placeholder built from Guid.Empty.
    /// </summary>
    public IId<IORiN3VariableData> VariableId { get; private set; }

    public bool IsEditing { get; set; }

    public bool IsReadOnly => false;

    /// <summary>
    /// Goes through the generated setters, so each change raises PropertyChanged, and a new name
    /// also reaches the target through OnNameChanged.
    /// </summary>
    public void UpdateName(string name, string type, string valueType)
    {
        this.Name = name;
        this.Type = type;
        this.ValueType = valueType;
    }

    async Task NameChangedCore(string value)
    {
        // Writes the backing field directly so OnNameChanged does not push the name to the target
        // yet. The target is renamed below only after the name resolves.
        if (value != Name)
        {
            _name = value;
            OnPropertyChanged(nameof(Name));
        }

        // Single() throws unless the vault holds exactly one workspace.
        var workspace = _projectsVault.GetWorkspaces().Single();
        var orin3 = _projectsVault.GetORiN3Objects(workspace.Id);

        // Tells listeners to drop the previous variable before the id is replaced. On the first
        // call VariableId is null, so nothing is sent.
        if (VariableId != null)
        {
            Messenger.Send(new MonitoringItemRemovedMessage(VariableId));
        }

        Type = string.Empty;
        ValueType = string.Empty;
        Value = string.Empty;
        Updated = false;
        Comment = string.Empty;
        VariableId = orin3.CreateVariableId(Guid.Empty);

        var result = await GetVariableDataAsync().ConfigureAwait(true);
        // Unresolved names show as typed and mark the item UnknownItem, with its details left
        // empty.
        if (result is null)
        {
            DisplayName = value;
            Status = MonitoringStatus.UnknownItem;
            return;
        }

        var (variable, rootObjectid) = result;
        Type = variable.Type;
        ValueType = variable.ValueType.ToString();
        VariableId = variable.Id;
        Comment = variable.Comment;
        // Only an unset or unknown status is promoted. Any other status survives a rename or
        // word-database refresh.
        if (Status == MonitoringStatus.UnknownItem || Status == MonitoringStatus.None) // 未設定
        {
            Status = MonitoringStatus.NotWatch; // 未監視
            _monitoringTarget.SetName(value);
        }



        Messenger.Send<MonitoringItemAddedMessage>(new MonitoringItemAddedMessage(rootObjectid, VariableId, value));
        // For example, variable "Speed" resolved from the name "Spd" shows as "Speed (Spd)".
        DisplayName = variable.Name + " (" + value + ")";
    }

    /// <summary>
    /// Returns null when the name matches no variable entry or several, or when the variable has no
    /// root-object parent. It reads the current Name, which NameChangedCore has already updated.
    /// </summary>
    async Task<GetVariableDataResult?> GetVariableDataAsync()
    {
        var idAndAttributes = (await _wordDBService.FindIdAndAttributeByNameAsync(Name).ConfigureAwait(true))
            .Where(static (variableData) => variableData.Attribute == NodeAttributeType.Variable)
            .ToArray();
        if (idAndAttributes.Length != 1)
        {
            return null;
        }
        var idAndAttribute = idAndAttributes.Single();
        if (idAndAttribute.Attribute != NodeAttributeType.Variable)
        {
            return null;
        }
        var workspace = _projectsVault.GetWorkspaces().Single();
        var orin3 = _projectsVault.GetORiN3Objects(workspace.Id);

        // Guid.Parse throws if the stored id is not a GUID.
        var variableId = orin3.CreateVariableId(Guid.Parse(idAndAttribute.Id));
        var variable = orin3.GetORiN3Variable(variableId);

        // SingleOrDefault throws if more than one root-object parent is found. Attribute is
        // compared against the enum member's name as text.
        var objectData = (await _wordDBService.FindParentIdAndAttributesByChildIdAndAttribute(idAndAttribute.Id, NodeAttributeType.Variable).ConfigureAwait(true))
            .SingleOrDefault(idInfo => idInfo.Attribute == nameof(NodeAttributeType.RootObject));
        if (objectData is null)
        {
            return null;
        }

        var rootObjectId = orin3.CreateRootObjectId(Guid.Parse(objectData.Id));
        return new GetVariableDataResult(variable, rootObjectId);
    }

    // IRecipient<VariableValueTypeChangedMessage>
    public async void Receive(VariableValueTypeChangedMessage message)
    {
        // Re-resolves the whole lookup and only refreshes ValueType, or clears it if the name no
        // longer resolves.
        var result = await GetVariableDataAsync().ConfigureAwait(false);
        ValueType = result?.Variable.ValueType.ToString() ?? string.Empty;
    }

    // IRecipient<MonitoringTargetNameChangedMessage>
    public async void Receive(MonitoringTargetNameChangedMessage message)
    {
        // Every item receives this message, so only the one whose target id matches reacts.
        if (message.Id.Equals(Id))
        {
            await NameChangedCore(message.Name).ConfigureAwait(true);
        }
    }

    // IRecipient<WordDBUpdatedMessage>
    public async void Receive(WordDBUpdatedMessage message)
    {
        // Re-resolves the current name so its details follow changes in the word database.
        await NameChangedCore(Name).ConfigureAwait(true);
    }

    public void Close()
    {
        IsActive = false;
    }

    /// <summary>
    /// Generated hook that runs after the Name setter changes the value, keeping the monitoring
    /// target's name in step.
    /// </summary>
    partial void OnNameChanged(string value)
    {
        _monitoringTarget.SetName(value);
    }

    private record GetVariableDataResult(IORiN3VariableData Variable, IId<IORiN3RootObjectData> RootObjectId);
}
