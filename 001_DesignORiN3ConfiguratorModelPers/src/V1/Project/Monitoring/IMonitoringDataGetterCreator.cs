using Galvolix.CommonUtilities.IO.Persistence;
using Design.ORiN3.Configurator.Model.Data.Project.Monitoring.Data;

namespace Design.ORiN3.Configurator.Model.Persistence.V1.Project.Monitoring
{
    /// <summary>
    /// 監視設定データゲッタ作成処理
    /// </summary>
    public interface IMonitoringDataGetterCreator
    {
        /// <summary>
        /// <see cref="MonitoringDataVault"/>ゲッタ作成
        /// </summary>
        /// <param name="monitoringDataVault">監視データ</param>
        /// <returns><see cref="MonitoringDataVault"/>ゲッタ</returns>
        IDataGetter<MonitoringDataElem> CreateMonitoringDataElemGetter(IMonitoringDataVault monitoringDataVault);
    }
}
