/*
 * Rebuilds one monitoring target, its id and name, from persisted values.
 * MonitoringGroupElemSetter creates one of these per target and keeps it in its list. Both
 * elements are scalars, handled by Set or SetDefault.
 */
using Galvolix.CommonUtilities.IO.Persistence;
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Persistence.V1.Project.Monitoring;
using System;

namespace ORiN3.Configurator.Model.Persistence.Project.Monitoring
{
    internal class MonitoringTargetElemSetter : ElemSetterBase<MonitoringTargetElem>, IMonitoringTargetElemSetter
    {
        public Guid Id { get; private set; }

        public string Name { get; private set; } = string.Empty;

        public override IDataSetter<S> GetChildDataSetter<S>(MonitoringTargetElem parentEnumElement)
        {
            // This class adds no child setter of its own, so every request goes straight to the
            // base class.
            return base.GetChildDataSetter<S>(parentEnumElement);
        }

        public override void Set(MonitoringTargetElem dataType, object value)
        {
            switch (dataType)
            {
                case MonitoringTargetElem.Id:
                    Id = ToGuid(value, dataType);
                    break;
                case MonitoringTargetElem.Name:
                    Name = ToString(value, dataType);
                    break;
                default:
                    base.Set(dataType, value);
                    break;
            }
        }

        /// <summary>
        /// An absent id becomes Guid.Empty and an absent name the empty string, the same values the
        /// properties start with.
        /// </summary>
        public override void SetDefault(MonitoringTargetElem dataType)
        {
            switch (dataType)
            {
                case MonitoringTargetElem.Id:
                    Id = Guid.Empty;
                    break;
                case MonitoringTargetElem.Name:
                    Name = string.Empty;
                    break;
                default:
                    base.SetDefault(dataType);
                    break;
            }
        }
    }
}
