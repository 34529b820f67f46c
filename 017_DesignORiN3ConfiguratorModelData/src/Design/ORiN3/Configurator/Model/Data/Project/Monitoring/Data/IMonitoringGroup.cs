/*
 * A disposable monitoring group with an id, an index, an auto-sampling flag and an interval; its
 * targets are read as a read-only collection and added or removed through methods.
 */
namespace Design.ORiN3.Configurator.Model.Data.Project.Monitoring.Data
{
    public interface IMonitoringGroup : IDisposable
    {
        IMonitoringGroupId Id { get; }
        int Index { get; }
        bool AutoSampling { get; }
        int Interval { get; }
        IReadOnlyCollection<IMonitoringTarget> MonitoringTargets { get; }

        IMonitoringTarget CreateMonitoringTarget(string name);
        void AddMonitoringTarget(IMonitoringTarget monitoringTarget);

        void RemoveMonitoringTarget(IMonitoringTarget monitoringTarget);
        void RemoveMonitoringTarget(IMonitoringTargetId monitoringTargetId);
    }
}
