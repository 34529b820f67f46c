/*
 * Record message that pairs a monitoring target id with a name, for name changes.
 */
using Design.ORiN3.Configurator.Model.Data.Project.Monitoring.Data;

namespace Design.ORiN3.Configurator.Model.Data.Project.Monitoring.Messages
{
    public record MonitoringTargetNameChangedMessage
    (
        IMonitoringTargetId Id,
        string Name
    );
}
