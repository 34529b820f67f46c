using ORiN3.Provider.Config;
using ORiN3.RemoteEngine.Exceptions;

namespace ORiN3.RemoteEngine.Core.ProviderEnumeration;

/// <summary>
/// Providerを列挙する機能をもつクラスのインターフェース
/// </summary>
internal interface IProviderEnumerator
{
    /// <summary>
    /// Providerを列挙する
    /// </summary>
    /// <param name="option"></param>
    /// <param name="token"></param>
    /// <returns></returns>
    Task<(ProviderInformation[] providers, RemoteEngineException[] exception)> GetAvailableProvidersAsync(GetAvailableProvidersPathTypeOption option, CancellationToken token);

    /// <summary>
    /// 特定のProviderを列挙する
    /// </summary>
    /// <param name="id"></param>
    /// <param name="version"></param>
    /// <param name="token"></param>
    /// <returns></returns>
    Task<(string ProviderPath, ORiN3ProviderConfig ProviderConfig)> GetTargetProviderAsync(string id, string version, CancellationToken token);
}
