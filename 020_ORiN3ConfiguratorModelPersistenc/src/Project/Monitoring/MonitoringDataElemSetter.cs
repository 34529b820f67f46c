/*
 * Collects monitoring data while it is loaded. The persistence framework asks GetChildDataSetter
 * for a child setter per element, and the setters handed out are kept in the two properties, so
 * the caller can read the loaded data information and groups afterward. Scalar Set and SetDefault
 * calls go straight to ElemSetterBase unchanged.
 */
using System.Collections.Generic;
using Galvolix.CommonUtilities.Extension;
using Galvolix.CommonUtilities.IO.Persistence;
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Data.Project.Monitoring.Data;
using Design.ORiN3.Configurator.Model.Persistence.V1;
using Design.ORiN3.Configurator.Model.Persistence.V1.Project.Monitoring;

namespace ORiN3.Configurator.Model.Persistence.Project.Monitoring
{
    internal class MonitoringDataElemSetter : ElemSetterBase<MonitoringDataElem>,
        IMonitoringDataElemSetter
    {
        /// <summary>
        /// Created once with the enum's name as its key, so every DataInformation request returns
        /// this same instance.
        /// </summary>
        public IDataInformationElemSetter DataInformationElemSetter
        {
            get; private set;
        } = new DataInformationElemSetter(nameof(MonitoringDataElem));
        public IList<IMonitoringGroupElemSetter> MonitoringGroupElemSetters
        {
            get; private set;
        } = new List<IMonitoringGroupElemSetter>();
        public override IDataSetter<S> GetChildDataSetter<S>(MonitoringDataElem parentEnumElement)
        {
            switch (parentEnumElement)
            {
                case MonitoringDataElem.DataInformation:
                    return this.DataInformationElemSetter.AsType<IDataSetter<S>>();
                // Each request creates and appends a new setter, so the list ends with one entry
                // per group read, in request order; two stored groups give two entries.
                case MonitoringDataElem.GroupMonitorings:
                    var groupMonitoringElemSetter = new MonitoringGroupElemSetter();
                    this.MonitoringGroupElemSetters.Add(groupMonitoringElemSetter);
                    return groupMonitoringElemSetter.AsType<IDataSetter<S>>();
                default:
                    return base.GetChildDataSetter<S>(parentEnumElement);
            }
        }
        public override void Set(MonitoringDataElem dataType, object value)
        {
            base.Set(dataType, value);
        }
        public override void SetDefault(MonitoringDataElem dataType)
        {
            base.SetDefault(dataType);
        }
    }
}
