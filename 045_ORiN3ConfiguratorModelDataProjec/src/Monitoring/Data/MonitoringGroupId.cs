/*
 * Identifies a monitoring group by a wrapped Guid. The parameterless constructor creates a fresh
 * Guid, Empty wraps Guid.Empty, and ToString returns the Guid's text.
 */
using System;

using Design.ORiN3.Configurator.Model.Data.Project.Monitoring.Data;

namespace ORiN3.Configurator.Model.Data.Project.Monitoring.Data;

public readonly struct MonitoringGroupId : IMonitoringGroupId
{
    private readonly Guid _guid;

    public MonitoringGroupId(Guid id)
    {
        _guid = id;
    }
    public MonitoringGroupId() : this(Guid.NewGuid()) { }

    public bool Equals(IMonitoringGroupId? other)
    {
        // Another implementation of IMonitoringGroupId never compares equal, even if it holds the
        // same Guid.
        if (other is null || GetType() != other.GetType())
        {
            return false;
        }
        var v = (MonitoringGroupId)other;
        return _guid == v._guid;
    }
    public override string ToString() => _guid.ToString();

    public static readonly MonitoringGroupId Empty = new MonitoringGroupId(Guid.Empty);
}
