/*
 * Builds the monitoring data objects: vaults, groups and targets. It hands the messenger and word
 * database service received at construction to every object it creates, so callers never pass
 * those dependencies themselves. Guids given for groups and targets are wrapped in their typed id
 * structs before the objects are built.
 */
using CommunityToolkit.Mvvm.Messaging;
using Design.ORiN3.Configurator.Model.Data.Project.Monitoring.Data;
using Design.ORiN3.Configurator.Model.Data.Project.WordDB;

namespace ORiN3.Configurator.Model.Data.Project.Monitoring.Data;

/// <summary>
/// <see cref="IMonitoringDataVault"/> を作成する機能を提供します。
/// </summary>
public class MonitoringDataCreator : IMonitoringDataCreator
{
    private readonly IWordDBService _wordDBService;
    private readonly IMessenger _messenger;

    public MonitoringDataCreator(IMessenger messenger, IWordDBService wordDBService)
    {
        _messenger = messenger;
        _wordDBService = wordDBService;
    }

    /// <summary>
    /// Returns an empty vault whose creation time is the UTC clock reading taken when the vault is
    /// constructed.
    /// </summary>
    public IMonitoringDataVault CreateMonitoringData()
    {
        return new MonitoringDataVault(_messenger, _wordDBService);
    }

    /// <summary>
    /// Restores a vault from saved state. The given groups are copied into the vault, which
    /// disposes them when they are removed or when the vault is disposed.
    /// </summary>
    public IMonitoringDataVault CreateMonitoringData(DateTime createdDateTime, IReadOnlyCollection<IMonitoringGroup> monitoringGroups)
    {
        return new MonitoringDataVault(_messenger, _wordDBService, createdDateTime, monitoringGroups);
    }

    public IMonitoringGroup CreateMonitoringGroup(Guid id, int index, bool autoSampling, int interval, IReadOnlyCollection<IMonitoringTarget> monitoringTargets)
    {
        // The group's targets are passed through as given, and index is used without any range
        // check.
        return new MonitoringGroup(_messenger, _wordDBService, new MonitoringGroupId(id), index, autoSampling, interval, monitoringTargets);
    }

    public IMonitoringTarget CreateMonitoringTarget(Guid id, string name)
    {
        return new MonitoringTarget(_messenger, _wordDBService, new MonitoringTargetId(id), name);
    }
}
