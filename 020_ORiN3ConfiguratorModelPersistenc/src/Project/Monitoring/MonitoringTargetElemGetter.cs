/*
 * Exposes a monitoring target's id and name for persistence, reading them from the wrapped
 * IMonitoringTarget on each Get.
 */
using Galvolix.CommonUtilities.IO.Persistence;
using Design.ORiN3.Configurator.Model.Data.Project.Monitoring.Data;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Exceptions;
using Design.ORiN3.Configurator.Model.Persistence.V1.Project.Monitoring;

namespace ORiN3.Configurator.Model.Persistence.Project.Monitoring
{
    internal class MonitoringTargetElemGetter : IDataGetter<MonitoringTargetElem>
    {
        // Model.Data
        private readonly IMonitoringTarget _monitoringTarget;

        public MonitoringTargetElemGetter(IMonitoringTarget monitoringTarget)
        {
            _monitoringTarget = monitoringTarget;
        }

        public object Get(MonitoringTargetElem dataType)
        {
            // Only Id and Name are supported; any other element throws
            // ProjectDataSerializationException naming this class. Values are returned as the
            // model holds them, without conversion.
            return dataType switch
            {
                MonitoringTargetElem.Id => _monitoringTarget.Id,
                MonitoringTargetElem.Name => _monitoringTarget.Name,
                _ => throw new ProjectDataSerializationException($"{nameof(MonitoringTargetElemGetter)} does not support {dataType}."),
            };
        }
    }
}
