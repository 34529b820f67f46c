/*
 * Holds an ordered list of monitoring groups and a creation timestamp, and ties each group's
 * lifetime to the vault. Removing a group, replacing the list, or disposing the vault disposes the
 * affected groups. Groups made by the vault's own factory methods share its messenger and word
 * database service, but they are not added to the list; the caller must add or insert them
 * afterward. Disposal follows the standard pattern, and the finalizer only marks the vault as
 * disposed.
 */
using CommunityToolkit.Mvvm.Messaging;
using Design.ORiN3.Configurator.Model.Data.Project.Monitoring.Data;
using Design.ORiN3.Configurator.Model.Data.Project.WordDB;

namespace ORiN3.Configurator.Model.Data.Project.Monitoring.Data;

internal class MonitoringDataVault : IMonitoringDataVault
{
    private readonly IWordDBService _wordDBService;
    private readonly IMessenger _messenger;
    /// <summary>
    /// Keeps the order in which groups were added or inserted; duplicate entries are not rejected.
    /// </summary>
    private readonly List<IMonitoringGroup> _monitoringGroups = new();
    private bool _disposedValue;

    /// <summary>
    /// Defaults to UTC now at construction. The restoring constructor and SetCreatedDateTime
    /// overwrite it with whatever value and kind the caller passes.
    /// </summary>
    public DateTime CreatedDateTime { get; private set; } = DateTime.UtcNow;

    public MonitoringDataVault(IMessenger messenger, IWordDBService wordDBService)
    {
        _wordDBService = wordDBService;
        _messenger = messenger;
    }

    public MonitoringDataVault(IMessenger messenger, IWordDBService wordDBService, DateTime createdDateTime, IReadOnlyCollection<IMonitoringGroup> monitoringGroups)
    {
        _monitoringGroups.AddRange(monitoringGroups);
        CreatedDateTime = createdDateTime;
        _wordDBService = wordDBService;
        _messenger = messenger;
    }

    public IReadOnlyCollection<IMonitoringGroup> MonitoringGroups => _monitoringGroups;

    public void SetCreatedDateTime(DateTime dateTime)
    {
        CreatedDateTime = dateTime;
    }

    /// <summary>
    /// Groups present in both the old and new lists survive; only old groups missing from the new
    /// list are disposed. For example, old [A, B] and new [B, C] disposes A and leaves [B, C].
    /// </summary>
    public void SetMonitoringGroups(IReadOnlyCollection<IMonitoringGroup> monitoringGroups)
    {
        // The incoming collection is copied first because it may be this vault's own list,
        // returned by MonitoringGroups. Without the copy, Clear would empty it before AddRange
        // runs.
        var newGroups = new List<IMonitoringGroup>(monitoringGroups);

        // 消去
        foreach (var monitoringGroup in _monitoringGroups)
        {
            // Matching is by reference, so a different instance with the same id still counts as
            // absent and is disposed.
            if (!newGroups.Exists(g => ReferenceEquals(g, monitoringGroup)))
            {
                monitoringGroup.Dispose();
            }
        }
        _monitoringGroups.Clear();

        _monitoringGroups.AddRange(newGroups);
    }

    public void AddMonitoringGroup(IMonitoringGroup monitoringGroup)
    {
        _monitoringGroups.Add(monitoringGroup);
    }

    public void InsertMonitoringGroup(int index, IMonitoringGroup monitoringGroup)
    {
        _monitoringGroups.Insert(index, monitoringGroup);
    }

    /// <summary>
    /// The group is disposed even when it is not in the list, because the result of Remove is not
    /// checked.
    /// </summary>
    public void RemoveMonitoringGroup(IMonitoringGroup monitoringGroup)
    {
        monitoringGroup.Dispose();
        _monitoringGroups.Remove(monitoringGroup);
    }

    public void RemoveMonitoringGroup(IMonitoringGroupId monitoringGroupId)
    {
        // SingleOrDefault throws if more than one group has this id; an unknown id leaves the list
        // unchanged.
        var monitoringGroup = _monitoringGroups.SingleOrDefault(d => d.Id.Equals(monitoringGroupId));
        if (monitoringGroup != null)
        {
            monitoringGroup.Dispose();
            _monitoringGroups.Remove(monitoringGroup);
        }
    }

    /// <summary>
    /// Generates a fresh random id; the new group is returned but not added to the vault.
    /// </summary>
    public IMonitoringGroup CreateMonitoringGroup(int index)
    {
        return new MonitoringGroup(_messenger, _wordDBService, new MonitoringGroupId(Guid.NewGuid()), index);
    }

    public IMonitoringGroupId CreateMonitoringGroupId(Guid guid)
    {
        return new MonitoringGroupId(guid);
    }

    public IMonitoringGroup CreateMonitoringGroup(IMonitoringGroupId id, int index)
    {
        return new MonitoringGroup(_messenger, _wordDBService, id, index);
    }

    /// <summary>
    /// Groups are touched only when disposing is true, so the finalizer path never calls into other
    /// objects. The flag makes repeated calls no-ops.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
        if (!_disposedValue)
        {
            if (disposing)
            {
                foreach (var item in _monitoringGroups)
                {
                    item.Dispose();
                }
                _monitoringGroups.Clear();
            }

            _disposedValue = true;
        }
    }

    ~MonitoringDataVault()
    {
        Dispose(disposing: false);
    }

    public void Dispose()
    {
        // このコードを変更しないでください。クリーンアップ コードを 'Dispose(bool disposing)' メソッドに記述します
        Dispose(disposing: true);
        // Suppresses the finalizer once the groups have been released explicitly.
        GC.SuppressFinalize(this);
    }
}
