using Design.ORiN3.Provider.Core.V1;

namespace ORiN3.RemoteEngined.Data
{
    /// <summary>
    /// プロバイダの起動処理結果
    /// </summary>
    /// <param name="ProviderInformation">プロバイダ情報</param>
    /// <param name="ProcessInformation">起動したプロバイダプロセスの情報</param>
    internal record class StartProviderResult(IProviderInformation ProviderInformation, ProcessInfoKey ProcessInformation);
}
