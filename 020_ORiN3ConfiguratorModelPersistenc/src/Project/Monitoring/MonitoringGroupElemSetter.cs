/*
 * Rebuilds a monitoring group while persisted data is read back. Scalar elements arrive through
 * Set or, when absent, through SetDefault. Each target element gets its own child setter from
 * GetChildDataSetter, which is kept in MonitoringTargetElemSetters. After reading, the properties
 * and that list hold the whole group.
 */
using Galvolix.CommonUtilities.IO.Persistence;
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Persistence.V1.Project.Monitoring;
using System;
using System.Collections.Generic;

namespace ORiN3.Configurator.Model.Persistence.Project.Monitoring
{
    internal class MonitoringGroupElemSetter : ElemSetterBase<MonitoringGroupElem>, IMonitoringGroupElemSetter
    {
        public Guid Id { get; private set; }

        public int Index { get; private set; }

        public bool AutoSampling { get; private set; }

        public int Interval { get; private set; }

        /// <summary>
        /// Child setters are appended in the order they are requested, so the list's order is the
        /// order in which the targets were read.
        /// </summary>
        public IList<IMonitoringTargetElemSetter> MonitoringTargetElemSetters { get; private set; } = new List<IMonitoringTargetElemSetter>();

        public override IDataSetter<S> GetChildDataSetter<S>(MonitoringGroupElem parentEnumElement)
        {
            if (parentEnumElement == MonitoringGroupElem.MonitoringTargetElems)
            {
                MonitoringTargetElemSetter monitoringTargetElemSetter = new MonitoringTargetElemSetter();
                MonitoringTargetElemSetters.Add(monitoringTargetElemSetter);
                // The new setter is returned as IDataSetter<S> by a cast, which throws
                // InvalidCastException if it does not implement that interface.
                return (IDataSetter<S>)monitoringTargetElemSetter;
            }
            return base.GetChildDataSetter<S>(parentEnumElement);
        }

        public override void Set(MonitoringGroupElem dataType, object value)
        {
            switch (dataType)
            {
                case MonitoringGroupElem.Id:
                    Id = ToGuid(value, dataType);
                    break;
                case MonitoringGroupElem.Index:
                    Index = ToInt(value, dataType);
                    break;
                case MonitoringGroupElem.AutoSampling:
                    AutoSampling = ToBool(value, dataType);
                    break;
                case MonitoringGroupElem.Interval:
                    Interval = ToInt(value, dataType);
                    break;
                default:
                    base.Set(dataType, value);
                    break;
            }
        }

        /// <summary>
        /// These defaults differ from the properties' initial values: an absent index becomes 1
        /// rather than 0, sampling is switched on, and the interval is 1000. An absent id stays
        /// Guid.Empty.
        /// </summary>
        public override void SetDefault(MonitoringGroupElem dataType)
        {
            switch (dataType)
            {
                case MonitoringGroupElem.Id:
                    Id = Guid.Empty;
                    break;
                case MonitoringGroupElem.Index:
                    Index = 1;
                    break;
                case MonitoringGroupElem.AutoSampling:
                    AutoSampling = true;
                    break;
                case MonitoringGroupElem.Interval:
                    Interval = 1000;
                    break;
                default:
                    base.SetDefault(dataType);
                    break;
            }
        }
    }
}
