namespace ORiN3.RemoteEngined.Data
{
    /// <summary>
    /// ネットワークライセンス機能への送信データのレコードクラス
    /// </summary>
    /// <param name="LicenseIds"></param>
    /// <param name="UniqueId"></param>
    /// <param name="AppName"></param>
    /// <param name="AppVersion"></param>
    /// <param name="AppStartedDatetime"></param>
    /// <param name="ExtraData"></param>
    internal record NetworkLicensePayloadData(string[] LicenseIds, string UniqueId, string AppName, string AppVersion, string AppStartedDatetime, string ExtraData)
    { }
}
