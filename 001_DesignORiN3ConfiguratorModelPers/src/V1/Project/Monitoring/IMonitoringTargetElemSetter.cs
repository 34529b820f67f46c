using System;

namespace Design.ORiN3.Configurator.Model.Persistence.V1.Project.Monitoring
{
    /// <summary>
    /// <see cref="MonitoringTargetElem"/>のデータセットインターフェース
    /// </summary>
    public interface IMonitoringTargetElemSetter
    {
        /// <summary>
        /// ID
        /// </summary>
        Guid Id { get; }

        /// <summary>
        /// 監視対象オブジェクト名
        /// </summary>
        string Name { get; }
    }
}
