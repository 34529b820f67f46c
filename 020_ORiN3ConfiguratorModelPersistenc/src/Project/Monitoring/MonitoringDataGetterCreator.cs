/*
 * Factory that wraps a monitoring data vault in a MonitoringDataElemGetter, so callers obtain the
 * element getter through IMonitoringDataGetterCreator without naming the concrete type.
 */
using Design.ORiN3.Configurator.Model.Data.Project.Monitoring.Data;
using Design.ORiN3.Configurator.Model.Persistence.V1.Project.Monitoring;
using Galvolix.CommonUtilities.IO.Persistence;

namespace ORiN3.Configurator.Model.Persistence.Project.Monitoring
{
    internal class MonitoringDataGetterCreator : IMonitoringDataGetterCreator
    {
        public IDataGetter<MonitoringDataElem> CreateMonitoringDataElemGetter(IMonitoringDataVault monitoringDataVault)
        {
            return new MonitoringDataElemGetter(monitoringDataVault);
        }
    }
}
