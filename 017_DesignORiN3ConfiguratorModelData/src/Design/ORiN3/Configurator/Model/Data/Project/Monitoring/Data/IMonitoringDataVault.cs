/*
 * Container for monitoring groups and the time it was created; groups are read through a read-only
 * collection and changed through set, add, insert and remove calls.
 */
namespace Design.ORiN3.Configurator.Model.Data.Project.Monitoring.Data
{
    public interface IMonitoringDataVault : IDisposable
    {
        DateTime CreatedDateTime { get; }
        IReadOnlyCollection<IMonitoringGroup> MonitoringGroups { get; }
        void SetCreatedDateTime(DateTime dateTime);

        void SetMonitoringGroups(IReadOnlyCollection<IMonitoringGroup> monitoringGroups);
        void AddMonitoringGroup(IMonitoringGroup monitoringGroup);
        void InsertMonitoringGroup(int index, IMonitoringGroup monitoringGroup);

        void RemoveMonitoringGroup(IMonitoringGroup monitoringGroup);
        /// <summary>
        /// Groups can be removed either by instance or by id.
        /// </summary>
        void RemoveMonitoringGroup(IMonitoringGroupId monitoringGroupId);

        /// <summary>
        /// Both group factories take an index, and one also takes an id made by
        /// CreateMonitoringGroupId.
        /// </summary>
        IMonitoringGroup CreateMonitoringGroup(IMonitoringGroupId id, int index);
        IMonitoringGroup CreateMonitoringGroup(int index);
        IMonitoringGroupId CreateMonitoringGroupId(Guid guid);
    }
}
