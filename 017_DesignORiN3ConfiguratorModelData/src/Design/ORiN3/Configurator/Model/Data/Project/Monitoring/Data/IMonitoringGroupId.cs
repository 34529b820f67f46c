using System;

namespace Design.ORiN3.Configurator.Model.Data.Project.Monitoring.Data
{
    /// <summary>
    /// Id of a monitoring group.
    /// </summary>
    public interface IMonitoringGroupId : IEquatable<IMonitoringGroupId>
    {
    }
}
