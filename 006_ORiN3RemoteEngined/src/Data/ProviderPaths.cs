namespace ORiN3.RemoteEngined.Data
{
    /// <summary>
    /// Provider プロセスに渡されるプロバイダデータアクセスパス
    /// </summary>
    /// <param name="DefaultPath">Provider データ (.dat) の既定保存先</param>
    /// <param name="AttachedPaths">Provider データ (.dat) の追加アクセス可能パス</param>
    internal record class ProviderPaths(string DefaultPath, IList<string> AttachedPaths);
}
