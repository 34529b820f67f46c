namespace ORiN3.RemoteEngined.ConfigFiles
{
    /// <summary>
    /// バージョン判定の結果を保持する。
    /// </summary>
    internal class SchemaVersionDetectionResult
    {
        /// <summary>
        /// ファイルが存在するかどうか。
        /// </summary>
        public bool FileExists { get; init; }

        /// <summary>
        /// スキーマバージョン
        /// </summary>
        public string SchemaVersion { get; init; } = string.Empty;
    }
}
