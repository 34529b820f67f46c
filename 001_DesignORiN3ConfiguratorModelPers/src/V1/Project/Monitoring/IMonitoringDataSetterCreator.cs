namespace Design.ORiN3.Configurator.Model.Persistence.V1.Project.Monitoring
{
    /// <summary>
    /// 監視設定データセットCreator
    /// </summary>
    public interface IMonitoringDataSetterCreator
    {
        /// <summary>
        /// <see cref="IMonitoringDataElemSetter"/>を生成します。
        /// </summary>
        /// <returns><see cref="IMonitoringDataElemSetter"/>インスタンス</returns>
        IMonitoringDataElemSetter CreateMonitoringDataElemSetter();
    }
}
