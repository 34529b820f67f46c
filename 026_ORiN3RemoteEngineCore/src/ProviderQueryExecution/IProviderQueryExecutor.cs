namespace ORiN3.RemoteEngine.Core.ProviderQueryExecution;
/// <summary>
/// Targets one provider by id and version; the query text and the result are passed as plain
/// strings.
/// </summary>
internal interface IProviderQueryExecutor
{
    /// <summary>
    /// Providerクエリを実行する
    /// </summary>
    /// <param name="id"></param>
    /// <param name="version"></param>
    /// <param name="query"></param>
    /// <param name="token"></param>
    /// <returns></returns>
    Task<string> ExecuteAsync(string id, string version, string query, CancellationToken token);
}
