/*
 * Factory contract for the monitoring model, in which targets sit in groups and groups sit in one
 * vault.
 */
namespace Design.ORiN3.Configurator.Model.Data.Project.Monitoring.Data
{
    public interface IMonitoringDataCreator
    {
        IMonitoringDataVault CreateMonitoringData();
        /// <summary>
        /// Overload that builds a vault from a given creation time and group collection.
        /// </summary>
        IMonitoringDataVault CreateMonitoringData(DateTime createdDateTime, IReadOnlyCollection<IMonitoringGroup> monitoringGroups);
        IMonitoringGroup CreateMonitoringGroup(Guid id, int index, bool autoSampling, int interval, IReadOnlyCollection<IMonitoringTarget> monitoringTargets);
        IMonitoringTarget CreateMonitoringTarget(Guid id, string name);
    }
}
