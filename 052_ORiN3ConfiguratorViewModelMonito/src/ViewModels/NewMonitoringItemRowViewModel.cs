/*
 * Acts as the editable blank row where a new monitored item's name is typed. Setting Name calls
 * the callback given at construction. Members tied to a real monitoring target either throw
 * NotSupportedException or return fixed values. Init clears the row and notifies bindings without
 * triggering the callback.
 */
using System.ComponentModel;
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Data.Project.Monitoring.Data;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;

namespace ORiN3.Configurator.ViewModel.Monitor.ViewModels;

class NewMonitoringItemRowViewModel : IMonitoringItemViewModel, INotifyPropertyChanged
{
    public string Value { get; set; }

    public string Type { get; set; }

    public string ValueType { get; set; }

    public MonitoringStatus Status { get; set; }

    public string Comment { get; set; }

    public bool HasError { get; set; }

    public bool IsEditing { get; set; }

    public bool IsReadOnly => true;

    string _name;
    /// <summary>
    /// The setter raises no PropertyChanged and calls the callback on every assignment, even when
    /// the same name is set again.
    /// </summary>
    public string Name
    {
        get => _name;
        set
        {
            _name = value;
            _itemNameCommitted();
        }
    }

    public event PropertyChangedEventHandler PropertyChanged;

    public string DisplayName { get; set; }

    /// <summary>
    /// The row has no monitoring target, so its id cannot be read.
    /// </summary>
    public IMonitoringTargetId Id => throw new NotSupportedException();

    public bool Updated
    {
        get => false;
        set => throw new NotSupportedException();
    }

    public DateTime? UpdateTime { get; set; }

    /// <summary>
    /// The row never refers to a variable.
    /// </summary>
    public IId<IORiN3VariableData> VariableId => null;

    readonly Action _itemNameCommitted;

    /// <summary>
    /// The callback runs whenever a name is typed into the row.
    /// </summary>
    public NewMonitoringItemRowViewModel(Action itemNameCommitted)
    {
        _itemNameCommitted = itemNameCommitted;
    }

    /// <summary>
    /// Clears the backing field rather than using the Name setter, so the callback is not run while
    /// the row resets.
    /// </summary>
    internal void Init()
    {
        _name = string.Empty;
        DisplayName = string.Empty;
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Name)));
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(DisplayName)));
    }

    /// <summary>
    /// Unsupported because the row has no resolved variable to describe.
    /// </summary>
    public void UpdateName(string name, string type, string valueType)
    {
        throw new NotSupportedException();
    }

    public void Close()
    {
    }
}
