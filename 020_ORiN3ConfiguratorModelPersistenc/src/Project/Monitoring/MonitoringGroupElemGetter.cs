/*
 * Exposes a monitoring group for persistence: its id, index, sampling switch and interval as
 * stored, and its targets as an array of MonitoringTargetElemGetter. Each target is then read
 * through its own Get.
 */
using Galvolix.CommonUtilities.IO.Persistence;
using Design.ORiN3.Configurator.Model.Data.Project.Monitoring.Data;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Exceptions;
using Design.ORiN3.Configurator.Model.Persistence.V1.Project.Monitoring;
using System.Linq;

namespace ORiN3.Configurator.Model.Persistence.Project.Monitoring
{
    internal class MonitoringGroupElemGetter : IDataGetter<MonitoringGroupElem>
    {
        // Model.Data
        private readonly IMonitoringGroup _monitoringGroup;

        public MonitoringGroupElemGetter(IMonitoringGroup monitoringGroup)
        {
            _monitoringGroup = monitoringGroup;
        }

        public object Get(MonitoringGroupElem dataType)
        {
            // Unsupported elements throw ProjectDataSerializationException, not the
            // DataSerializationException that the docking getters use. Targets are wrapped into a
            // new array on each request, in the group's list order.
            return dataType switch
            {
                MonitoringGroupElem.Id => _monitoringGroup.Id,
                MonitoringGroupElem.Index => _monitoringGroup.Index,
                MonitoringGroupElem.AutoSampling => _monitoringGroup.AutoSampling,
                MonitoringGroupElem.Interval => _monitoringGroup.Interval,
                MonitoringGroupElem.MonitoringTargetElems => _monitoringGroup.MonitoringTargets.Select(x => new MonitoringTargetElemGetter(x)).ToArray(),
                _ => throw new ProjectDataSerializationException($"{nameof(MonitoringGroupElemGetter)} does not support {dataType}."),
            };
        }
    }
}
