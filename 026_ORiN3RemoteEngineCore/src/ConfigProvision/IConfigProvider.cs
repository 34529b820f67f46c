using ORiN3.RemoteEngine.Core.Configs;

namespace ORiN3.RemoteEngine.Core.ConfigProvision;

/// <summary>
/// <seealso cref="RemoteEngineConfig"/>用のプロバイダー
/// </summary>
internal interface IConfigProvider
{
    /// <summary>
    /// RemoteEngineConfigを取得します。ファイルが存在しない場合は標準の結果を返します。
    /// </summary>
    /// <param name="token"></param>
    /// <returns></returns>
    Task<RemoteEngineConfig> GetRemoteEngineConfigAsync(CancellationToken token);
}
