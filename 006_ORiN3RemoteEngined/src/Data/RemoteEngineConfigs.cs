using ORiN3.RemoteEngined.Managers;

namespace ORiN3.RemoteEngined.Data
{
    /// <summary>
    /// サーバ情報
    /// </summary>
    internal class RemoteEngineConfigs : IRemoteEngineConfigsEditable, IRemoteEngineConfigDataGetter, IPfxInfoManagerGetter
    {
        /// <summary>
        /// RemoteEngineConfigData
        /// </summary>
        public RemoteEngineConfigData RemoteEngineConfigData { get; set; } = new RemoteEngineConfigData();

        /// <summary>
        /// 使用する証明書の一覧と認証局の管理
        /// </summary>
        public IPfxInfoManager PfxInfoManager { get; set; } = ORiN3.RemoteEngined.Managers.PfxInfoManager.CreateEmpty();
    }
}
