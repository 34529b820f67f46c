namespace ORiN3.RemoteEngined.Data
{
    /// <summary>
    /// 証明書ファイル（pfx）のデータクラス。
    /// </summary>
    /// <param name="Id">プロバイダID</param>
    /// <param name="PfxPath">証明書ファイルのパス</param>
    /// <param name="Pw">パスワード</param>
    internal record PfxData(string Id, string PfxPath, string Pw)
    { }
}
