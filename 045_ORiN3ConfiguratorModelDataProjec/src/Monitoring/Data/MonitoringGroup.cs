/*
 * Holds an ordered list of monitoring targets with the group's sampling settings, and owns those
 * targets. CreateMonitoringTarget only builds a target; the caller must pass it to
 * AddMonitoringTarget to put it in the group. Both RemoveMonitoringTarget overloads and Dispose
 * call Dispose on the targets they drop. The messenger and word DB service given to the group are
 * handed on unchanged to every target it creates.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using CommunityToolkit.Mvvm.Messaging;
using Design.ORiN3.Configurator.Model.Data.Project.Monitoring.Data;
using Design.ORiN3.Configurator.Model.Data.Project.WordDB;

namespace ORiN3.Configurator.Model.Data.Project.Monitoring.Data;

internal class MonitoringGroup : IMonitoringGroup
{
    private readonly List<IMonitoringTarget> _monitoringTargets = new List<IMonitoringTarget>();
    private readonly IMessenger _messenger;
    private readonly IWordDBService _wordDBService;

    public IMonitoringGroupId Id { get; }
    public int Index { get; }
    public IReadOnlyCollection<IMonitoringTarget> MonitoringTargets => _monitoringTargets;

    /// <summary>
    /// Defaults used here: auto sampling on, interval 1000, and no targets.
    /// </summary>
    public MonitoringGroup(IMessenger messenger, IWordDBService wordDBService, IMonitoringGroupId id, int index)
        : this(messenger, wordDBService, id, index, true, 1000, Array.Empty<IMonitoringTarget>()) { }
    /// <summary>
    /// AddRange copies the given targets into the group's own list, so later changes to the passed
    /// collection are not seen, but the group still disposes these targets when it is disposed.
    /// </summary>
    public MonitoringGroup(IMessenger messenger, IWordDBService wordDBService, IMonitoringGroupId id, int index, bool autoSampling, int interval, IReadOnlyCollection<IMonitoringTarget> monitoringTargets)
    {
        _messenger = messenger;
        _wordDBService = wordDBService;
        Id = id;
        Index = index;
        AutoSampling = autoSampling;
        Interval = interval;
        _monitoringTargets.AddRange(monitoringTargets);
    }

    /// <summary>
    /// Every constructor overwrites these initial values, because both assign AutoSampling and
    /// Interval.
    /// </summary>
    public bool AutoSampling { get; private set; } = true;
    public int Interval { get; private set; } = 1000;

    public void SetAutoSampling(bool autoSampling)
    {
        AutoSampling = autoSampling;
    }
    public void SetInterval(int interval)
    {
        Interval = interval;
    }
    /// <summary>
    /// There is no duplicate check, so adding the same target twice leaves two entries.
    /// </summary>
    public void AddMonitoringTarget(IMonitoringTarget monitoringTarget)
    {
        _monitoringTargets.Add(monitoringTarget);
    }
    /// <summary>
    /// Dispose runs even when the target was not in the list and Remove found nothing.
    /// </summary>
    public void RemoveMonitoringTarget(IMonitoringTarget monitoringTarget)
    {
        _monitoringTargets.Remove(monitoringTarget);
        monitoringTarget.Dispose();
    }
    public void RemoveMonitoringTarget(IMonitoringTargetId monitoringTargetId)
    {
        // SingleOrDefault throws InvalidOperationException if two targets have equal Ids; if none
        // matches, the group is left unchanged.
        var target = _monitoringTargets.SingleOrDefault(d => d.Id.Equals(monitoringTargetId));
        if(target is not null)
        {
            _monitoringTargets.Remove(target);
            target.Dispose();
        }
    }

    public IMonitoringTarget CreateMonitoringTarget(string name)
    {
        return new MonitoringTarget(_messenger, _wordDBService, new MonitoringTargetId(Guid.NewGuid()), name);
    }

    private bool _disposedValue;

    protected virtual void Dispose(bool disposing)
    {
        // The flag makes repeated calls do nothing. Targets are disposed only when disposing is
        // true, because the finalizer path must not reach other managed objects.
        if (!_disposedValue)
        {
            if (disposing)
            {
                foreach(var target in _monitoringTargets)
                {
                    target.Dispose();
                }
                _monitoringTargets.Clear();
            }
            _disposedValue = true;
        }
    }

    ~MonitoringGroup()
    {
        Dispose(false);
    }

    public void Dispose()
    {
        Dispose(disposing: true);
        GC.SuppressFinalize(this);
    }
}
