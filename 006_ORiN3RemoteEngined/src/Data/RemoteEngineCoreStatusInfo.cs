namespace ORiN3.RemoteEngined.Data
{
    /// <summary>
    /// RemoteEngineCoreの状態情報
    /// </summary>
    /// <param name="StartTime">RemoteEngineCoreの起動時刻</param>
    /// <param name="EndPoints">RemoteEngineCoreのエンドポイントリスト</param>
    /// <param name="AttachedProviderRoots">アタッチされているProviderのRoot一覧</param>
    /// <param name="AttachedProviderConfigs">アタッチされているProviderのConfig一覧</param>
    internal record class RemoteEngineCoreStatusInfo(
        DateTime StartTime,
        IReadOnlyCollection<EndpointData> EndPoints,
        IReadOnlyCollection<string> AttachedProviderRoots, IReadOnlyCollection<string> AttachedProviderConfigs)
    { }
}
