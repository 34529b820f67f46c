using System;

namespace Design.ORiN3.Configurator.Model.Data.Project.Monitoring.Data
{
    /// <summary>
    /// Id of a monitoring target.
    /// </summary>
    public interface IMonitoringTargetId : IEquatable<IMonitoringTargetId>
    {
    }
}
