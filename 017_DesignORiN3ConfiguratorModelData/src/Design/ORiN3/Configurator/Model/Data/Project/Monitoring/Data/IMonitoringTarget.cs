/*
 * Disposable monitored item with an id and a name that is changed through SetName.
 */
namespace Design.ORiN3.Configurator.Model.Data.Project.Monitoring.Data
{
    public interface IMonitoringTarget : IDisposable
    {
        IMonitoringTargetId Id { get; }
        string Name { get; }
        void SetName(string name);
    }
}
