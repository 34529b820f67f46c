/*
 * Identifies a monitoring target by a wrapped Guid. The parameterless constructor creates a fresh
 * Guid, Empty wraps Guid.Empty, and ToString returns the Guid's text.
 */
using System;

using Design.ORiN3.Configurator.Model.Data.Project.Monitoring.Data;

namespace ORiN3.Configurator.Model.Data.Project.Monitoring.Data;

public readonly struct MonitoringTargetId : IMonitoringTargetId
{
    private readonly Guid _guid;

    public MonitoringTargetId(Guid id)
    {
        _guid = id;
    }
    public MonitoringTargetId() : this(Guid.NewGuid()) { }

    public bool Equals(IMonitoringTargetId? other)
    {
        // Another implementation of IMonitoringTargetId never compares equal, even if it holds the
        // same Guid.
        if (other is null || GetType() != other.GetType())
        {
            return false;
        }
        var v = (MonitoringTargetId)other;
        return _guid == v._guid;
    }

    public override string ToString() => _guid.ToString();

    public static readonly MonitoringTargetId Empty = new MonitoringTargetId(Guid.Empty);
}
