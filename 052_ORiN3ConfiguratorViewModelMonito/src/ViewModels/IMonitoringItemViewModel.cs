/*
 * Declares the monitoring status values and the contract each monitoring row meets. The grid
 * behavior reads IsReadOnly and Name and writes IsEditing and DisplayName.
 */
using System;
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Data.Project.Monitoring.Data;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;

namespace ORiN3.Configurator.ViewModel.Monitor.ViewModels;

public enum MonitoringStatus
{
    None,
    UnknownItem,
    NotWork,
    NotWatch,
    Ok,
    Error,
}

public interface IMonitoringItemViewModel
{
    IMonitoringTargetId Id { get; }

    string Name { get; set; }

    string DisplayName { get; set; }

    string Value { get; set; }

    string Type { get; set; }

    string ValueType { get; set; }

    MonitoringStatus Status { get; set; }

    string Comment { get; set; }

    bool HasError { get; set; }

    /// <summary>
    /// Set by the grid behavior while a cell of this row is being edited, and cleared when the edit
    /// ends, whether committed or cancelled.
    /// </summary>
    bool IsEditing { get; set; }

    bool IsReadOnly { get; }

    IId<IORiN3VariableData> VariableId { get; }

    bool Updated { get; set; }

    DateTime? UpdateTime { get; set; }

    void UpdateName(string name, string type, string valueType);

    void Close();
}
