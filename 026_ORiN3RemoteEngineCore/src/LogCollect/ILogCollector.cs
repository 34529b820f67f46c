namespace ORiN3.RemoteEngine.Core.LogCollect;

/// <summary>
/// ログを収集する機能を提供する
/// </summary>
interface ILogCollector
{
    /// <summary>
    /// ログ収集処理を実行する
    /// </summary>
    /// <param name="startDateTimeUtc"></param>
    /// <param name="endDateTimeUtc"></param>
    /// <param name="includeRemoteEngineLog"></param>
    /// <param name="includeProviderLog"></param>
    /// <param name="isSpecifyProvider"></param>
    /// <param name="targetProviders"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    Task<byte[]> CollectLogFilesAsync(DateTime startDateTimeUtc, DateTime endDateTimeUtc, bool includeRemoteEngineLog, bool includeProviderLog, bool isSpecifyProvider, IEnumerable<KeyValuePair<string, string>> targetProviders, CancellationToken cancellationToken);
}
