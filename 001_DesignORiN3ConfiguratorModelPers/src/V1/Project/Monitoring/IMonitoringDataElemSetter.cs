namespace Design.ORiN3.Configurator.Model.Persistence.V1.Project.Monitoring
{
    using System.Collections.Generic;

    /// <summary>
    /// <see cref="MonitoringDataElem"/>のデータセットインターフェース
    /// </summary>
    public interface IMonitoringDataElemSetter : IFileDataSetter<MonitoringDataElem>
    {
        /// <summary>
        /// 監視グループ情報セッタ
        /// </summary>
        IList<IMonitoringGroupElemSetter> MonitoringGroupElemSetters { get; }
    }
}
