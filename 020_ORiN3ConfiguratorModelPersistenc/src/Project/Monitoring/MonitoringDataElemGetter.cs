/*
 * Exposes a monitoring data vault to the persistence layer one element at a time. Get maps the
 * data-information element to a getter for the vault's creation time, and the group element to an
 * array of per-group getters. Any other element raises ProjectDataSerializationException.
 */
using System.Linq;
using Galvolix.CommonUtilities.IO.Persistence;
using Design.ORiN3.Configurator.Model.Data.Project.Monitoring.Data;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Exceptions;
using Design.ORiN3.Configurator.Model.Persistence.V1.Project.Monitoring;

namespace ORiN3.Configurator.Model.Persistence.Project.Monitoring
{
    internal class MonitoringDataElemGetter : IDataGetter<MonitoringDataElem>
    {
        private readonly IMonitoringDataVault _monitoringData;
        public MonitoringDataElemGetter(IMonitoringDataVault monitoringData)
        {
            this._monitoringData = monitoringData;
        }
        public object Get(MonitoringDataElem dataType)
        {
            switch (dataType)
            {
                case MonitoringDataElem.DataInformation:
                    return new DataInformationElemGetter(this._monitoringData.CreatedDateTime, nameof(MonitoringDataElem));
                case MonitoringDataElem.GroupMonitorings:
                    // Builds one MonitoringGroupElemGetter per group and materializes them with
                    // ToArray, so the result is a fixed array; a vault with no groups yields an
                    // empty array.
                    return this._monitoringData.MonitoringGroups.Select(x => { return new MonitoringGroupElemGetter(x); }).ToArray();
                default:
                    throw new ProjectDataSerializationException($"{nameof(MonitoringDataElemGetter)} does not support {dataType}.");
            }
        }
    }
}
